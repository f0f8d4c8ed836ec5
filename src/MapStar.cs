/*
 * Shows the player's earned stars against a fixed 108 on the map screen using digit sprites, and
 * redraws whenever the shared current map changes.
 */
using UnityEngine;

public class MapStar : MonoBehaviour
{
	private ManageData gd;
	private int NowMap;
	private void Start ()
	{
		this.gd = (ManageData)GameObject.Find ("MapData").GetComponent (typeof(ManageData));
		this.DisplayStar ();
	}
	/// <summary>
	/// Per-map counter: StarGet and StarTotal become two-digit strings, for example 5 gives "05".
	/// Each character picks a nums4_ sprite on GSel&lt;map&gt;Num&lt;k&gt; or
	/// TSel&lt;map&gt;Num&lt;k&gt;. Maps with MapState 0 or 1 have their marker and digit objects
	/// hidden instead, and missing objects are skipped.
	/// </summary>
	private void DisplayMapStar ()
	{
		string strUpdate = string.Empty;
		string strTotal = string.Empty;
		for (int i = 0; i < 3; i++) {
			strUpdate = string.Format ("{0:D2}", this.gd.Map [i].StarGet);
			strTotal = string.Format ("{0:D2}", this.gd.Map [i].StarTotal);
			if (this.gd.Map [i].MapState == 0 || this.gd.Map [i].MapState == 1) {
				GameObject ob1 = GameObject.Find ("Sel" + (i + 1) + "singal");
				if (ob1 != null) {
					ob1.active = false;
				}
			}
			for (int k = 0; k < strUpdate.Length; k++) {
				GameObject gObject = GameObject.Find ("GSel" + (i + 1) + "Num" + (k + 1));
				if (gObject != null) {
					if (this.gd.Map [i].MapState == 0 || this.gd.Map [i].MapState == 1) {
						gObject.active = false;
					} else {
						exSprite exMy = (exSprite)gObject.GetComponent (typeof(exSprite));
						exMy.SetSprite (exMy.atlas, exMy.atlas.GetIndexByName ("nums4_" + strUpdate.Substring (k, 1)), false);
					}
				}
			}
			for (int l = 0; l < strTotal.Length; l++) {
				GameObject gObject = GameObject.Find ("TSel" + (i + 1) + "Num" + (l + 1));
				if (gObject != null) {
					if (this.gd.Map [i].MapState == 0 || this.gd.Map [i].MapState == 1) {
						gObject.active = false;
					} else {
						exSprite exMy = (exSprite)gObject.GetComponent (typeof(exSprite));
						exMy.SetSprite (exMy.atlas, exMy.atlas.GetIndexByName ("nums4_" + strTotal.Substring (l, 1)), false);
					}
				}
			}
		}
	}
	private void DisplayStar ()
	{
		this.NowMap = this.gd.CurrentMap;
		// Sums the StarGet fields as loaded by ManageData; SaveData does not refresh them.
		int starGet = this.gd.Map [0].StarGet + this.gd.Map [1].StarGet + this.gd.Map [2].StarGet;
		int starTotal = 108;
		// Three digits, each mapped to a nums3_ sprite. For example, 7 becomes "007" and sets
		// GNum1..GNum3 to nums3_0, nums3_0 and nums3_7.
		string text = string.Format ("{0:D3}", starGet);
		for (int i = 0; i < text.Length; i++) {
			GameObject gObject = GameObject.Find ("GNum" + (i + 1));
			exSprite exMy = (exSprite)gObject.GetComponent (typeof(exSprite));
			exMy.SetSprite (exMy.atlas, exMy.atlas.GetIndexByName ("nums3_" + text.Substring (i, 1)), false);
		}
		text = string.Format ("{0:D3}", starTotal);
		for (int j = 0; j < text.Length; j++) {
			GameObject gObject = GameObject.Find ("TNum" + (j + 1));
			exSprite exMy = (exSprite)gObject.GetComponent (typeof(exSprite));
			exMy.SetSprite (exMy.atlas, exMy.atlas.GetIndexByName ("nums3_" + text.Substring (j, 1)), false);
		}
	}
	private void Update ()
	{
		// NowMap holds the map at the last redraw, so a change triggers one redraw.
		if (this.NowMap != this.gd.CurrentMap) {
			this.DisplayStar ();
		}
	}
}

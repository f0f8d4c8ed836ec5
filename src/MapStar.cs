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
	private void DisplayMapStar ()
	{
		string newValue = string.Empty;
		string newValue2 = string.Empty;
		for (int i = 0; i < 3; i++) {
			// D2 pads counts to two digits, e.g. 7 stars gives "07", matching the GSel*Num1 and
			// Num2 sprites.
			newValue = string.Format ("{0:D2}", this.gd.Map [i].StarGet);
			newValue2 = string.Format ("{0:D2}", this.gd.Map [i].StarTotal);
			// Locked maps (state 0 or 1) hide their star icon and digit sprites instead of showing
			// counts.
			if (this.gd.Map [i].MapState == 0 || this.gd.Map [i].MapState == 1) {
				GameObject gameObject = GameObject.Find ("Sel" + (i + 1) + "singal");
				if (gameObject != null) {
					gameObject.active = false;
				}
			}
			for (int k = 0; k < newValue.Length; k++) {
				GameObject gameObject2 = GameObject.Find (string.Concat (new object[]{
					"GSel",
					i + 1,
					"Num",
					k + 1
				}));
				if (gameObject2 != null) {
					if (this.gd.Map [i].MapState == 0 || this.gd.Map [i].MapState == 1) {
						gameObject2.active = false;
					} else {
						exSprite exSprite = (exSprite)gameObject2.GetComponent (typeof(exSprite));
						// Digit sprites are named "nums4_" plus the digit character.
						exSprite.SetSprite (exSprite.atlas, exSprite.atlas.GetIndexByName ("nums4_" + newValue.Substring (k, 1)), false);
					}
				}
			}
			for (int l = 0; l < newValue2.Length; l++) {
				GameObject gameObject3 = GameObject.Find (string.Concat (new object[]{
					"TSel",
					i + 1,
					"Num",
					l + 1
				}));
				if (gameObject3 != null) {
					if (this.gd.Map [i].MapState == 0 || this.gd.Map [i].MapState == 1) {
						gameObject3.active = false;
					} else {
						exSprite exSprite2 = (exSprite)gameObject3.GetComponent (typeof(exSprite));
						exSprite2.SetSprite (exSprite2.atlas, exSprite2.atlas.GetIndexByName ("nums4_" + newValue2.Substring (l, 1)), false);
					}
				}
			}
		}
	}
	private void DisplayStar ()
	{
		int num = this.gd.CurrentMap;
		this.NowMap = num;
		// Only values above 3 are clamped; num is not read afterwards.
		if (num > 3) {
			num = 2;
		}
		int num2 = this.gd.Map [0].StarGet + this.gd.Map [1].StarGet + this.gd.Map [2].StarGet;
		// The displayed total is fixed at three maps of 36 stars each.
		int num3 = 108;
		// D3 gives three digits, e.g. 45 becomes "045" for GNum1..GNum3.
		string text = string.Format ("{0:D3}", num2);
		for (int i = 0; i < text.Length; i++) {
			GameObject gameObject = GameObject.Find ("GNum" + (i + 1));
			exSprite exSprite = (exSprite)gameObject.GetComponent (typeof(exSprite));
			exSprite.SetSprite (exSprite.atlas, exSprite.atlas.GetIndexByName ("nums3_" + text.Substring (i, 1)), false);
		}
		text = string.Format ("{0:D3}", num3);
		for (int j = 0; j < text.Length; j++) {
			GameObject gameObject2 = GameObject.Find ("TNum" + (j + 1));
			exSprite exSprite2 = (exSprite)gameObject2.GetComponent (typeof(exSprite));
			exSprite2.SetSprite (exSprite2.atlas, exSprite2.atlas.GetIndexByName ("nums3_" + text.Substring (j, 1)), false);
		}
	}
	private void Update ()
	{
		// Redraws when the selected map changes, which DisplayStar records in NowMap.
		if (this.NowMap != this.gd.CurrentMap) {
			this.DisplayStar ();
		}
	}
}

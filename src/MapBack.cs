/*
 * Drives the back button's art in the map scene. It listens to ManageMap's pointer messages and
 * swaps this object's sprite between pressed and released frames. It also starts the looping start
 * music if it isn't already playing.
 */
using UnityEngine;

public class MapBack : MonoBehaviour
{
	private SplashScreen sps;
	private Sound sd;
	private void Start ()
	{
		ManageMap gm = (ManageMap)GameObject.Find ("ManageMap").GetComponent (typeof(ManageMap));
		gm.JointMes += new ManageMap.JointMessageObj (this.JointMessage);
		this.sps = (SplashScreen)GameObject.Find ("Main Camera").GetComponent (typeof(SplashScreen));
		this.sd = (Sound)GameObject.Find ("ManSound").GetComponent (typeof(Sound));
		if (!this.sd.isPlaying ("start")) {
			this.sd.PlaySource ("start", true, 2);
		}
	}
	private void Update ()
	{
	}
	/// <summary>
	/// Message 1 arrives every frame the pointer is down, so the button sound plays only when the
	/// sprite changes to pressed. A pointer over any other object, or a release, restores the up
	/// frame.
	/// </summary>
	public void JointMessage (GameObject src, int Mesid, Vector3 pos)
	{
		if (Mesid == 1) {
			if (src == gameObject) {
				exSprite sp = (exSprite)gameObject.GetComponent (typeof(exSprite));
				int index = sp.atlas.GetIndexByName ("ms_btn_back_down");
				if (sp.index != index) {
					this.sd.PlaySource ("button", false, 1);
					sp.SetSprite (sp.atlas, index, false);
				}
			} else {
				exSprite sp = (exSprite)gameObject.GetComponent (typeof(exSprite));
				int index = sp.atlas.GetIndexByName ("ms_btn_back_up");
				if (sp.index != index) {
					sp.SetSprite (sp.atlas, index, false);
				}
			}
			return;
		}
		if (Mesid == 2) {
			exSprite sp = (exSprite)gameObject.GetComponent (typeof(exSprite));
			int index = sp.atlas.GetIndexByName ("ms_btn_back_up");
			if (sp.index != index) {
				sp.SetSprite (sp.atlas, index, false);
			}
		}
	}
}

using UnityEngine;

public class MapBack : MonoBehaviour
{
	private SplashScreen sps;
	private Sound sd;
	private void Start ()
	{
		ManageMap manageMap = (ManageMap)GameObject.Find ("ManageMap").GetComponent (typeof(ManageMap));
		manageMap.JointMes += new ManageMap.JointMessageObj (this.JointMessage);
		this.sps = (SplashScreen)GameObject.Find ("Main Camera").GetComponent (typeof(SplashScreen));
		this.sd = (Sound)GameObject.Find ("ManSound").GetComponent (typeof(Sound));
		if (!this.sd.isPlaying ("start")) {
			this.sd.PlaySource ("start", true, 2);
		}
	}
	private void Update ()
	{
	}
	public void JointMessage (GameObject src, int Mesid, Vector3 pos)
	{
		// Mesid 1 shows the pressed sprite only while this button is under the pointer and plays
		// the click once, since it checks the current frame first.
		if (Mesid == 1) {
			if (src == base.gameObject) {
				exSprite exSprite = (exSprite)base.gameObject.GetComponent (typeof(exSprite));
				int indexByName = exSprite.atlas.GetIndexByName ("ms_btn_back_down");
				if (exSprite.index != indexByName) {
					this.sd.PlaySource ("button", false, 1);
					exSprite.SetSprite (exSprite.atlas, indexByName, false);
				}
			} else {
				exSprite exSprite2 = (exSprite)base.gameObject.GetComponent (typeof(exSprite));
				int indexByName2 = exSprite2.atlas.GetIndexByName ("ms_btn_back_up");
				if (exSprite2.index != indexByName2) {
					exSprite2.SetSprite (exSprite2.atlas, indexByName2, false);
				}
			}
			return;
		}
		// On release the button always returns to its up sprite.
		if (Mesid == 2) {
			exSprite exSprite3 = (exSprite)base.gameObject.GetComponent (typeof(exSprite));
			int indexByName3 = exSprite3.atlas.GetIndexByName ("ms_btn_back_up");
			if (exSprite3.index != indexByName3) {
				exSprite3.SetSprite (exSprite3.atlas, indexByName3, false);
			}
		}
	}
}

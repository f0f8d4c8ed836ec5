/*
 * Back button for the level-select screen: it subscribes to the shared RecvTouch message event and
 * starts the "start" sound unless it is already playing. A message 100 aimed at itself loads the
 * "biglevel" scene.
 */
using UnityEngine;

public class LevelBack : MonoBehaviour
{
	private SplashScreen	sps;
	private Sound sd;
	void Start ()
	{
		GameObject obj=GameObject.Find("RecvClick");
		RecvTouch	rt=(RecvTouch)obj.GetComponent(typeof(RecvTouch));
		rt.JointMes+=JointMessage;
		obj=GameObject.Find("Main Camera");
		sps=(SplashScreen)obj.GetComponent(typeof(SplashScreen));
		obj=GameObject.Find("ManSound");
		sd=(Sound)obj.GetComponent(typeof(Sound));
		if(!sd.isPlaying("start")){
			sd.PlaySource("start",true,2);
		}
	}
	
	void Update ()
	{
	}
	public void JointMessage(GameObject src,int Mesid,Vector3 pos)
	{
		// Message 1 aimed at this button shows the down sprite and plays the click sound only when
		// the sprite changes, so repeated messages stay silent. Message 1 aimed at another object
		// restores the up sprite.
		if(src==gameObject){
			if(Mesid==100){
				exSprite sp=(exSprite)src.GetComponent(typeof(exSprite));
				sp.SetSprite(sp.atlas,sp.atlas.GetIndexByName("ms_btn_back_down"));
				Application.LoadLevel("biglevel");
				return;
			}else if(Mesid==1){
				exSprite sp=(exSprite)gameObject.GetComponent(typeof(exSprite));
				int	index=sp.atlas.GetIndexByName("ms_btn_back_down");
				if(sp.index!=index){
					sd.PlaySource("button",false,1);
					sp.SetSprite(sp.atlas,index);
				}
			}
		}else{
			if(Mesid==1){
				exSprite sp=(exSprite)gameObject.GetComponent(typeof(exSprite));
				int	index=sp.atlas.GetIndexByName("ms_btn_back_up");
				if(sp.index!=index){
					sp.SetSprite(sp.atlas,index);
				}
			}
		}
	}
}

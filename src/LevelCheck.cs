/*
 * Drives one level button on the level-select map. Start reads this level's data for the current
 * map from the MapData object, resolves sprite indices by name, subscribes to RecvTouch and
 * applies the stored state and star count. Touch messages then open the fruit purchase prompt,
 * start the level through the camera's SplashScreen fade, or play the lock animation. Apart from
 * the purchase check, handling is skipped unless MMScript's button layer equals this button's
 * layer of 1.
 */
using UnityEngine;

public class LevelCheck : MonoBehaviour
{
	public string NormalName;
	public string ClickName;
	public string LockName;
	/// <summary>
	/// Four sprite names, indexed by star count 0 to 3; Start resolves them into starIndex for
	/// SetStar.
	/// </summary>
	public string[] starName=new string[4];
	public int	level;
	public int	map;
	private ManageData.LevelData Ld;
	private int[]		starIndex=new int[4];
	private int			NormalIndex;
	private int			ClickIndex;
	private int			LockIndex;
	private exSprite	LevelSprite;
	private exSprite	StarSprite;
	private RecvTouch	rt;
	private SplashScreen	sps;
	private	ManageData gd;
	private Sound sd;
	private int butlayer=1;
	private bool bDisplayZhen=false;
	void Start ()
	{
		GameObject obj=GameObject.Find("MapData");
		gd=(ManageData)obj.GetComponent(typeof(ManageData));
		map=gd.CurrentMap;
		Ld=gd.Map[map].LD[level];
		
		obj=GameObject.Find("Main Camera");
		sps=(SplashScreen)obj.GetComponent(typeof(SplashScreen));
		
		obj=GameObject.Find("ManSound");
		sd=(Sound)obj.GetComponent(typeof(Sound));
		
		LevelSprite=(exSprite)GetComponent(typeof(exSprite));
		NormalIndex=LevelSprite.atlas.GetIndexByName(NormalName);
		LockIndex=LevelSprite.atlas.GetIndexByName(LockName);
		ClickIndex=LevelSprite.atlas.GetIndexByName(ClickName);
		StarSprite=(exSprite)transform.Find("LevelRank").GetComponent(typeof(exSprite));
		for(int i=0;i<4;i++){
			starIndex[i]=StarSprite.atlas.GetIndexByName(starName[i]);
		}
		obj=GameObject.Find("RecvClick");
		rt=(RecvTouch)obj.GetComponent(typeof(RecvTouch));
		rt.JointMes+=JointMessage;
		SetState(Ld.State);
		SetStar(Ld.Star);
	}
	void InvokeBuyFruit()
	{
		// Raising the button layer to 2 makes every LevelCheck, whose layer is 1, ignore further
		// messages until the layer is set back.
		MMScript.mmstatic.SetButLayer(2);
		MMScript.mmstatic.ActiveObjectWithParent(rt.ZhenObj,true);
	}
	public void JointMessage(GameObject src,int Mesid,Vector3 pos)
	{
		// Any message id aimed at an unlocked level with index 5 or higher, while the fruit flag
		// is 0, opens the purchase prompt after 0.3 s instead of starting the level. Level 4, for
		// example, passes through to the normal handling.
		if(src==gameObject&&Ld.State==1&&MMScript.mmstatic.isBuyFruit()==0&&level>=5){
			if(!rt.ZhenObj.active){
				Invoke("InvokeBuyFruit",0.3f);
			}
			return;
		}
		if(MMScript.mmstatic.GetButLayer()!=butlayer){
			return;
		}
		if(src==gameObject&&Mesid==100){
			if(Ld.State==1){
				LevelSprite.SetSprite(LevelSprite.atlas,ClickIndex);
				// The first level of map 0 loads the intro scene directly, skipping the fade and
				// the CurrentLevel update.
				if(gd.CurrentMap==0&&level==0){
					Application.LoadLevel("intro");
				}else{
					sd.StopPlay("start");
					
					sps.levelToLoad=Ld.LevelName;
					gd.CurrentLevel=level;
					sps.StartFade();
				}
			}
		}else if(Mesid==1){
			if(Ld.State==1){			
				if(src==gameObject){
					if(LevelSprite.index!=ClickIndex){
						sd.PlaySource("button",false,1);
						LevelSprite.SetSprite(LevelSprite.atlas,ClickIndex);
					}
				}else{
					if(LevelSprite.index!=NormalIndex){
						LevelSprite.SetSprite(LevelSprite.atlas,NormalIndex);
					}
				}
			}else if(Ld.State==0&&src==gameObject){
				GameObject lockobject=transform.Find("LockAnimal").gameObject;
				if(lockobject!=null){
					exSpriteAnimation ani=(exSpriteAnimation)lockobject.GetComponent(typeof(exSpriteAnimation));
					// The lock animation restarts only after the previous run has finished.
					if(!ani.IsPlaying("")){
						ani.PlayDefault();
					}
				}
			}
		}
	}
	public void SetStar(int starcount)
	{
		if(starcount<0||starcount>3){
			return;
		}
		StarSprite.SetSprite(StarSprite.atlas,starIndex[starcount]);
	}
	public void SetState(int state)
	{
		if(state==0){//锁住
			LevelSprite.SetSprite(LevelSprite.atlas,LockIndex);
		}else if(state==1){//激活
			LevelSprite.SetSprite(LevelSprite.atlas,NormalIndex);
			GameObject lockobject=transform.Find("LockAnimal").gameObject;
			if(lockobject!=null){
				lockobject.active=false;
				
			}
		}else if(state==2){//点击
			LevelSprite.SetSprite(LevelSprite.atlas,ClickIndex);
			GameObject lockobject=transform.Find("LockAnimal").gameObject;
			if(lockobject!=null){
				lockobject.active=false;
			}
		}
	}
	void Update ()
	{
	
	}
}

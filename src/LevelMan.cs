/*
 * Runs a two-button rate prompt on Android. Awake attaches the thread to the JVM and caches global
 * references to the current activity and the app's activity class, which the JNI helpers reuse for
 * every call. Start hides the prompt, finds its buttons and the shared data, and asks the activity
 * to start an ad. Deactivelevel shows the prompt and sets state to 1, after which Update raycasts
 * the pointer against layer 8 until Yes or No is released over.
 */
using UnityEngine;

public class LevelMan : MonoBehaviour
{
	private GameObject RateObj;
	private GameObject LevelObj;
	private GameObject ButYes;
	private GameObject ButNo;
	public int state=0;
	private ManageData gd;
	private Sound sd;
	
	
	RaycastHit hitt=new RaycastHit();
	
	private System.IntPtr	obj_Activity;
	private System.IntPtr	cls_OurAppNameActivityClass;
	
	void	Awake()
	{
		
		AndroidJNI.AttachCurrentThread();
		InitAndroidCall();
	}
	
	/// <summary>
	/// NewGlobalRef keeps both cached references valid after this method returns, so the later JNI
	/// calls can use them.
	/// </summary>
	private void	InitAndroidCall()
	{
		// 获取Android程序后台函数 

		System.IntPtr obj_class=AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
		
		// 获取Activity域的ID 
		System.IntPtr fieldID_Activity=AndroidJNI.GetStaticFieldID(obj_class,"currentActivity","Landroid/app/Activity;");
		
		// 获得主活动 
		obj_Activity=AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(obj_class,fieldID_Activity));
		
		// 获取指定类 
		cls_OurAppNameActivityClass=AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/phisics/dinocn/Action_DinoActivity"));
		
	}
	
	private void	CallGameAd()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"StartGameAd","()V");
		
		// The native method is called only when the cached activity is an instance of the
		// looked-up class; otherwise nothing happens.
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
			
		}
	}
	
	private bool	ShowRateDlg()
	{
		bool	bRet=false;
	
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"StartRateDlg","(I)Z");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			
			jvalue[] jval=new jvalue[1];
			jval[0].i=10000;
			bRet=AndroidJNI.CallBooleanMethod(obj_Activity,methodID,jval);
		}
		return bRet;
	}
	void Start ()
	{
		RateObj=GameObject.Find("RateMan");
		ButYes=GameObject.Find("ButtonYes");
		ButNo=GameObject.Find("ButtonNO");
		ChangeChildrenActive(RateObj,false);
		LevelObj=GameObject.Find("Level");
		GameObject obj=GameObject.Find("MapData");
		gd=(ManageData)obj.GetComponent(typeof(ManageData));
		
		obj=GameObject.Find("ManSound");
		sd=(Sound)obj.GetComponent(typeof(Sound));
		
		CallGameAd();
	}
	void ChangeChildrenActive(GameObject parent,bool bActive)
	{
		for(int i=0;i<parent.transform.childCount;i++){
			ChangeChildrenActive(parent.transform.GetChild(i).gameObject,bActive);
			parent.transform.GetChild(i).gameObject.active=bActive;
		}
		parent.active=bActive;
	
	}
	/// <summary>
	/// Returns true only when the x scale actually changed, which callers use to play the click
	/// sound once per press instead of every frame.
	/// </summary>
	bool ScaleButton(GameObject obj,float scale)
	{
		if(obj.transform.localScale.x!=scale){
			obj.transform.localScale=new Vector3(scale,scale);
			return true;
		}
		return false;
	}
	void Update ()
	{
		if(state==1){
			// While the button is held, the button under the pointer is enlarged to 1.1 and the
			// other is reset to 1.0; when nothing is hit, both are reset.
			if(Input.GetMouseButton(0)){
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				Physics.Raycast(ray,out hitt,Mathf.Infinity,1<<8);
				if(null!=hitt.transform){
					if(hitt.transform.gameObject.name=="ButtonYes"){
						if(ScaleButton(hitt.transform.gameObject,1.1f)){
							sd.PlaySource("button",false,1);
						}
						ScaleButton(ButNo,1.0f);
					}else if(hitt.transform.gameObject.name=="ButtonNO"){
						if(ScaleButton(hitt.transform.gameObject,1.1f)){
							sd.PlaySource("button",false,1);
						}
						ScaleButton(ButYes,1.0f);
					}
				}else{
					ScaleButton(ButNo,1.0f);
					ScaleButton(ButYes,1.0f);
				}
			}else if(Input.GetMouseButtonUp(0)){
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				
				Physics.Raycast(ray,out hitt,Mathf.Infinity,1<<8);
				if(null!=hitt.transform){
					// Yes opens the native rating dialog and sets bRate to 1 on the shared data.
					// Either button closes the prompt and returns state to 0, while a release
					// elsewhere leaves it open.
					if(hitt.transform.gameObject.name=="ButtonYes"){
						ShowRateDlg();
						gd.bRate=1;
						ChangeChildrenActive(RateObj,false);
						state=0;
					}else if(hitt.transform.gameObject.name=="ButtonNO"){
						ChangeChildrenActive(RateObj,false);
						state=0;
					}
				}
				ScaleButton(ButNo,1.0f);
				ScaleButton(ButYes,1.0f);
			}
		}
	}
	public void Deactivelevel()
	{
		ChangeChildrenActive(RateObj,true);
		state=1;	
	}
}

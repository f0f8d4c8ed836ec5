/*
 * Persistent bridge between the game and native purchase code on Android. Start stores the
 * instance in the static mmstatic, keeps it across scene loads, loads the purchase flags from
 * PlayerPrefs and asks the activity to initialise billing. onInitFinish then records the outcome
 * in bInitState. Each Buy method stores a purchase type in buytype and calls a native order
 * method; onBuyFinishSucces or onBuyFinishFail later read buytype, so only one purchase can be
 * outstanding at a time. It also holds the shared button layer that level buttons compare against.
 */
using UnityEngine;

public class MMScript : MonoBehaviour
{
	public	delegate	void OnInitFinish(bool bSuccess);
	public	delegate	void OnBuyFinish(bool bSuccess,int type);
	public	delegate	void OnybMusicOn();
	public	static	event	OnInitFinish On_JifeiInit;
	public	static	event	OnBuyFinish On_BuyFinish;
	public	static	event	OnybMusicOn	On_MusicEvent;

	public	int	bInitState=0;	//0为未开始，1为开始，2为成功，3为失败
	private System.IntPtr	obj_Activity;
	private System.IntPtr	cls_OurAppNameActivityClass;

	/// <summary>
	/// Purchase flags, each 0 or 1, mirrored to PlayerPrefs; bLevelHint holds one flag per level
	/// for indices 0 to 35.
	/// </summary>
	public	class	BuyData{
		public int		bBuyFruit;
		public int[]	bLevelHint=new int[36];
		public int		bUnlockBig2;
		public int		bUnlockBig3;
		public	int		bHintGift;
	}
	private	string	buyid="";
	private	int		buytype;
	private int		hintlevel;
	
	/// <summary>
	/// Current input layer; LevelCheck buttons react only while it equals their own value of 1.
	/// </summary>
	public	int butlayer=1;

	public	static	MMScript	mmstatic;
	public	BuyData		Buydata=new BuyData();
	
	public	int bDisplayHint=0;
	void	Awake()
	{
		AndroidJNI.AttachCurrentThread();
		InitAndroidCall();
	}
	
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
	void Start ()
	{
		mmstatic=this;
		InitBuyData();

		DontDestroyOnLoad(gameObject);
		bInitState=1;
		InitMM();
		
	}
	
	void	InitBuyData()
	{
		Buydata.bBuyFruit=PlayerPrefs.GetInt("PhiniBuyFruit",0);
		for(int i=0;i<36;i++){
			Buydata.bLevelHint[i]=PlayerPrefs.GetInt("PhiniBuyHint_"+i,0);
		}
		Buydata.bUnlockBig2=PlayerPrefs.GetInt("PhinibUnlockBig2",0);
		Buydata.bUnlockBig3=PlayerPrefs.GetInt("PhinibUnlockBig3",0);
		Buydata.bHintGift=PlayerPrefs.GetInt("PhiniHintGift",0);
	}
	
	public void	CallMusicOn()
	{
		// These calls reach the activity through AndroidJavaClass and do not depend on the JNI
		// references cached in InitAndroidCall.
		AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call("ybmusicon");	
	}
	
	public void	CallMoreGame()
	{
		AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call("DianMoreGame");
	}
	
	public	void	CallAdSplash()
	{
		AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call("adsplashActivty");
	}
	public void	CallOrderFruit()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"OrderFruit","()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
			
		}
	}
	public void	CallOrderLevelHint()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"OrderLevelHint","()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
			
		}
	}
	public void CallOrderUnlock2()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"OrderUnlock2","()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
		}
	}
	public void CallOrderUnlock3()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"OrderUnlock3","()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
		}
	}
	public void CallOrderBigHint()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"OrderBigHint","()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
		}
	}
	public void InitMM()
	{
		System.IntPtr methodID=AndroidJNI.GetMethodID(cls_OurAppNameActivityClass,"InitJiFei","()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
			
		{
			jvalue[] jval=new jvalue[1];
			
			AndroidJNI.CallVoidMethod(obj_Activity,methodID,jval);
		}
	}
	public	void onMusicOn(string bstr)
	{
		if(On_MusicEvent!=null){
			On_MusicEvent();
		}
	}
	//从本机发出去的信息
	public	void onInitFinish(string code)
	{
		// Only the code "100" counts as success and gives state 2. Any other number gives state 3,
		// and a non-numeric string makes int.Parse throw before any listener is told.
		if(int.Parse(code)==100){
			if(On_JifeiInit!=null){
				On_JifeiInit(true);
			}
			bInitState=2;
		}else{
			if(On_JifeiInit!=null){
				On_JifeiInit(false);
			}
			bInitState=3;
		}
	}
	
	public	void	onSendBuyFinish(string tranid)
	{
		buyid=tranid;
	}
	public	void	onBuyFinishSucces(string tranid)
	{
		// Applies the purchase chosen by the last Buy call, persists its flag, then reports that
		// same type through On_BuyFinish.
		switch(buytype){
		case 1:
			Buydata.bBuyFruit=1;
			PlayerPrefs.SetInt("PhiniBuyFruit",Buydata.bBuyFruit);
			break;
		case 2:
			Buydata.bLevelHint[hintlevel]=1;
			PlayerPrefs.SetInt("PhiniBuyHint_"+hintlevel,Buydata.bLevelHint[hintlevel]);
			break;
		case 3:
			// Unlocking map 1 or 2 also marks it open in ManageData and hides the matching
			// PreUnLock object, both found by name, so those objects must exist in the loaded
			// scene.
			Buydata.bUnlockBig2=1;
			PlayerPrefs.SetInt("PhinibUnlockBig2",1);
			GameObject md=GameObject.Find("MapData");
			ManageData mdata=(ManageData)md.GetComponent(typeof(ManageData));
			mdata.Map[1].MapState=1;
			
			md=GameObject.Find("PreUnLock2");
			md.active=false;
			break;
		case 4:
			Buydata.bUnlockBig3=1;
			PlayerPrefs.SetInt("PhinibUnlockBig3",1);
			md=GameObject.Find("MapData");
			mdata=(ManageData)md.GetComponent(typeof(ManageData));
			mdata.Map[2].MapState=1;
			
			md=GameObject.Find("PreUnLock3");
			md.active=false;
			break;
		case 5:
			Buydata.bHintGift=1;
			PlayerPrefs.SetInt("PhiniHintGift",1);
			break;
		}
		if(On_BuyFinish!=null){
			On_BuyFinish(true,buytype);
		}

	}
	public	void	onBuyFinishFail(string tranid)
	{
		// A failure leaves every flag unchanged and only reports the pending type.
		if(On_BuyFinish!=null){
			On_BuyFinish(false,buytype);
		}

	}
	public	void	BuyBuyFruit()
	{
		buytype=1;
		CallOrderFruit();
	}
	public	void	BuyLevelHint(int level)
	{
		// A level hint is granted at once, with no native order, when the hint gift was bought or
		// that level's hint was already bought. The native order runs only when both flags are 0,
		// and level must be 0 to 35.
		if(Buydata.bHintGift==0){
			if(Buydata.bLevelHint[level]==0){
				buytype=2;
				hintlevel=level;
				CallOrderLevelHint();
			}else{
				buytype=2;
				hintlevel=level;
				// onSendBuyFinish only stores the transaction id, which is empty here.
				onSendBuyFinish("");
				onBuyFinishSucces("");
			}
		}else{
			buytype=2;
			hintlevel=level;
			onSendBuyFinish("");
			onBuyFinishSucces("");
		}
	}
	public	void	BuyUnlockBig2()
	{
		buytype=3;
		CallOrderUnlock2();
	}
	public	void	BuyUnlockBig3()
	{
		buytype=4;
		CallOrderUnlock3();
	}
	public	void	BuyHintGift()
	{
		buytype=5;
		CallOrderBigHint();
	}
	void Update ()
	{
	
	}

	/// <summary>
	/// These getters return the raw 0 or 1 flags rather than bools; LevelCheck compares isBuyFruit
	/// against 0.
	/// </summary>
	public	int isBuyFruit()
	{
		return Buydata.bBuyFruit;
	}
	public	int	isBuyHintGift()
	{
		return Buydata.bHintGift;
	
	}
	public	int isBuyUnlockBig2()
	{
		return Buydata.bUnlockBig2;
	
	}
	public	int isBuyUnlockBig3()
	{
		return Buydata.bUnlockBig3;
	}
	
	public	int GetButLayer()
	{
		return butlayer;
	}
	public	void SetButLayer(int iLayer)
	{
		butlayer=iLayer;
	}
	
	public	int isDisplayHint()
	{
		return bDisplayHint;
	}
	public	void SetDisplayHint(int bDisplay)
	{
		bDisplayHint=bDisplay;
	}
	
	
	/// <summary>
	/// Children are switched before their parent, recursing depth first through the whole
	/// hierarchy.
	/// </summary>
	public	void  ActiveObjectWithParent(GameObject obj,bool bActive)
	{
		for(int i=0;i<obj.transform.childCount;i++){
			ActiveObjectWithParent(obj.transform.GetChild(i).gameObject,bActive);
		}
		obj.active=bActive;
	}

}

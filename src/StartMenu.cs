/*
 * Runs the start menu. On start it begins the looping "start" music if it isn't already running,
 * shows the star total and the two sound toggles, and hides the food animation and tips until the
 * scene has a single main camera. Settings live in the ManageData component on "MapData" and are
 * saved when the menu is destroyed; audio goes through the Sound component on "ManSound". Holding
 * the left button raycasts and raises MouseMes with the display object for the hit collider, and
 * releasing it runs the matching Deal method. Android activity methods are called through JNI,
 * using handles cached in Awake.
 */
using UnityEngine;


public class StartMenu : MonoBehaviour
{
    /// <summary>
    /// Listeners get the display object, a message id and the hit point. Update raises the event
    /// with id 1 on every frame the left button is held, with Src null when the ray hits nothing.
    /// </summary>
    public delegate void MouseDownObj(GameObject Src,int MessageID,Vector3 pos);
	public event MouseDownObj MouseMes;
	public void OnMouseMes(GameObject Src,int MessageID,Vector3 pos)
    {
        if (MouseMes != null)
		{
			MouseMes(Src,MessageID,pos);
		}
	}

    ManageData gd;
    Sound sd;
    /// <summary>
    /// Global JNI references set once in InitAndroidCall and used by every Call method, so
    /// InitAndroidCall must run before any of them.
    /// </summary>
    System.IntPtr obj_Activity;
    System.IntPtr cls_OurAppNameActivityClass;
    GameObject FoodAni;
    bool bPlay = false;
    GameObject FoodTips;
    bool bTips = false;
    public MMScript mms;
    public GameObject HintGiftObj;
    /// <summary>
    /// Menu input is handled only while MMScript's button layer equals this value. DealExit sets
    /// the layer to 2 while HintGiftObj is shown, which blocks this menu until BuyHintGiftFinish
    /// sets it back to 1.
    /// </summary>
    int mylayer = 1;
    /// <summary>
    /// One hit record is reused by both raycasts in Update.
    /// </summary>
    RaycastHit hitt;

    void Awake()
    {
        // JNI calls need the current thread attached to the Java VM, and CallAdDisplay needs the
        // handles that InitAndroidCall sets, so this order is required.
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
        CallAdDisplay(2);
    }

    // Use this for initialization
    void Start()
    {
        // A static event outlives this menu; OnDestroy removes the same handler, so a destroyed
        // menu is not called later.
        MMScript.On_BuyFinish += new MMScript.OnBuyFinish(BuyHintGiftFinish);
        GameObject mapobj = GameObject.Find("MapData");
        gd = (ManageData)mapobj.GetComponent(typeof(ManageData));
        GameObject soundobj = GameObject.Find("ManSound");
        sd = (Sound)soundobj.GetComponent(typeof(Sound));
        // The Sound object persists across scenes, so on a return to the menu the music may still
        // be running; the check avoids starting a second copy. Type 2 makes PlaySource check
        // EnableMusic.
        if (sd.isPlaying("start") == false)
        {
            sd.PlaySource("start", true, 2);
        }
        DisplayStarNum();
        DisplaySound();
        DisplayMusic();
        // GameObject.Find skips inactive objects, so each object is found while still active and
        // kept in a field for the later reactivation.
        FoodAni = GameObject.Find("FoodAnim");
        FoodAni.active = false;
        FoodTips = GameObject.Find("FoodTips");
        FoodTips.active = false;
    }

    /// <summary>
    /// Only type 5 is handled. Both outcomes hide HintGiftObj and restore button layer 1, so the
    /// menu takes input again. On failure it then finishes the exit exactly as DealExit does: it
    /// resets the exit sprite, calls CallAdSplash and destroys "MapData".
    /// </summary>
    public void BuyHintGiftFinish(bool bSuccess, int type)
    {
        if (type == 5)
        {
            if (bSuccess == true)
            {
                MMScript.mmstatic.SetButLayer(1);
                MMScript.mmstatic.ActiveObjectWithParent(HintGiftObj, false);
            }
            else
            {
                MMScript.mmstatic.SetButLayer(1);
                MMScript.mmstatic.ActiveObjectWithParent(HintGiftObj, false);
                GameObject boxob = GameObject.Find("ExitButton");
                exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
                int index = boxsp.atlas.GetIndexByName("m_btn_exit_up");
                boxsp.SetSprite(boxsp.atlas, index, false);
                this.CallAdSplash();
                GameObject mapobj = GameObject.Find("MapData");
                Object.DestroyObject(mapobj);
            }
        }
    }

    private void InitAndroidCall()
    {
        // Get a reference to the Activity object
        System.IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        // NewGlobalRef keeps the Java objects valid beyond this JNI call, so Update and OnDestroy
        // can use them in later frames.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, fid_Activity));
        
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/phisics/dinocn/Action_DinoActivity"));
    }
    private void CallAdDisplay(int pos)
    {
        // The method ID is looked up on every call. The IsInstanceOf guard makes the call only
        // when the current activity is of the cached class, and otherwise does nothing. The "(I)V"
        // signature takes the single int pos.
        System.IntPtr AdDisplay_ID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] parameter = new jvalue[1];
            parameter[0].i = pos;
            AndroidJNI.CallVoidMethod(obj_Activity, AdDisplay_ID, parameter);
        }
    }

    private void CallAdClose()
    {
        System.IntPtr AdClose_ID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "EndAd", "()V");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] parameter = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, AdClose_ID, parameter);
        }
    }

    private void CallMoreActivity()
    {
        System.IntPtr MoreGame_ID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "gaShowMoreGame", "()V");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] parameter = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, MoreGame_ID, parameter);
        }
    }

    private void CallAdSplash()
    {
        System.IntPtr AdSplash_ID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "adsplashActivty", "()V");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] parameter = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, AdSplash_ID, parameter);
        }
    }

    public void CallShareApp()
    {
        System.IntPtr ShareApp_ID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "ShareApp", "()V");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] parameter = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, ShareApp_ID, parameter);
        }
    }

    void OnDestroy()
    {
        MMScript.On_BuyFinish -= new MMScript.OnBuyFinish(BuyHintGiftFinish);
        // Saves the settings toggled in this menu, such as the sound and music flags and FoodType,
        // when the menu is destroyed.
        gd.SaveData();
        this.CallAdClose();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once, when a single MainCamera exists. FoodType 1, 2 or 3 selects animation clip 0,
        // 1 or 2 as the default.
        if (this.bPlay == false)
        {
            if (GameObject.FindGameObjectsWithTag("MainCamera").Length == 1)
            {
                FoodAni.active = true;
                exSpriteAnimation anim = (exSpriteAnimation)FoodAni.GetComponent(typeof(exSpriteAnimation));
                anim.defaultAnimation = anim.animations[gd.FoodType - 1];
                anim.PlayDefault();
                bPlay = true;
            }
        }

        // The tips play at most once per menu load: only when isBuyFruit() returns 1 and the food
        // animation has stopped. mms is fetched from "MMObj" when it isn't already set.
        if (bPlay == true && bTips == false)
        {
            if (mms == null)
            {
                GameObject mmlogo = GameObject.Find("MMObj");
                mms = (MMScript)mmlogo.GetComponent(typeof(MMScript));
            }
            if (mms != null)
            {
                if (mms.isBuyFruit() == 1)
                {
                    exSpriteAnimation anim = (exSpriteAnimation)FoodAni.GetComponent(typeof(exSpriteAnimation));
                    if (anim.IsPlaying("") == false)
                    {
                        FoodTips.active = true;
                        anim = (exSpriteAnimation)FoodTips.GetComponent(typeof(exSpriteAnimation));
                        anim.PlayDefault();
                        bTips = true;
                    }
                }
            }
        }
        // Hides the tips once their animation has ended.
        if (bTips == true && FoodTips.active == true)
        {
            exSpriteAnimation anim = (exSpriteAnimation)FoodTips.GetComponent(typeof(exSpriteAnimation));
            if (anim.IsPlaying("") == false)
            {
                FoodTips.active = false;
            }
        }
        // This branch runs on every frame the button is held, so MouseMes fires repeatedly. Layer
        // mask 256 is bit 8, so only colliders on layer 8 are hit. The hit collider's name picks
        // the object listeners treat as the button, for example "boxplay" maps to "PlayGame",
        // while HelpButton and FoodAnim pass themselves. Any other name sends a null object with
        // the real hit point.
        if (Input.GetMouseButton(0))
        {
            if(MMScript.mmstatic.GetButLayer()!=mylayer)return;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitt, Mathf.Infinity,256); 
                if (null != hitt.transform)
                {
                    GameObject tobj = null;

                   if (hitt.transform.gameObject.name == "boxplay")
                    {
                        tobj = GameObject.Find("PlayGame");
                    }
                    else if (hitt.transform.gameObject.name == "BoxMore")
                    {
                        tobj = GameObject.Find("MoreGame");
                    }
                    else if (hitt.transform.gameObject.name == "BoxExit")
                    {
                        tobj = GameObject.Find("ExitButton");
                    }
                    else if (hitt.transform.gameObject.name == "SoundButton")
                    {
                        tobj = GameObject.Find("SoundButton");
                    }
                    else if (hitt.transform.gameObject.name == "MusicButton")
                    {
                        tobj = GameObject.Find("MusicButton");
                    }
                    else if (hitt.transform.gameObject.name == "HelpButton")
                    {
                        tobj = hitt.transform.gameObject;
                    }
                    else if (hitt.transform.gameObject.name == "FoodAnim")
                    {
                        tobj = hitt.transform.gameObject;
                    }
                    else if (hitt.transform.gameObject.name == "BoxShare")
                    {
                        tobj = GameObject.Find("ShareButton");
                    }
                   OnMouseMes(tobj, 1, hitt.point);
                }
                else
                {
                    // On a miss, the raycast leaves the hit empty, so the point sent is that of an
                    // empty hit.
                    OnMouseMes(null, 1, hitt.point);
                    return;
                }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if(MMScript.mmstatic.GetButLayer()!=mylayer)return;
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitt, Mathf.Infinity,256); 
                if (null != hitt.transform)
                {
                    GameObject tobj = hitt.transform.gameObject;
                   if (tobj.name == "boxplay")
                    {

                        DealPlay();
                    }
                     else if (tobj.name == "BoxMore")
                    {

                        DealMore();
                    }
                    else if (tobj.name == "BoxExit")
                    {

                        DealExit();
                    }
					else if (tobj.name == "SoundButton")
                    {
                        DealSound();
                    }
                    else if (tobj.name == "MusicButton")
                    {
                        DealMusic();
                    }
                    else if (tobj.name == "HelpButton")
                    {
                        DealHelp();
                    }
                    else if (tobj.name == "FoodAnim")
                    {
                        DealFood(tobj);
                    }
                    else if (tobj.name == "BoxShare")
                    {
                        // Passes the ShareButton display object, not the BoxShare collider that
                        // was hit.
                        DealShare(GameObject.Find("ShareButton"));
                    }

                }
                else
                {
                    return;
                }
            }
    }

    /// <summary>
    /// Sums the stars of maps 0 to 2 into TotalStar, hides the digit slots it doesn't need, and
    /// sets one digit sprite per slot. Example: a total of 45 gives "45", so StarNum3 is hidden,
    /// StarNum1 shows "nums4_4" and StarNum2 shows "nums4_5".
    /// </summary>
    private void DisplayStarNum()//StarNum
    {
        gd.TotalStar = gd.Map[0].StarGet + gd.Map[1].StarGet + gd.Map[2].StarGet;
        string startr = "" + gd.TotalStar;
        for (int i = startr.Length; i < 3; ++i)
        {
            GameObject starob2 = GameObject.Find("StarNum" + (i + 1));
            starob2.active = false;
        }
        for (int i = 0; i < startr.Length; ++i)
        {
            GameObject starob = GameObject.Find("StarNum" + (i + 1));
            exSprite starsp = (exSprite)starob.GetComponent(typeof(exSprite));
            starsp.SetSprite(starsp.atlas, starsp.atlas.GetIndexByName("nums4_" + startr.Substring(i, 1)), false);
        }
    }

    /// <summary>
    /// Resets the button to its up sprite, then loads the "biglevel" scene.
    /// </summary>
    private void DealPlay()
    {
        GameObject boxob = GameObject.Find("PlayGame");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        int index = boxsp.atlas.GetIndexByName("m_btn_playgame_up");
        boxsp.SetSprite(boxsp.atlas, index, false);
        Application.LoadLevel("biglevel");
    }

    private void DealMore()
    {
        GameObject boxob = GameObject.Find("MoreGame");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        int index = boxsp.atlas.GetIndexByName("m_btn_moregame_up");
        boxsp.SetSprite(boxsp.atlas, index, false);
        this.CallMoreActivity();
    }

    /// <summary>
    /// Unless isBuyHintGift() returns 1, exiting is deferred: the gift panel opens, input moves to
    /// layer 2, and BuyHintGiftFinish later closes the panel and, if the purchase fails, finishes
    /// the exit. Otherwise the exit sprite is reset, CallAdSplash is called and "MapData" is
    /// destroyed.
    /// </summary>
    private void DealExit()
    {
        if(MMScript.mmstatic.isBuyHintGift()!=1)
        {
            MMScript.mmstatic.ActiveObjectWithParent(HintGiftObj, true);
            MMScript.mmstatic.SetButLayer(2);
            return;
        }
        GameObject boxob = GameObject.Find("ExitButton");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        int index = boxsp.atlas.GetIndexByName("m_btn_exit_up");
        boxsp.SetSprite(boxsp.atlas, index, false);
        this.CallAdSplash();
        GameObject mapobj = GameObject.Find("MapData");
        Object.DestroyObject(mapobj);
    }

    /// <summary>
    /// Shows the up sprite when EnableSound is 1 and the down sprite otherwise; DealSound relies on
    /// this to redraw after a toggle.
    /// </summary>
    private void DisplaySound()
    {
        GameObject boxob = GameObject.Find("SoundButton");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        int index;
        if (gd.EnableSound == 1) index = boxsp.atlas.GetIndexByName("m_btn_BGM_up");
        else index = boxsp.atlas.GetIndexByName("m_btn_BGM_down");
        boxsp.SetSprite(boxsp.atlas, index, false);
    }

    private void DealSound()
    {
        GameObject boxob = GameObject.Find("SoundButton");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        if (gd.EnableSound == 1)
        {
            gd.EnableSound = 0;
        }
        else
        {
            gd.EnableSound = 1;
        }
        DisplaySound();
    }

    private void DisplayMusic()
    {
        GameObject boxob = GameObject.Find("MusicButton");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        int index;
        if (gd.EnableMusic == 1) index = boxsp.atlas.GetIndexByName("m_btn_soundeffect_up");
        else index = boxsp.atlas.GetIndexByName("m_btn_soundeffect_down");
        boxsp.SetSprite(boxsp.atlas, index, false);
    }

    /// <summary>
    /// EnableMusic is set to 1 before PlaySource runs because PlaySource, with type 2, reads that
    /// same flag; in the other order nothing would play. Turning the flag off also stops the
    /// running "start" loop.
    /// </summary>
    private void DealMusic()
    {
        GameObject boxob = GameObject.Find("MusicButton");
        exSprite boxsp = (exSprite)boxob.GetComponent(typeof(exSprite));
        int index;
        if (gd.EnableMusic == 1)
        {
            index = boxsp.atlas.GetIndexByName("m_btn_soundeffect_down");
            gd.EnableMusic = 0;
            sd.StopPlay("start");

        }
        else
        {
            index = boxsp.atlas.GetIndexByName("m_btn_soundeffect_up");
            gd.EnableMusic = 1;
            if (sd.isPlaying("start") == false)
            {
                sd.PlaySource("start", true, 2);
            }
        }
        boxsp.SetSprite(boxsp.atlas, index, false);
    }

    private void DealHelp()
    {

    }

    /// <summary>
    /// Works only when isBuyFruit() returns 1. FoodType cycles 1, 2, 3, 1: from 3 it becomes 4,
    /// wraps to 1 and selects clip 0.
    /// </summary>
    private void DealFood(GameObject FoodOb)
    {
        if (mms.isBuyFruit() == 1)
        {
            FoodOb.transform.localScale = new Vector3(1f, 1f, 1f);
            gd.FoodType++;
            if (gd.FoodType > 3) gd.FoodType = 1;
            exSpriteAnimation anim = (exSpriteAnimation)FoodOb.GetComponent(typeof(exSpriteAnimation));
            exSpriteAnimClip clip = anim.animations[gd.FoodType-1];
            // Shows the clip's last frame as a still sprite instead of playing the clip, so the
            // food shows its final pose at once.
            exSpriteAnimClip.FrameInfo info = clip.frameInfos[clip.frameInfos.Count - 1];
            exSprite foodsp = (exSprite)FoodOb.GetComponent(typeof(exSprite));
            foodsp.SetSprite(info.atlas, info.index, false);
        }

    }

    void DealShare(GameObject ShareOb)
    {
        exSprite boxsp = (exSprite)ShareOb.GetComponent(typeof(exSprite));
        int index = boxsp.atlas.GetIndexByName("m_btn_share_up");
        boxsp.SetSprite(boxsp.atlas, index, false);
        ButtonMy bp = (ButtonMy)ShareOb.GetComponent(typeof(ButtonMy));
        bp.state = 0;
        CallShareApp();
    }
}

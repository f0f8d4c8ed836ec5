/*
 * Drives the intro screen: a looping start sound, a background that slides left, and Next and Skip
 * buttons. Awake gets the Android activity through JNI and calls its StartAd method with 2. A
 * first Next release sets currentstate to 1, and Update slides ManBg until it reaches its stop
 * point and sets state 2. A second Next release, or a Skip release at any time, stops the sound,
 * selects map 0 level 0, calls EndAd and fades to that level.
 */
using UnityEngine;
using System;

public class Intro : MonoBehaviour {
    private GameObject ManBg;
    private SplashScreen sps;
    private RaycastHit hitt = new RaycastHit();
    private ManageData gd;
    private Sound sd;
    /// <summary>
    /// Scaled screen width; it holds 480 only until Start replaces it with 854 times the camera
    /// aspect.
    /// </summary>
    private float cscreenw = 480.0f;
    IntPtr obj_Activity;
    IntPtr cls_OurAppNameActivityClass;

    /// <summary>
    /// 0 before the first Next release, 1 while ManBg slides, 2 once it has stopped.
    /// </summary>
    private int currentstate;

    // Use this for initialization
    void Awake()
    {
        AndroidJNI.AttachCurrentThread();
        // InitAndroidCall must run before CallAdDisplay, which relies on the activity and class
        // references it stores.
        InitAndroidCall();
        CallAdDisplay(2);
    }

    void Start()
    {
        ManBg = GameObject.Find("ManBg");
        sps = (SplashScreen)GetComponent(typeof(SplashScreen));
        GameObject gtemp = GameObject.Find("MapData");
        gd = (ManageData)gtemp.GetComponent(typeof(ManageData));
        gtemp = GameObject.Find("ManSound");
        sd = (Sound)gtemp.GetComponent(typeof(Sound));
        if (!sd.isPlaying("start"))
        {
            sd.PlaySource("start", true, 2);
        }
        gtemp = GameObject.Find("Main Camera");
        Camera c = (Camera)gtemp.GetComponent(typeof(Camera));
        float screenHeight = 854.0f;
        float screenWidth = screenHeight * c.aspect;
        cscreenw = screenWidth;
    }
    
    void InitAndroidCall()
    {
        IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        // Global references keep the activity and class usable in later frames, where JNI local
        // references would no longer be valid.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, fid_Activity));
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/phisics/dinocn/Action_DinoActivity"));
    }
    
    void CallAdDisplay(int pos)
    {
        IntPtr methodID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
        // If the activity is not an instance of that class, nothing is called.
        if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] param = new jvalue[1];
            param[0].i = pos;
            AndroidJNI.CallVoidMethod(obj_Activity, methodID, param);
        }
    }
       
    void CallAdClose()
    {
        IntPtr methodID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "EndAd", "()V");
        if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] param = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, methodID, param);
        }
    }
    
    void Update () {
        // GetMouseButton is false on the release frame, so the else branch sees it; DealMouseUp
        // then reuses the hit stored by the last held frame instead of raycasting again.
        if(Input.GetMouseButton(0))
        {
            DealMouseDown();
        }
        else if(Input.GetMouseButtonUp(0))
        {
            DealMouseUp();
        }
        if(currentstate == 1)
        {
            // The stop point depends on the width. A 480x854 screen gives about 480, so the slide
            // stops at -600, while anything wider than 600 stops at -640.5. The clamp keeps a long
            // frame step from overshooting.
            if(600.0f < cscreenw)
            {
                if(ManBg.transform.position.x > -640.5f)
                {
                    ManBg.transform.Translate(-Time.deltaTime * 600.0f, 0, 0);
                }
                else
                {
                    ManBg.transform.position = new Vector3(-640.5f, ManBg.transform.position.y, ManBg.transform.position.z);
                    currentstate = 2;
                }
            }
            else
            {
                if(ManBg.transform.position.x > -600.0f)
                {
                    ManBg.transform.Translate(-Time.deltaTime * 600.0f, 0, 0);
                }
                else
                {
                    ManBg.transform.position = new Vector3(-600.0f, ManBg.transform.position.y, ManBg.transform.position.z);
                    currentstate = 2;
                }
            }
        }
    }
    
    private void DealMouseDown()
    {
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        // Mask 256 limits hits to layer 8; on a miss hitt is reset, so its transform is null.
        Physics.Raycast(ray, out hitt, Mathf.Infinity, 256);
        if(null != hitt.transform)
        {
            // Pressing one button shows its down sprite and plays the click sound only when the
            // sprite changes, and forces the other button back to its up sprite.
            if(hitt.transform.gameObject.name == "ButtonNext")
            {
                exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                int a = s.atlas.GetIndexByName("com_btn_next_down");
                if(s.index != a)
                {
                    sd.PlaySource("button", false, 1);
                    s.SetSprite(s.atlas, a);
                }
                GameObject g = GameObject.Find("ButtonSkip");
                s = (exSprite)g.GetComponent(typeof(exSprite));
                a = s.atlas.GetIndexByName("com_btn_skip_up");
                if(s.index != a)
                {
                    s.SetSprite(s.atlas, a);
                }
            }
            else if(hitt.transform.gameObject.name == "ButtonSkip")
            {
                exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                int a = s.atlas.GetIndexByName("com_btn_skip_down");
                if(s.index != a)
                {
                    sd.PlaySource("button", false, 1);
                    s.SetSprite(s.atlas, a);
                }
                GameObject g = GameObject.Find("ButtonNext");
                s = (exSprite)g.GetComponent(typeof(exSprite));
                a = s.atlas.GetIndexByName("com_btn_next_up");
                if(s.index != a)
                {
                    s.SetSprite(s.atlas, a);
                }
            }
        }
        else
        {
            // Dragging off both buttons returns both to their up sprites.
            GameObject g = GameObject.Find("ButtonNext");
            exSprite s = (exSprite)g.GetComponent(typeof(exSprite));
            int a = s.atlas.GetIndexByName("com_btn_next_up");
            if(s.index != a)
            {
                s.SetSprite(s.atlas, a);
            }
            g = GameObject.Find("ButtonSkip");
            s = (exSprite)g.GetComponent(typeof(exSprite));
            a = s.atlas.GetIndexByName("com_btn_skip_up");
            if(s.index != a)
            {
                s.SetSprite(s.atlas, a);
            }
        }
    }
    
    private void DealMouseUp()
    {
        if(null != hitt.transform)
        {
            if(hitt.transform.gameObject.name == "ButtonNext")
            {
                // A Next release while the background is still sliding (state 1) does nothing.
                if(currentstate == 0)
                {
                    exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                    int a = s.atlas.GetIndexByName("com_btn_next_up");
                    s.SetSprite(s.atlas, a);
                    currentstate = 1;
                }
                else if(currentstate == 2)
                {
                    sd.StopPlay("start");
                    gd.CurrentMap = 0;
                    gd.CurrentLevel = 0;
                    ManageData.LevelData ld = gd.Map[gd.CurrentMap].LD[gd.CurrentLevel];
                    sps.levelToLoad = ld.LevelName;
                    // EndAd is called before the fade starts loading the level.
                    CallAdClose();
                    sps.StartFade();
                }
            }
            else if(hitt.transform.gameObject.name == "ButtonSkip")
            {
                // Skip ignores currentstate and starts the same first level as a second Next
                // would.
                sd.StopPlay("start");
                gd.CurrentMap = 0;
                gd.CurrentLevel = 0;
                ManageData.LevelData ld = gd.Map[gd.CurrentMap].LD[gd.CurrentLevel];
                sps.levelToLoad = ld.LevelName;
                CallAdClose();
                sps.StartFade();
            }
        }
    }
}

/*
 * Runs the level-result screen for gd's current map and level. Start reads the LevelData, raises
 * BestScore to CurrentScore when higher, fills the panel, level number, score digits and buttons,
 * and hides the stars. Update shows the first star, starover shows the rest, and input waits until
 * starover has run once per earned star. Held presses go out through MouseMes, and releases on
 * Retry, Next or LevMenu load scenes. Next can instead open the ZhenObj purchase panel, whose
 * result arrives in BuyFruitFinish through the static MMScript.On_BuyFinish event.
 */
using UnityEngine;
using System;

public class Level : MonoBehaviour {
    private ManageData gd;
    private ManageData.LevelData ld;
    private GameObject MainCam;
    private SplashScreen sps;
    private Sound sd;
    private RaycastHit hitt = new RaycastHit();
    /// <summary>
    /// Counts the stars shown so far; it starts at 1 because Update shows the first star itself.
    /// </summary>
    private int StarIndex = 1;
    private GameObject[] gostararray = new GameObject[3];
    private bool bStart;
    private bool bLeaveFade;
    private GameObject ObjBg;
    private LevelMan levman;
    private bool bDisplayZhen;
	public GameObject ZhenObj;
	/// <summary>
	/// Input is handled only while MMScript's button layer equals this value; opening ZhenObj sets
	/// it to 2, which blocks this screen.
	/// </summary>
	private int butlayer = 1;	
    public GameObject bomb;
	IntPtr obj_Activity;
    IntPtr cls_OurAppNameActivityClass;
    
    public delegate void MouseDownObj(GameObject Src, int MessageID, Vector3 pos);
    /// <summary>
    /// Raised every held frame with message ID 1, the hit object or null, and the hit point.
    /// </summary>
    public event MouseDownObj MouseMes;
    
    public void OnMouseMes(GameObject Src, int MessageID, Vector3 pos)
    {
        // With no subscribers the message is dropped.
        if(MouseMes != null)
        {
            MouseMes(Src, MessageID, pos);
        }
    }
    
    void Awake()
    {
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
        // InitAndroidCall must come first because it stores the references CallAdDisplay uses.
        CallAdDisplay(2);
    }
    
	public void BuyFruitFinish(bool bSuccess, int type)
	{
        // Only type-1 purchases are handled here. Success hides ZhenObj, restores layer 1 and
        // advances to the next level as Next would; failure sets layer 2, so this screen's buttons
        // stay blocked.
        if (type == 1)
        {
            if (bSuccess)
            {
                MMScript.mmstatic.SetButLayer(1);
				MMScript.mmstatic.ActiveObjectWithParent(ZhenObj, false);
                ManageData.LevelData ld = gd.Map[gd.CurrentMap].LD[gd.CurrentLevel + 1];
                gd.CurrentLevel++;
                sps.levelToLoad = ld.LevelName;
                sps.StartFade();
            }
            else
            {
                MMScript.mmstatic.SetButLayer(2);
            }
        }

	}
	
	// Use this for initialization
	void Start () {
        // The event is static, so OnDestroy must remove this handler or the event would keep
        // calling this component after it is destroyed.
        MMScript.On_BuyFinish += BuyFruitFinish;
        GameObject gtemp = GameObject.Find("MapData");
        gd = (ManageData)gtemp.GetComponent(typeof(ManageData));
        MainCam = GameObject.Find("Main Camera");
        sps = (SplashScreen)MainCam.GetComponent(typeof(SplashScreen));
        levman = (LevelMan)MainCam.GetComponent(typeof(LevelMan));
        // The Display methods below read ld and gd, so these lookups must come first; DisableStar
        // must also run before Update uses gostararray.
        ld = gd.Map[gd.CurrentMap].LD[gd.CurrentLevel];
        if(ld.CurrentScore > ld.BestScore)
        {
            ld.BestScore = ld.CurrentScore;
        }
        DisplayPanel();
        DisplayButton();
        DisplayLevel();
        DisableStar();
        DisplayBestScore();
        DisplayCurrentScore();
        gtemp = GameObject.Find("ManSound");
        sd = (Sound)gtemp.GetComponent(typeof(Sound));
        if (!sd.isPlaying("LevelCompelte"))
        {
            sd.PlaySource("LevelCompelte", false, 1);
        }
        ObjBg = GameObject.Find("bg");
	}
    
    void OnDestroy()
    {
        MMScript.On_BuyFinish -= BuyFruitFinish;
        // Calls EndAd as the screen is destroyed.
        CallAdClose();
    }

    void InitAndroidCall()
    {
        IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, fid_Activity));
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/phisics/dinocn/Action_DinoActivity"));
    }
    
    void CallAdDisplay(int pos)
    {
        IntPtr methodID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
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
    
    /// <summary>
    /// Calls the activity's StartRateDlg with 10000 and returns its result, or false when the
    /// activity is not of that class.
    /// </summary>
    bool ShowRateDlg()
    {
        bool bRet = false;
        IntPtr methodID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartRateDlg", "(I)Z");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] param = new jvalue[1];
            param[0].i = 10000;
            bRet = AndroidJNI.CallBooleanMethod(obj_Activity, methodID, param);
        }
        return bRet;
    }

    /// <summary>
    /// Called per star animation; when StarIndex reaches 3 with a 3-star result, the four particle
    /// systems fire once.
    /// </summary>
    public void starover()
    {
        StarIndex++;
        // Trace for two stars: Update shows star 1, the first call makes StarIndex 2 and shows
        // star 2, and the second makes it 3 and shows nothing. Since 3 exceeds ld.Star, Update
        // then starts taking input.
        if (StarIndex <= ld.Star)
        {
            gostararray[StarIndex - 1].active = true;
            exSpriteAnimation anim = (exSpriteAnimation)gostararray[StarIndex - 1].GetComponent(typeof(exSpriteAnimation));
            anim.PlayDefault();
            GameObject go = GameObject.Instantiate(bomb) as GameObject;
            // The effect is placed 2 units lower on z than the star it marks.
            go.transform.position = new Vector3(gostararray[StarIndex - 1].transform.position.x, gostararray[StarIndex - 1].transform.position.y, gostararray[StarIndex - 1].transform.position.z - 2.0f);
            sd.PlaySource("star", false, 1);
        }
        if ((StarIndex == 3) && (ld.Star == 3))
        {
            GameObject g1 = GameObject.Find("Particle System Left");
            ParticleEmitter pm1 = (ParticleEmitter)g1.GetComponent(typeof(ParticleEmitter));
            pm1.emit = true;

            GameObject g2 = GameObject.Find("Particle System Right B2");
            pm1 = (ParticleEmitter)g2.GetComponent(typeof(ParticleEmitter));
            pm1.emit = true;

            GameObject g3 = GameObject.Find("Particle System Right B1");
            pm1 = (ParticleEmitter)g3.GetComponent(typeof(ParticleEmitter));
            pm1.emit = true;

            GameObject g4 = GameObject.Find("Particle System Right B21");
            pm1 = (ParticleEmitter)g4.GetComponent(typeof(ParticleEmitter));
            pm1.emit = true;
            sd.PlaySource("ShotPs", false, 1);
        }

    }
    
	// Update is called once per frame
	void Update () {
        // Runs once. With zero stars nothing is shown, and since StarIndex 1 already exceeds 0,
        // stars never hold input back.
        if(!bStart && GameObject.FindGameObjectsWithTag("MainCamera").Length == 1)
        {
            bStart = true;
            if (ld.Star > 0)
            {
                gostararray[0].active = true;
                exSpriteAnimation anim = (exSpriteAnimation)gostararray[0].GetComponent(typeof(exSpriteAnimation));
                anim.PlayDefault();
                GameObject go = GameObject.Instantiate(bomb) as GameObject;
                go.transform.position = new Vector3(gostararray[0].transform.position.x, gostararray[0].transform.position.y, gostararray[0].transform.position.z - 2.0f);
                sd.PlaySource("star", false, 1);
            }
        }
        if (StarIndex <= ld.Star)
        {
            return;
        }
        // Input also waits while levman.state is 1.
        if(levman.state == 1)
        {
            return;
        }
        // Pins the background at z 800 every frame, before the layer check, so it holds even while
        // the purchase panel blocks input.
        if(ObjBg.transform.position.z != 800.0f)
		{
			ObjBg.transform.position = new Vector3(ObjBg.transform.position.x, ObjBg.transform.position.y, 800.0f);
		}
		if (MMScript.mmstatic.GetButLayer() != butlayer)
		{
			return;
		}
        if(Input.GetMouseButton(0))
        {
            Ray ray = MainCam.camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitt, Mathf.Infinity, 256);
            if(null != hitt.transform)
            {
                OnMouseMes(hitt.transform.gameObject, 1, hitt.point);
            }
            else
            {
                // On a miss the point is the default zero vector.
                OnMouseMes(null, 1, hitt.point);
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            // Releases raycast again at the release position, on the same layer-8 mask as held
            // presses.
            Ray ray = MainCam.camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitt, Mathf.Infinity, 256);
            if (null != hitt.transform)
            {
                if (hitt.transform.gameObject.name == "RetryButton")
                {
                    exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                    s.SetSprite(s.atlas, s.atlas.GetIndexByName("lcf_btn_retry_down"));
                    sd.StopPlay("start");
                    // Retry reloads the same level's scene through the fade.
                    sps.levelToLoad = ld.LevelName;
                    sps.StartFade();
                }
                else if (hitt.transform.gameObject.name == "NextButton")
                {
                    // Levels are indexed 0 to 11 per map, so up to index 10 a next level exists in
                    // the same map.
                    if (gd.CurrentLevel <= 10)
                    {
					    // Without the purchase, map 0 level indices 4 and up (the fifth level
					    // onward) open ZhenObj and move the button layer to 2 instead of
					    // advancing.
					    if(MMScript.mmstatic.isBuyFruit() == 0 && gd.CurrentLevel >= 4 && gd.CurrentMap == 0)
					    {
						    MMScript.mmstatic.SetButLayer(2);
						    MMScript.mmstatic.ActiveObjectWithParent(ZhenObj, true);
					    }
					    else
					    {
						    sd.StopPlay("start");
	                        exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
	                        s.SetSprite(s.atlas, s.atlas.GetIndexByName("lcf_btn_next_down"));
	                        ManageData.LevelData ld = gd.Map[gd.CurrentMap].LD[gd.CurrentLevel + 1];
	                        gd.CurrentLevel++;
	                        sps.levelToLoad = ld.LevelName;
	                        sps.StartFade();
					    }
                    }
                    else
                    {
                        // Past index 10 the purchase dialog opens at most once per screen, using
                        // bDisplayZhen; a second press goes on to the next map.
                        if (MMScript.mmstatic.isBuyFruit() == 0 && gd.CurrentLevel >= 5 && !bDisplayZhen && gd.CurrentMap == 0)
                        {
                            MMScript.mmstatic.SetButLayer(2);
                            MMScript.mmstatic.ActiveObjectWithParent(ZhenObj, true);
                            bDisplayZhen = true;
                        }
                        else
                        {
                            exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                            s.SetSprite(s.atlas, s.atlas.GetIndexByName("lcf_btn_next_down"));
                            // From maps 0 and 1, this moves to level 0 of the next map and loads
                            // biglevel; from map 2 it loads smalllevel without changing any index.
                            if (gd.CurrentMap <= 1)
                            {
                                gd.CurrentMap++;
                                gd.CurrentLevel = 0;
                                Application.LoadLevel("biglevel");
                            }
                            else
                            {
                                Application.LoadLevel("smalllevel");
                            }
                        }
                    }
                }
                else if (hitt.transform.gameObject.name == "LevMenu")
                {
                    if (levman == null)
                    {
                        levman = (LevelMan)MainCam.GetComponent(typeof(LevelMan));
                    }
                    if (levman != null)
                    {
                        exSprite s1 = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                        s1.SetSprite(s1.atlas, s1.atlas.GetIndexByName("lcf_btn_menu_up"));
                    }
                    exSprite s = (exSprite)hitt.transform.gameObject.GetComponent(typeof(exSprite));
                    s.SetSprite(s.atlas, s.atlas.GetIndexByName("lcf_btn_menu_down"));
                    // The menu button loads smalllevel directly, without the fade.
                    Application.LoadLevel("smalllevel");
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the first of maps 0 to 2 whose MapState is 1, or -1 if none is.
    /// </summary>
    private int GetUnlockMap()
    {
        for(int i = 0;i<3;i++)
        {
            if(gd.Map[i].MapState == 1)
            {
                return i;
            }
        }
        return -1;
    }
    
    private void DisplayPanel()
    {
        if(ld.Star == 0) //通过失败
        {
            GameObject g = GameObject.Find("LevPanel");
            exSprite s = (exSprite)g.GetComponent(typeof(exSprite));
            s.SetSprite(s.atlas, s.atlas.GetIndexByName("lcf_panel_failed"));
        }
    }
    
    private void DisplayLevel()
    {
        // Pads to two digits, so index 0 becomes "01" and sets LevNum1 and LevNum2 to nums1_0 and
        // nums1_1.
        string s = string.Format("{0:D2}", gd.CurrentLevel + 1);
        for(int i = 0;i<s.Length;i++)
        {
            GameObject g = GameObject.Find("LevNum" + (i + 1));
            exSprite es = (exSprite)g.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("nums1_" + s.Substring(i, 1)));
        }
        GameObject g1 = GameObject.Find("LevMNum");
        exSprite s1 = (exSprite)g1.GetComponent(typeof(exSprite));
        // The map number uses a single sprite and is shown one-based.
        s1.SetSprite(s1.atlas, s1.atlas.GetIndexByName("nums1_" + (gd.CurrentMap + 1)));
    }
    
    private void DisableStar()
    {
        // The stars are found by name and hidden here; each is shown later by Update or starover.
        gostararray[0] = GameObject.Find("LevStar1");
        gostararray[1] = GameObject.Find("LevStar2");
        gostararray[2] = GameObject.Find("LevStar3");
        gostararray[0].active = false;
        gostararray[1].active = false;
        gostararray[2].active = false;
    }
    
    private void DisplayBestScore()
    {
        // Digits fill LevBNum1 onward from the left. A best score of 350 shows 3, 5 and 0 and
        // hides LevBNum4; there are slots for only four digits.
        string s = string.Empty + ld.BestScore;
        for(int i = 0;i<4;i++)
        {
            GameObject g = GameObject.Find("LevBNum" + (i + 1));
            exSprite es = (exSprite)g.GetComponent(typeof(exSprite));
            if(s.Length > i)
            {
                es.SetSprite(es.atlas, es.atlas.GetIndexByName("nums2_" + s.Substring(i, 1)));
            }
            else
            {
                g.active = false;
            }
        }
    }
    
    private void DisplayCurrentScore()
    {
        // Uses the same layout as the best score, on the LevSNum objects.
        string s = string.Empty + ld.CurrentScore;
        for(int i = 0;i<4;i++)
        {
            GameObject g = GameObject.Find("LevSNum" + (i + 1));
            exSprite es = (exSprite)g.GetComponent(typeof(exSprite));
            if(s.Length > i)
            {
                es.SetSprite(es.atlas, es.atlas.GetIndexByName("nums2_" + s.Substring(i, 1)));
            }
            else
            {
                g.active = false;
            }
        }
    }
    
    private void DisplayButton()
    {
        // 0 means no unlocked next level: either the next level's State is 0, or this is the last
        // level of the last map.
        int nextlevel = 0;
        if(gd.CurrentLevel + 1 < 12)
        {
            if(gd.Map[gd.CurrentMap].LD[gd.CurrentLevel + 1].State == 0)
            {
                nextlevel = 0;
            }
            else
            {
                nextlevel = 1;
            }
        }
        else
        {
            // At level index 11 the first level of the next map decides; after map 2 there is
            // none, so nextlevel stays 0.
            if(gd.CurrentMap + 1 < 3)
            {
                if(gd.Map[gd.CurrentMap + 1].LD[0].State == 0)
                {
                    nextlevel = 0;
                }
                else
                {
                    nextlevel = 1;
                }
            }
        }
        if(nextlevel == 0)
        {
            // With Next hidden, Retry is moved to x 0 on its own, and the inactive Next can no
            // longer be hit by the raycast.
            GameObject ObjA = GameObject.Find("NextButton");
            ObjA.active = false;
            ObjA = GameObject.Find("RetryButton");
            ObjA.transform.position = new Vector3(0.0f, ObjA.transform.position.y, ObjA.transform.position.z);
        }
    }
}

/*
 * Shows a logo texture that fades in, holds and fades out, and loads a scene either before or
 * after the fade-out. StartFade moves the state from idle to fade-in. Update changes alpha at
 * fadeSpeed per second and ends the hold, while OnGUI draws the logo and makes the other
 * transitions when alpha leaves the 0 to 1 range. In LoadNextLevelThenFadeOut mode the scene loads
 * at full opacity, and this component and the old camera survive the load to finish the fade over
 * it. In FadeOutThenLoadNextLevel mode the scene loads once the logo has faded out.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    public enum SplashType
    {
        LoadNextLevelThenFadeOut,
        FadeOutThenLoadNextLevel
    }

    public enum LogoPositioning
    {
        Centered,
        Stretched
    }
    private enum FadeStatus
    {
        FadeIn,
        FadeWaiting,
        FadeOut,
        FadeIdle
    }

    //member variables
    public Texture2D splashLogo;
    public SplashType splashType;
    /// <summary>
    /// Private and never assigned in this class, so it keeps the enum default, Centered, and Start
    /// always takes the centered branch.
    /// </summary>
    private LogoPositioning logoPositioning;

    /// <summary>
    /// Also private and unassigned, so it stays 0; without waitForInput the hold ends on the first
    /// FadeWaiting frame.
    /// </summary>
    private float waitTime;
    public bool waitForInput;
    public string levelToLoad = string.Empty;
    private float timeFadingInFinished;
    private float alpha;
    private Camera oldCam;
    private GameObject oldCamGO;
    /// <summary>
    /// Alpha units per second, so each fade takes about 1 / 1.2 = 0.83 seconds.
    /// </summary>
    private float fadeSpeed = 1.2f;
    private FadeStatus status = FadeStatus.FadeIdle;
    //displaying 
    private Rect splashLogoPos = new Rect();
    private bool loadingNextLevel = false;

    void Start()
    {
        oldCam = Camera.main;
        oldCamGO = Camera.main.gameObject;
        //initialize the positions
        if (logoPositioning == LogoPositioning.Centered)
        {
            //initialize the splash screen position
            float scalefactor = 1;
            // Every branch picks the larger of the width ratio and the height ratio, so the scaled
            // logo covers the whole screen and centering crops the overflow. Example: a 400x400
            // logo on an 800x480 screen gives ratios 2 and 1.2, so the scale is 2, and the rect is
            // 800x800 at y = 240 - 400 = -160.
            if(splashLogo.width >= Screen.width && splashLogo.height >= Screen.height)
            {
                if((float)Screen.width /(float)splashLogo.width >= 
                   (float)Screen.height/(float)splashLogo.height)
                {
                    scalefactor = (float)Screen.width /(float)splashLogo.width;
                }
                else
                {
                    scalefactor = (float)Screen.height /(float)splashLogo.height;
                }
            }else if(splashLogo.width <= Screen.width && splashLogo.height <= Screen.height)
            {
                if((float)Screen.width /(float)splashLogo.width >= 
                   (float)Screen.height/(float)splashLogo.height)
                {
                    scalefactor = (float)Screen.width /(float)splashLogo.width;
                }
                else
                {
                    scalefactor = (float)Screen.height /(float)splashLogo.height;
                }
            }else if(splashLogo.width <= Screen.width && splashLogo.height >= Screen.height)
            {
                scalefactor = (float)Screen.width/(float)splashLogo.width;
            }else if(splashLogo.width >= Screen.width && splashLogo.height <= Screen.height)
            {
                scalefactor = (float)Screen.height/(float)splashLogo.height;
            }
            float sl_width = splashLogo.width * scalefactor;
            float sl_height= splashLogo.height * scalefactor;
            //logo's rect
            splashLogoPos.x = Screen.width * .5f - sl_width * 0.5f;
            splashLogoPos.y = Screen.height * .5f - sl_height * 0.5f;
            splashLogoPos.width = sl_width;
            splashLogoPos.height = sl_height;
        }
        else
        {
            splashLogoPos.x = 0;
            splashLogoPos.y = 0;
            splashLogoPos.width = Screen.width;
            splashLogoPos.height = Screen.height;
        }
        //check if the levels are present in the Build settings
        if (Application.levelCount <= 1 || levelToLoad == string.Empty)
        {
            Debug.Log("I need to have a level to load or the value of level To load is wrong!");
            return;
        }

    }


    void Update()
    {
        switch (status)
        {
            case FadeStatus.FadeIn:
                {
                    alpha += fadeSpeed * Time.deltaTime;
                    break;
                }
            case FadeStatus.FadeWaiting:
                {
                    // Without waitForInput the hold lasts waitTime seconds after the fade-in ends;
                    // with it, any held key or mouse button ends the hold at once.
                    if ((!waitForInput && (Time.time >= (timeFadingInFinished + waitTime))) || 
                        (waitForInput && Input.anyKey))
                    {
                        status = FadeStatus.FadeOut;
                    }
                    break;
                }
            case FadeStatus.FadeOut:
                {
                    alpha += -fadeSpeed * Time.deltaTime;
                    break;
                }
            case FadeStatus.FadeIdle:
                {
                    break;
                }
        }

    }

    /// <summary>
    /// Acts only while the state is idle, so a call during a fade is ignored. In
    /// LoadNextLevelThenFadeOut mode it also marks this component and the main camera to survive
    /// the coming load.
    /// </summary>
    public void StartFade()
    {
        if (this.status == FadeStatus.FadeIdle)
        {
            if (this.splashType == SplashType.LoadNextLevelThenFadeOut)
            {
                //don't destroy the game object when the level is loaded - we want to keep fading it out!
                DontDestroyOnLoad(this);
                //and don't destroy the old cam
                DontDestroyOnLoad(Camera.main);
            }
            //oh and let's get fading man!
            this.status = FadeStatus.FadeIn;
        }
    }

    void OnGUI()
    {
        /* display the splash logo!*/
        if (splashLogo != null && status != FadeStatus.FadeIdle)
        {
            // Alpha can step past 0 or 1 between frames. The drawn color is clamped, while the raw
            // value is kept so the checks below can detect the end of each fade.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
    
			GUI.DrawTexture (splashLogoPos, splashLogo);
            // The fade-in ends here, not in Update. Resetting alpha to exactly 1 makes the
            // fade-out start from full opacity and leaves the hold timer starting now.
            if (alpha > 1f)
            {
                status = FadeStatus.FadeWaiting;
                timeFadingInFinished = Time.time;
                alpha = 1f;
                if (splashType == SplashType.LoadNextLevelThenFadeOut)
                {
                    //hide the old cam to prevent rendering twice
                    oldCam.depth = -1000;
                    loadingNextLevel = true;
                    //load the new scene!
                    Application.LoadLevel(levelToLoad);
                }

            }
            // The fade-out has finished: either the pending scene loads now, or, after an earlier
            // load, the kept camera and this component are destroyed.
            if (alpha < 0f)
            {
                //if we're just fading out everything - just destroy self  and the old camera
                if (splashType == SplashType.FadeOutThenLoadNextLevel)
                {
                    Application.LoadLevel(levelToLoad);
                }
                else
                {
                    Destroy(oldCamGO);
                    Destroy(this);
                }
            }
        }
    }

    /// <summary>
    /// Runs only after a load started by OnGUI, and strips the AudioListener and GUILayer from the
    /// camera that was kept alive through it.
    /// </summary>
    void OnLevelWasLoaded(int lvlIdx)
    {
        if (this.loadingNextLevel == true)
        {
            Destroy(this.oldCam.GetComponent<AudioListener>());
            Destroy(this.oldCam.GetComponent<GUILayer>());
        }
    }
	/// <summary>
	/// Draws a red, half-transparent unit cube at the object's position, so the scene view shows
	/// where this object sits.
	/// </summary>
	void OnDrawGizmos() 
	{	
		Gizmos.color = new Color(1, 0, 0, .5f);
		Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
	}
}

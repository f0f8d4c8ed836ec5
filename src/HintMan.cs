/*
 * Runs a step-by-step hint overlay. A successful type-2 purchase sets a stored flag and reloads
 * the scene. Start then sees the flag, shows the overlay, hides HintBut and clears the flag.
 * StartDisplay parks the animated pointer AniObj on the first child and sets StepCur to -1. Each
 * HintOver call reveals the next child through ShakeOver and glides the pointer to the child after
 * it, and StopDisplay hides everything and puts StepCur back to -2.
 */
using UnityEngine;

public class HintMan : MonoBehaviour {
    public GameObject[] ChildrenObj;
    public GameObject BgObj;
    public GameObject HalfObj;
    public GameObject HintBut;
    public GameObject LevelDis;
    public GameObject LightObj;
    public GameObject AniObj;
    public GameObject TapObj;
    exSpriteAnimation HintAni;
	
	/// <summary>
	/// Holds -2 while the overlay is hidden, -1 just after StartDisplay, then the index of the
	/// child most recently revealed.
	/// </summary>
	public int StepCur = -2;
	
	public bool bShake = true;
	
	public bool bLargeAd = true;
	
	Dino DinoScript;
	
	// Use this for initialization
	void Start () {
        MMScript.On_BuyFinish += BuyHintFinish;
	    for(int i = 0;i<ChildrenObj.Length;i++)
	    {
	        ChildrenObj[i].active = false;
	    }
        BgObj.active = false;
		LightObj.active = false;
		HalfObj.active = false;
	    HintAni = (exSpriteAnimation)AniObj.GetComponent(typeof(exSpriteAnimation));
        AniObj.active = false;
        TapObj.transform.localPosition = new Vector3(0.0f, -53.02802f, 1.0f);
        TapObj.active = false;
        DinoScript = (Dino)GameObject.Find("Dino").GetComponent(typeof(Dino));
		if(MMScript.mmstatic.isDisplayHint() == 1)
		{
            StartDisplay();
			HintBut.active = false;
			MMScript.mmstatic.SetDisplayHint(0);
		}
	}
	
    public void BuyHintFinish(bool bSuccess, int type)
    {
        // Type 2 is the only purchase this class reacts to; the reload makes Start run again with
        // the flag set, which is what opens the overlay.
        if (type == 2 && bSuccess)
        {
            MMScript.mmstatic.SetDisplayHint(1);
            Application.LoadLevel(Application.loadedLevel);
        }
    }
	
	
	public void HintOver()
	{
		ShakeOver();
		// Trace with three children: the first call reveals child 0 and moves the pointer to child
		// 1, the second reveals child 1 and moves it to child 2, and the third reveals child 2 and
		// hides the pointer's renderer.
		if(StepCur + 1 < ChildrenObj.Length)
		{
			iTween.MoveTo(AniObj, iTween.Hash("position", ChildrenObj[StepCur + 1].transform.localPosition + new Vector3(93.0f, -77.0f, 0.0f), "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "MoveOver"));
		}
		else
		{
			AniObj.renderer.enabled = false;
		}
	}
	
	public void MoveOver()
	{
		HintAni.PlayDefault();
	}
	
	public void StartDisplay () {
        // An active BgObj means the overlay is already up, so a second call cannot reset StepCur
        // in the middle of a sequence.
        if (BgObj.active)
        {
            return;
        }
		LightObj.active = true;
        BgObj.active = true;
		HalfObj.active = true;
        AniObj.active = true;
        TapObj.active = true;
        GameObject g = GameObject.Find("Main Camera");
        Camera c = (Camera)g.GetComponent(typeof(Camera));
        // The width comes from a fixed height of 854 units times the camera aspect; both
        // backgrounds are widened to cover it, never narrowed.
        float screenHeight = 854.0f;
        float screenWidth = screenHeight * c.aspect;
        exSprite s1 = (exSprite)BgObj.GetComponent(typeof(exSprite));
        if(s1.width < screenWidth)
        {
            s1.customSize = true;
            s1.width = screenWidth;
        }
		s1 = (exSprite)HalfObj.GetComponent(typeof(exSprite));
		if(s1.width < screenWidth)
		{
			s1.customSize = true;
			s1.width = screenWidth;
		}
        // Fetched again so the method still works if it runs before Start has cached these
        // references.
        HintAni = (exSpriteAnimation)AniObj.GetComponent(typeof(exSpriteAnimation));
        DinoScript = (Dino)GameObject.Find("Dino").GetComponent(typeof(Dino));
		AniObj.transform.localPosition = ChildrenObj[0].transform.localPosition + new Vector3(93.0f, -77.0f, 0.0f);
        StepCur = -1;
		HintAni.PlayDefault();
        if(bLargeAd)
        {
            DinoScript.CallAdDisplay(3);
        }
	}
	
	public void StopDisplay()
	{
        // Acts only while HintBut is hidden, which is how this class tells that the overlay is
        // showing.
        if (!HintBut.active)
        {
		    for(int i = 0;i<ChildrenObj.Length;i++)
		    {
		        ChildrenObj[i].active = false;
		    }
            BgObj.active = false;
			HalfObj.active = false;
            HintBut.active = true;
			LightObj.active = false;
	        HintAni.Stop();
	        AniObj.active = false;
	        TapObj.active = false;
	        StepCur = -2;
            if(bLargeAd)
            {
                DinoScript.CallAdDisplay(1);
            }
        }
	}
	
	public void ShakeStep(int i)
	{
		GameObject g = ChildrenObj[i];
		g.active = true;
		// Runs a one-second iTween fade on the newly activated child, then, if bShake is set,
		// shakes it 4 units along local x for two seconds.
		iTween.FadeFrom(g, iTween.Hash("amount", 0.0f, "alpha", 1.0f, "time", 1.0f, "easetype", iTween.EaseType.linear, "delay", 0.0f));
		if(bShake)
		{
			iTween.ShakePosition(g, iTween.Hash("x", 4.0f, "time", 2.0f, "islocal", true, "looptype", iTween.LoopType.none));
		}
	}
	
	public void ShakeOver()
	{
		if(StepCur >= 0 && StepCur < ChildrenObj.Length)
		{
			GameObject g = ChildrenObj[StepCur];
			iTween.Stop(g);
		}
		StepCur++;
		if(StepCur < ChildrenObj.Length)
		{
			ShakeStep(StepCur);
		}
	}
	
	void Update () {
	
	}
    
    void OnDestroy()
    {
        MMScript.On_BuyFinish -= BuyHintFinish;
    }
}

/*
 * Shakes this object once it has been enabled for 7 seconds, then bursts 10 particles and restarts
 * the timer. While enabled, the cycle therefore repeats about every 9 seconds: 7 waiting plus the
 * 2-second shake.
 */
using UnityEngine;

public class HintbutShake : MonoBehaviour {
    float StartTime;
    bool bShake;
    public ParticleSystem ps;
	// Use this for initialization
	void Start () {
        StartTime = Time.fixedTime;
        ps.gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
        // bShake stays true during the shake so it is not restarted every frame; ShakeOver clears
        // it when the shake ends.
        if(!bShake && Time.fixedTime - StartTime > 7.0f)
        {
            StartShake();
            bShake = true;
        }
	}
    
    void OnEnable()
    {
        StartTime = Time.fixedTime;
        bShake = false;
    }
    
    void OnDisable()
    {
        ps.gameObject.active = false;
        iTween.Stop(this.gameObject);
    }
    
    void StartShake()
    {
        iTween.ShakePosition(this.gameObject, iTween.Hash("x", 4.0f, "time", 2.0f, "islocal", true, "looptype", iTween.LoopType.none, "oncompletetarget", this.gameObject, "oncomplete", "ShakeOver"));    
    }
    
    void ShakeOver()
    {
        ps.gameObject.active = true;
        ps.enableEmission = true;
        ps.Emit(10);
        StartTime = Time.fixedTime;
        bShake = false;
    }
}

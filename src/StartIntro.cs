/*
 * Plays three intro animations in sequence and then hides them, driven by a step counter in
 * Update. Nothing starts until exactly one object is tagged MainCamera. After that, the food,
 * grass and hand animations play in turn, each starting once the previous one has stopped and at
 * least 1.3 seconds have passed since it began. The hand gets at least 5 seconds before all three
 * are hidden.
 */
using UnityEngine;

public class StartIntro : MonoBehaviour
{
    GameObject FoodObj;
    GameObject GrassObj;
    GameObject HandObj;
    int Step;
    float StartTime;
    // Use this for initialization
    void Start()
    {
        // Each child is fetched and hidden here, so that only Update makes the three visible, one
        // per step.
        FoodObj = transform.FindChild("FoodIntro").gameObject;
        FoodObj.active = false;
        GrassObj = transform.FindChild("GrassIntro").gameObject;
        GrassObj.active = false;
        HandObj = transform.FindChild("HandIntro").gameObject;
        HandObj.active = false;
        StartTime = Time.fixedTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (Step == 0)
        {
            // While a second object tagged MainCamera exists, the intro waits.
            if (GameObject.FindGameObjectsWithTag("MainCamera").Length == 1)
            {
                FoodObj.active = true;
                exSpriteAnimation anim = (exSpriteAnimation)FoodObj.GetComponent(typeof(exSpriteAnimation));
                anim.PlayDefault();
                Step = 1;
                // Each step resets StartTime, so the 1.3-second and 5-second minimums count from
                // when the current animation started, not from scene start.
                StartTime = Time.fixedTime;
            }
        }
        else if (Step == 1)
        {
            exSpriteAnimation anim = (exSpriteAnimation)FoodObj.GetComponent(typeof(exSpriteAnimation));
            if (anim.IsPlaying("") == false && Time.fixedTime - StartTime > 1.3f)
            {
                GrassObj.active = true;
                anim = (exSpriteAnimation)GrassObj.GetComponent(typeof(exSpriteAnimation));
                anim.PlayDefault();
                Step = 2;
                StartTime = Time.fixedTime;
            }
        }
        else if (Step == 2)
        {
            exSpriteAnimation anim = (exSpriteAnimation)GrassObj.GetComponent(typeof(exSpriteAnimation));
            if (anim.IsPlaying("") == false && Time.fixedTime - StartTime > 1.3f)
            {
                HandObj.active = true;
                anim = (exSpriteAnimation)HandObj.GetComponent(typeof(exSpriteAnimation));
                anim.PlayDefault();
                Step = 3;
                StartTime = Time.fixedTime;
            }
        }
        else if (Step == 3)
        {
            exSpriteAnimation anim = (exSpriteAnimation)HandObj.GetComponent(typeof(exSpriteAnimation));
            // Step stays at 3 after this, so the three objects are set inactive again on every
            // later frame.
            if (anim.IsPlaying("") == false && Time.fixedTime - StartTime > 5f)
            {
                HandObj.active = false;
                FoodObj.active = false;
                GrassObj.active = false;
            }
        }

    }
}

/*
 * Asks the app's Android activity for an ad through JNI. Awake attaches the thread and keeps
 * global references to the current activity and to its class. CallAdDisplay looks up StartAd(int)
 * and calls it with pos only when the activity is an instance of that class.
 */
using System;
using UnityEngine;

/// <summary>
/// Component of the level's "Dino" object; HintMan asks it for the ad shown beside the hint overlay.
/// </summary>
public class Dino : MonoBehaviour
{
    IntPtr obj_Activity;
    IntPtr cls_OurAppNameActivityClass;

    void Awake()
    {
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
    }

    void InitAndroidCall()
    {
        IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        // These references are made global because JNI local references end when the native call
        // returns.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, fid_Activity));
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/phisics/dinocn/Action_DinoActivity"));
    }

    public void CallAdDisplay(int pos)
    {
        IntPtr methodID = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
        if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] param = new jvalue[1];
            param[0].i = pos;
            AndroidJNI.CallVoidMethod(obj_Activity, methodID, param);
        }
    }
}

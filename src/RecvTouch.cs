/*
 * Turns left-mouse input into JointMes events, shows the current map's star counts, and starts and
 * stops an Android ad through JNI. Update raycasts against layer 8 and sends message 1 every frame
 * the button is held, then message 100 to the object under the pointer on release; subscribers
 * filter by source and ID. Start reads star counts from ManageData and subscribes to
 * MMScript.On_BuyFinish. OnDestroy removes that subscription and ends the ad that Awake started.
 */
using System;
using UnityEngine;


public class RecvTouch : MonoBehaviour
{
    public delegate void JointMessageObj(GameObject Src, int MessageID, Vector3 pos);



    public event JointMessageObj JointMes;

    private GameObject camgo;
    private ManageData gd;
    private RaycastHit hitt = new RaycastHit();

    public GameObject ZhenObj;

    #region Android function

    IntPtr obj_Activity;
    private IntPtr cls_OurAppNameActivityClass;

    #endregion

    /// <summary>
    /// Raises JointMes only when at least one handler is attached, so a message with no listeners
    /// is dropped.
    /// </summary>
    public void OnJointMes(GameObject Src, int MessageID, Vector3 pos)
    {
        if (JointMes != null)
        {
            JointMes(Src, MessageID, pos);
        }
    }


    private void Awake()
    {
        // JNI calls need the current thread attached. The StartAd call depends on the activity and
        // class references that InitAndroidCall stores.
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
        CallAdDisplay(1);
    }

    // Use this for initialization
    private void Start()
    {
        camgo = GameObject.Find("Main Camera");
        GameObject gmapdata = GameObject.Find("MapData");
        gd = (ManageData)gmapdata.GetComponent(typeof(ManageData));
        DispMapData();

        MMScript.On_BuyFinish += new MMScript.OnBuyFinish(BuyFruitFinish);
    }


    private void InvokeZhen()
    {
        MMScript.mmstatic.SetButLayer(1);
        MMScript.mmstatic.ActiveObjectWithParent(ZhenObj, false);
    }

    public void BuyFruitFinish(bool bSuccess, int type)
    {
        // Only purchase type 1 is handled. Success hides ZhenObj after 0.3 s. Failure sets button
        // layer 2, which matches MoMenuBut's default ButtonLay.
        if (type == 1)
        {
            if (bSuccess)
            {
                Invoke("InvokeZhen", 0.3f);
            }
            else
            {
                MMScript.mmstatic.SetButLayer(2);
            }
        }
    }

    #region Android interface

    private void InitAndroidCall()
    {

        IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        // Global references keep both handles valid after this call returns, since the later ad
        // calls reuse them.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, fid_Activity));
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/phisics/dinocn/Action_DinoActivity"));
    }

    private void CallAdDisplay(int pos)
    {

        IntPtr ptr = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
        // The method is called only when the current activity is an instance of that class;
        // otherwise nothing happens.
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            jParams[0].i = pos;
            AndroidJNI.CallVoidMethod(obj_Activity, ptr, jParams);
        }
    }

    private void CallAdClose()
    {
        IntPtr ptr = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "EndAd", "()V");
        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, ptr, jParams);
        }
    }
    #endregion

    private void DispMapData()
    {
        

        string strUpdate = string.Empty;
        string strTotal = string.Empty;
        // D2 pads to at least two digits. For example, 7 becomes "07", which sets GNum1 to nums3_0
        // and GNum2 to nums3_7. A three-digit value would also look up a GNum3 object.
        strUpdate = string.Format("{0:D2}", gd.Map[gd.CurrentMap].StarGet);
        strTotal = string.Format("{0:D2}", gd.Map[gd.CurrentMap].StarTotal);

        for (int i = 0; i < strUpdate.Length; ++i)
        {
            GameObject gObject = GameObject.Find("GNum" + (i + 1));
            exSprite exMy = (exSprite)gObject.GetComponent(typeof(exSprite));
            exMy.SetSprite(exMy.atlas, exMy.atlas.GetIndexByName("nums3_" + strUpdate.Substring(i, 1)));
        }

        for (int i = 0; i < strTotal.Length; ++i)
        {
            GameObject gObject = GameObject.Find("TNum" + (i + 1));
            exSprite exMy = (exSprite)gObject.GetComponent(typeof(exSprite));
            exMy.SetSprite(exMy.atlas, exMy.atlas.GetIndexByName("nums3_" + strTotal.Substring(i, 1)));
        }
        GameObject gMap = GameObject.Find("map");
        exSprite exSnum = (exSprite)gMap.GetComponent(typeof(exSprite));
        // The picture name uses the 1-based map number, so CurrentMap 0 shows ms_level_map1.
        exSnum.SetSprite(exSnum.atlas, exSnum.atlas.GetIndexByName("ms_level_map" + (gd.CurrentMap + 1)));

    }

    // Update is called once per frame
    private void Update()
    {
        // Message 1 goes out every frame while the button is held. When nothing on layer 8 is
        // under the pointer the source is null, so receivers see a source that is not themselves.
        if (Input.GetMouseButton(0))
        {           
            Ray ray = camgo.camera.ScreenPointToRay(Input.mousePosition);

            Physics.Raycast(ray, out hitt, Mathf.Infinity, 1 << 8);
            if (null != hitt.transform)
            {
                OnJointMes(hitt.transform.gameObject, 1, hitt.point);
            }
            else
            {
                OnJointMes(null, 1, hitt.point);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Ray ray = camgo.camera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitt, Mathf.Infinity, 1 << 8);
            // Message 100 goes out only when the release happens over an object on layer 8.
            if (null != hitt.transform)
            {
                OnJointMes(hitt.transform.gameObject, 100, hitt.point);
            }
        }
    }

    private void OnDestroy()
    {
        // A newly built delegate for the same method and target still removes the earlier
        // subscription, because delegates compare equal by target and method.
        MMScript.On_BuyFinish -= new MMScript.OnBuyFinish(BuyFruitFinish);
        CallAdClose();
    }
}

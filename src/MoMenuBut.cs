/*
 * Drives a sprite button that switches between pressed and released pictures and, when the left
 * mouse button is released over it, runs an action chosen by its GameObject name. Update raycasts
 * from the main camera against layer 8 on press and on release, and the hit result picks among
 * SetDownPic, SetUpPic and DealButtonUp. The button reacts only while
 * MMScript.mmstatic.GetButLayer() equals its ButtonLay, so any code that changes that shared layer
 * turns whole groups of buttons on or off, including the actions in DealButtonUp. Releasing away
 * from the button restores the up picture and runs no action.
 */
using UnityEngine;

public class MoMenuBut : MonoBehaviour
{
    private exSprite exSNum;
    private Camera cm;
    public string downName = string.Empty;
    public string upName = string.Empty;
    /// <summary>
    /// The shared button-layer value this button answers to. With the default of 2, it reacts only
    /// while MMScript's current button layer is 2.
    /// </summary>
    public int ButtonLay = 2;
    /// <summary>
    /// Both raycasts reuse this field. Its transform is null when the ray hits nothing on layer 8.
    /// </summary>
    private RaycastHit hitt = new RaycastHit();
    private Sound sd;

    private void Start()
    {
        exSNum = (exSprite) this.GetComponent(typeof(exSprite));
        GameObject gSound = GameObject.Find("ManSound");
        sd = (Sound) gSound.GetComponent(typeof(Sound));
    }
	
	private void Update()
	{
        // The camera is looked up every frame until an object named "Main Camera" exists, so
        // clicks are ignored before then.
        if (cm == null)
        {
            GameObject camob = GameObject.Find("Main Camera");
            if (camob != null)
            {
                cm = (Camera) camob.GetComponent(typeof(Camera));
            }
        }

        if (Input.GetMouseButtonDown(0))
		{
            if (cm != null)
            {
                Ray ray = cm.ScreenPointToRay(Input.mousePosition);
                Physics.Raycast(ray,out hitt, Mathf.Infinity,1 << 8);
                if (null != hitt.transform
                    && hitt.transform.gameObject == gameObject)
                {
                    // The layer check comes after the hit test, so while another layer is active
                    // neither picture changes.
                    if (MMScript.mmstatic.GetButLayer() != ButtonLay)
                    {
                        return;
                    }



                    SetDownPic();
                }
                else
                {
                    if (MMScript.mmstatic.GetButLayer() != ButtonLay)
                    {
                        return;
                    }

                    // A press elsewhere on screen resets this button to its up picture, which
                    // clears any leftover pressed state.
                    SetUpPic();
                }
            }
		}
        else if (Input.GetMouseButtonUp(0))
		{
			if(cm != null)
            {
                Ray ray = cm.ScreenPointToRay(Input.mousePosition);
                Physics.Raycast(ray, out hitt, Mathf.Infinity, 1 << 8);
                if (null != hitt.transform
                    && hitt.transform.gameObject == gameObject)
                {
                    if (MMScript.mmstatic.GetButLayer() != ButtonLay)
                    {
                        return;
                    }

                    // A release over the button runs its action whether or not the press started
                    // on it.
                    SetUpPic();
                    DealButtonUp();
                }
                else
                {
                    if (MMScript.mmstatic.GetButLayer() != ButtonLay)
                    {
                        return;
                    }

                    SetUpPic();
                }
            }
		}
	}

    public void SetDownPic()
    {
        // An empty name leaves the sprite unchanged. The index comparison avoids resetting a
        // sprite that is already showing.
        if (downName.Length > 0)
        {
            int index = exSNum.atlas.GetIndexByName(downName);
            if (index != exSNum.index)
            {
                exSNum.SetSprite(exSNum.atlas, index);
            }
        }
    }

    public void SetUpPic()
    {
        if (upName.Length > 0)
        {
            int index = exSNum.atlas.GetIndexByName(upName);
            if (index != exSNum.index)
            {
                exSNum.SetSprite(exSNum.atlas, index);
            }
        }
    }

	/// <summary>
	/// Runs by name through Invoke, 0.3 s after ZhenCancel is released. It sets button layer 1 and
	/// deactivates the BuyZhen object through MMScript.
	/// </summary>
	private void InvokeZhen()
	{
        MMScript.mmstatic.SetButLayer(1);

        GameObject gplane = GameObject.Find("BuyZhen");
        MMScript.mmstatic.ActiveObjectWithParent(gplane, false);
	}

    /// <summary>
    /// Dispatches on the exact GameObject name. A name that matches none of these cases gets only
    /// the picture swap.
    /// </summary>
    private void DealButtonUp()
    {
        if (gameObject.name == "GiftCancel")
        {
            sd.PlaySource("button", false, 1);
            // cm cannot be null here, because DealButtonUp is reached only inside the cm != null
            // branch of Update.
            StartMenu mp = (StartMenu)cm.gameObject.GetComponent(typeof(StartMenu));
            mp.BuyHintGiftFinish(false, 5);
        }
        else if (gameObject.name == "GiftOk")
        {
            sd.PlaySource("button", false, 1);
            // Layer -1 matches no button that uses the default ButtonLay, so those buttons stop
            // responding while the purchase runs.
            MMScript.mmstatic.SetButLayer(-1);
            MMScript.mmstatic.BuyHintGift();
        }
        else if (gameObject.name == "ZhenCancel")
        {
            sd.PlaySource("button", false, 1);
            Invoke("InvokeZhen", 0.3f);
        }
        else if (gameObject.name == "ZhenOk")
        {
            sd.PlaySource("button", false, 1);
            MMScript.mmstatic.SetButLayer(-1);
            MMScript.mmstatic.BuyBuyFruit();
        }
        else if (gameObject.name == "ZhenCancelLevel")
        {
            sd.PlaySource("button", false, 1);
            MMScript.mmstatic.SetButLayer(1);
            GameObject gplane = GameObject.Find("BuyZhen");
            MMScript.mmstatic.ActiveObjectWithParent(gplane, false);
            // Unlike ZhenCancel, the layer reset and hide happen at once rather than after a
            // delay, because the "start" scene is loaded right after.
            Application.LoadLevel("start");
        }
        else if (gameObject.name == "ZhenOkLevel")
        {
            sd.PlaySource("button", false, 1);
            MMScript.mmstatic.SetButLayer(-1);
            MMScript.mmstatic.BuyBuyFruit();
        }
        else if (gameObject.name == "PreUnLock2")
        {
            sd.PlaySource("button", false, 1);
            // When isBuyFruit() returns 1, the unlock is bought directly. Any other value shows
            // the matching hint from ManageMap instead.
            if (MMScript.mmstatic.isBuyFruit() == 1)
            {
                Debug.Log("UnlockBig2");
                MMScript.mmstatic.BuyUnlockBig2();
            }
            else
            {
                GameObject ob = GameObject.Find("ManageMap");
                ManageMap gm = (ManageMap)ob.GetComponent(typeof(ManageMap));
                gm.DisplayPreHint2();
            }
        }
        else if (gameObject.name == "PreUnLock3")
        {
            sd.PlaySource("button", false, 1);
            if (MMScript.mmstatic.isBuyFruit() == 1)
            {
                MMScript.mmstatic.BuyUnlockBig3();
            }
            else
            {
                GameObject ob = GameObject.Find("ManageMap");
                ManageMap gm = (ManageMap)ob.GetComponent(typeof(ManageMap));
                gm.DisplayPreHint3();
            }
        }
    }
}

/*
 * Once at startup, widens the attached exSprite to 854 times the main camera's aspect ratio if it
 * is narrower than that. For example, at 16/9 the target is about 1518 units. A wider sprite is
 * left as it is.
 */
using UnityEngine;
/// <summary>
/// 适配480*320 --> 854*480 的适配问题
/// </summary>

public class ShiPei : MonoBehaviour
{

    void Start()
    {
        GameObject ob = GameObject.Find("Main Camera");
        Camera ca = (Camera)ob.GetComponent(typeof(Camera));
        float fOriginHeight = 854.0f;
        float fWid = fOriginHeight * ca.aspect;
        exSprite ex = (exSprite)this.GetComponent(typeof(exSprite));
        if (ex.width < fWid)
        {
            ex.customSize = true;
            ex.width = fWid;
        }
    }


    void Update()
    {

    }
}

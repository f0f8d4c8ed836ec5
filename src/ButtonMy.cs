using UnityEngine;

/// <summary>
/// Press feedback of a menu sprite: StartMenu's MouseMes (Level's where the camera has no StartMenu) with id 1
/// puts it down, with the click sound, while the press is on it, and back up once the press is elsewhere. An
/// empty sprite name leaves the sprite unchanged.
/// </summary>
public class ButtonMy : MonoBehaviour
{
    public string downName = string.Empty;
    public string upName = string.Empty;
    /// <summary>
    /// 1 pressed, 0 up.
    /// </summary>
    public int state = 0;
    private Sound sd;

    void Start()
    {
        GameObject soundobj = GameObject.Find("ManSound");
        sd = (Sound)soundobj.GetComponent(typeof(Sound));
        StartMenu sm = (StartMenu)GameObject.Find("Main Camera").GetComponent(typeof(StartMenu));
        if (sm != null)
        {
            sm.MouseMes += new StartMenu.MouseDownObj(MouseMessage);
        }
        else
        {
            Level lv = (Level)GameObject.Find("Level").GetComponent(typeof(Level));
            lv.MouseMes += new Level.MouseDownObj(MouseMessage);
        }
    }

    public void MouseMessage(GameObject src, int Mesid, Vector3 pos)
    {
        if (Mesid != 1)
        {
            return;
        }
        if (src == gameObject && state == 0)
        {
            state = 1;
            SetPic(downName);
            sd.PlaySource("button", false, 1);
        }
        else if (src != gameObject && state == 1)
        {
            state = 0;
            SetPic(upName);
        }
    }

    void SetPic(string spriteName)
    {
        if (spriteName.Length > 0)
        {
            exSprite sp = (exSprite)GetComponent(typeof(exSprite));
            sp.SetSprite(sp.atlas, sp.atlas.GetIndexByName(spriteName), false);
        }
    }
}

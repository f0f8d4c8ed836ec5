using UnityEngine;

/// <summary>
/// Forwards a "starover" message, such as from SendMessage or an animation event, to the Level
/// object.
/// </summary>
public class StarOVer : MonoBehaviour
{
    Level lvsc;
    // Use this for initialization
    void Start()
    {
        GameObject levelob = GameObject.Find("Level");
        // Needs a GameObject named "Level" with a Level component when this starts.
        lvsc = (Level)levelob.GetComponent(typeof(Level));
    }

    // Update is called once per frame
    void Update()
    {

    }

    void starover()
    {
        lvsc.starover();
    }
}

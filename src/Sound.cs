/*
 * Plays named audio prefabs as child objects of one object that survives scene loads, and removes
 * each child after it stops. PlaySource finds the prefab in AudioList by name and checks the sound
 * or music flag on the ManageData component of the "MapData" object. It then clones the prefab,
 * starts the clone's AudioSource and parents the clone here. Update, isPlaying and StopPlay all
 * work on those children, matching them by clip name.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    ManageData gd;
    /// <summary>
    /// Pairs the name callers pass to PlaySource with the prefab it clones; the prefab needs an
    /// AudioSource, because PlaySource and Update read one from every clone.
    /// </summary>
    [System.Serializable]
    public class AudioData
    {
        [SerializeField]
        public string AudioName;
        [SerializeField]
        public GameObject go;
    }
    public System.Collections.Generic.List<AudioData> AudioList = new System.Collections.Generic.List<AudioData>();
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }
    // Update is called once per frame
    void Update()
    {
        // ManageData is looked up lazily, here and in PlaySource; until "MapData" exists nothing plays.
        if (gd == null)
        {
            GameObject mapobj = GameObject.Find("MapData");
            if (mapobj != null)   gd = (ManageData)mapobj.GetComponent(typeof(ManageData));
        }
        int soundnum = this.transform.GetChildCount();
        // The loop runs from the last child to the first, and the break stops it at the first
        // source that is not playing, so at most one finished clone is destroyed per frame; three
        // finished sounds take three frames to clear.
        for (int i = soundnum - 1; i >= 0; i--)
        {
            GameObject soundnode = this.transform.GetChild(i).gameObject;
            AudioSource source = (AudioSource)soundnode.GetComponent(typeof(AudioSource));
            if (source.isPlaying == false) { Object.DestroyObject(soundnode); break; }
        }
    }

    /// <summary>
    /// Linear search; with duplicate names the first entry wins, and an unknown name gives null.
    /// </summary>
    public GameObject FindObByName(string name)
    {
        foreach (AudioData aud in this.AudioList)
        {
            if (aud.AudioName == name) { return aud.go; }
        }
        return null;
    }

    /// <summary>
    /// A type of 1 is gated by EnableSound, and any other value by EnableMusic; a flag must equal
    /// exactly 1. Nothing plays while no ManageData has been found.
    /// </summary>
    public void PlaySource(string audioname, bool loop = false, int type = 1)//1 sound 2 music
    {
        bool bEnabled = false;
        GameObject mapobj = GameObject.Find("MapData");
        if (gd == null && mapobj != null) gd = (ManageData)mapobj.GetComponent(typeof(ManageData));
            if (gd != null)
            {
                if (type == 1)
                {
                    if (gd.EnableSound == 1) bEnabled = true;
                }
                else
                {
                    if (gd.EnableMusic == 1) bEnabled = true;
                }

                if (bEnabled == true)
                {
                    GameObject source = this.FindObByName(audioname);
                    GameObject current = Instantiate(source) as GameObject;
                    AudioSource audioSource = (AudioSource)current.GetComponent(typeof(AudioSource));
                    audioSource.loop = loop;
                    audioSource.Play();
                    // Parenting the clone here is what lets Update, isPlaying and StopPlay find it
                    // later, and it keeps the clone alive across scene loads with this object.
                    current.transform.parent = gameObject.transform;
                }
            }

    }

    public bool isPlaying(string audioname)
    {
        int soundnum = this.transform.GetChildCount();
        for (int i = soundnum - 1; i >= 0; i--)
        {
            GameObject soundnode = this.transform.GetChild(i).gameObject;
            AudioSource source = (AudioSource)soundnode.GetComponent(typeof(AudioSource));
            // Matches on the clip's name, not on AudioData.AudioName. The last matching child
            // decides the result, and the method returns false when no child matches.
            if (source.clip.name == audioname)
            {
                return source.isPlaying;
            }
        }
        return false;

    }

    public void StopPlay(string audioname)
    {
        int soundnum = this.transform.GetChildCount();
        for (int i = soundnum - 1; i >= 0; i--)
        {
            GameObject soundnode = this.transform.GetChild(i).gameObject;
            AudioSource source = (AudioSource)soundnode.GetComponent(typeof(AudioSource));
            // Stops every playing child with this clip; Update then removes the stopped children,
            // one per frame.
            if (source.isPlaying == true && source.clip.name == audioname)
            {
                source.Stop();
            }
        }
    }
}

// Stand-in for the ex2D sprite plug-in: exAtlas, exSprite, exSpriteAnimClip and exSpriteAnimation. A sprite is an
// atlas and the index of a name in it; nothing is drawn. An animation steps its sprite through the clip's frames
// over their time.
using System.Collections.Generic;
using UnityEngine;

public class exAtlas : Object
{
    public List<string> names;

    public exAtlas(params string[] names)
    {
        this.names = new List<string>(names);
    }

    public int GetIndexByName(string name)
    {
        return names.IndexOf(name);
    }
}

public class exSprite : MonoBehaviour
{
    public exAtlas atlas;
    public int index = -1;
    public float width;
    public bool customSize;

    public void SetSprite(exAtlas atlas, int index, bool useTextureOffset = false)
    {
        this.atlas = atlas;
        this.index = index;
    }
}

public class exSpriteAnimClip : Object
{
    public class FrameInfo
    {
        public exAtlas atlas;
        public int index;
        public float length;

        public FrameInfo(exAtlas atlas, int index, float length)
        {
            this.atlas = atlas;
            this.index = index;
            this.length = length;
        }
    }

    public List<FrameInfo> frameInfos = new List<FrameInfo>();
}

public class exSpriteAnimation : MonoBehaviour
{
    public exSpriteAnimClip defaultAnimation;
    public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
    private exSpriteAnimClip playing;
    private float time;

    public void PlayDefault()
    {
        playing = defaultAnimation;
        time = 0;
        Show();
    }

    public void Stop()
    {
        playing = null;
    }

    public bool IsPlaying(string name)
    {
        return playing != null && (name == string.Empty || playing.name == name);
    }

    private void Update()
    {
        if (playing != null)
        {
            time += Time.deltaTime;
            Show();
        }
    }

    // Shows the frame due at this time; past the last frame the clip ends on it.
    private void Show()
    {
        exSprite sprite = GetComponent<exSprite>();
        float end = 0;
        foreach (exSpriteAnimClip.FrameInfo info in playing == null ? new List<exSpriteAnimClip.FrameInfo>() : playing.frameInfos)
        {
            end += info.length;
            if (sprite != null)
            {
                sprite.SetSprite(info.atlas, info.index);
            }
            if (time < end)
            {
                return;
            }
        }
        playing = null;
    }
}

/*
 * Builds the menu scene for the engine's Player loop and drives it from the command line. Start
 * resets Player, gives it the level list and Build as its scene builder, loads "start" and runs
 * one second of frames. Build makes the keeper objects once, then a camera carrying StartMenu and
 * SplashScreen, layer-8 tap boxes paired with ButtonMy sprites, star digits, the food animation
 * and a hidden hint-gift panel. Main then taps each argument in turn, runs another second and
 * prints Report, whose Android-call line shows only calls logged since the previous report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: the host's part for the first scene, "start", as the engine would load it (scenes are not written).
/// Makes the objects the menu's scripts look up, runs a second of frames, then taps each object named on the
/// command line and prints what the menu shows.
/// </summary>
public static class StartScene
{
    /// <summary>
    /// One atlas for the whole run; every sprite and clip frame below is looked up in it by name,
    /// and Sprite reads names back from it by index.
    /// </summary>
    public static readonly exAtlas Atlas = new exAtlas(SpriteNames());

    /// <summary>
    /// Nine buttons with an up and a down name give 18 entries, then nums4_0 to nums4_9 add 10,
    /// food1_1 to food3_3 add 9 and m_tips_food adds 1, so there are 38 names in this order.
    /// </summary>
    static string[] SpriteNames()
    {
        List<string> names = new List<string>();
        foreach (string button in new string[] { "playgame", "moregame", "exit", "share", "BGM", "soundeffect", "help", "gift_ok", "gift_cancel" })
        {
            names.Add("m_btn_" + button + "_up");
            names.Add("m_btn_" + button + "_down");
        }
        for (int i = 0; i < 10; i++)
        {
            names.Add("nums4_" + i);
        }
        for (int food = 1; food <= 3; food++)
        {
            for (int frame = 1; frame <= 3; frame++)
            {
                names.Add("food" + food + "_" + frame);
            }
        }
        names.Add("m_tips_food");
        return names.ToArray();
    }

    /// <summary>The build's levels, by index.</summary>
    public static List<string> Levels()
    {
        // Indexes 0 to 3 are the four named scenes, and sce1 to sce36 follow at indexes 4 to 39,
        // so there are 40 levels in all.
        List<string> levels = new List<string> { "start", "biglevel", "smalllevel", "intro" };
        for (int i = 1; i <= 36; i++)
        {
            levels.Add("sce" + i);
        }
        return levels;
    }

    /// <summary>
    /// The parent is set after the position, and Transform.parent keeps the world position, so x
    /// and y stay world coordinates even under a parent. A sprite name adds an exSprite showing
    /// that atlas entry.
    /// </summary>
    public static GameObject Make(string name, float x, float y, string sprite = null, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        if (sprite != null)
        {
            exSprite sp = go.AddComponent<exSprite>();
            sp.SetSprite(Atlas, Atlas.GetIndexByName(sprite));
        }
        return go;
    }

    /// <summary>A tap target: a layer-8 box, which the scripts' rays look for.</summary>
    public static GameObject Box(GameObject go, float width, float height)
    {
        go.layer = 8;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        return go;
    }

    public static exSpriteAnimClip Clip(string name, float frameTime, params string[] frames)
    {
        exSpriteAnimClip clip = new exSpriteAnimClip();
        clip.name = name;
        foreach (string frame in frames)
        {
            clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo(Atlas, Atlas.GetIndexByName(frame), frameTime));
        }
        return clip;
    }

    /// <summary>"MapData", "ManSound" and "MMObj", which the first scene holds and every later scene finds.</summary>
    public static void MakeKeepers()
    {
        new GameObject("MapData").AddComponent<ManageData>();
        Sound sound = new GameObject("ManSound").AddComponent<Sound>();
        foreach (string clip in new string[] { "start", "button", "star", "ShotPs", "LevelCompelte", "unlocklevel", "scebg" })
        {
            // Each of the seven sounds gets a template from Player.Prefab with an AudioSource.
            // "start" and "scebg" get 60 s clips and the rest 0.5 s, and AudioSource.isPlaying
            // turns false once that length has passed unless the source loops.
            GameObject template = Player.Prefab(clip);
            AudioSource source = template.AddComponent<AudioSource>();
            source.clip = new AudioClip(clip, clip == "start" || clip == "scebg" ? 60f : 0.5f);
            Sound.AudioData data = new Sound.AudioData();
            data.AudioName = clip;
            data.go = template;
            sound.AudioList.Add(data);
        }
        new GameObject("MMObj").AddComponent<MMScript>();
    }

    public static GameObject MakeCamera()
    {
        // ButtonMy.Start finds the camera by this name, while Camera.main, which Tap uses, goes by
        // the MainCamera tag.
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        // With x and y of 0, Tap's subtraction of the camera position leaves a world position as
        // the offset from the screen's centre.
        cam.transform.position = new Vector3(0, 0, -100);
        cam.AddComponent<Camera>();
        return cam;
    }

    public static SplashScreen AddSplash(GameObject cam)
    {
        SplashScreen splash = cam.AddComponent<SplashScreen>();
        splash.splashLogo = new Texture2D(480, 320);
        return splash;
    }

    /// <summary>Builds the "start" scene; the other levels are not part of the start.</summary>
    public static void Build(string level)
    {
        if (level != "start")
        {
            return;
        }
        // Kept from an earlier load, they are not made again.
        if (GameObject.Find("MapData") == null)
        {
            MakeKeepers();
        }
        GameObject cam = MakeCamera();
        // StartMenu exists before the buttons; each ButtonMy looks it up on "Main Camera" in its
        // own Start and subscribes to its MouseMes.
        StartMenu menu = cam.AddComponent<StartMenu>();
        AddSplash(cam);

        // Each menu entry is two objects at one point: a collider box such as "boxplay" for the
        // ray, and a ButtonMy sprite such as "PlayGame" with no collider, which Tap therefore
        // refuses.
        Box(Make("boxplay", 0, 80), 220, 80);
        MakeButton("PlayGame", 0, 80, "m_btn_playgame");
        Box(Make("BoxMore", 0, -20), 220, 80);
        MakeButton("MoreGame", 0, -20, "m_btn_moregame");
        Box(Make("BoxShare", 0, -120), 220, 80);
        MakeButton("ShareButton", 0, -120, "m_btn_share");
        Box(Make("BoxExit", -180, -360), 100, 80);
        MakeButton("ExitButton", -180, -360, "m_btn_exit");
        Box(Make("SoundButton", 90, -360, "m_btn_BGM_up"), 80, 80);
        Box(Make("MusicButton", 180, -360, "m_btn_soundeffect_up"), 80, 80);
        Box(Make("HelpButton", 180, 370, "m_btn_help_up"), 80, 80);
        for (int i = 1; i <= 3; i++)
        {
            // StarNum1 to StarNum3 sit at x -180, -150 and -120, each starting on digit 0.
            Make("StarNum" + i, -210 + 30 * i, 370, "nums4_0");
        }
        GameObject food = Box(Make("FoodAnim", 0, 230, "food1_1"), 160, 160);
        exSpriteAnimation foodAnim = food.AddComponent<exSpriteAnimation>();
        for (int f = 1; f <= 3; f++)
        {
            foodAnim.animations.Add(Clip("food" + f, 0.2f, "food" + f + "_1", "food" + f + "_2", "food" + f + "_3"));
        }
        GameObject tips = Make("FoodTips", 0, 330, "m_tips_food");
        tips.AddComponent<exSpriteAnimation>().defaultAnimation = Clip("tips", 1f, "m_tips_food");

        // The hint-gift offer, hidden until exit; its buttons answer on layer 2 and lie over the menu.
        GameObject gift = Make("HintGift", 0, 0);
        menu.HintGiftObj = gift;
        foreach (string name in new string[] { "GiftOk", "GiftCancel" })
        {
            string sprite = name == "GiftOk" ? "m_btn_gift_ok" : "m_btn_gift_cancel";
            // Under gift at the origin, GiftOk lands at x -100 and GiftCancel at x 100; the next
            // line moves z to -5, in front of the menu at z 0.
            GameObject button = Box(Make(name, name == "GiftOk" ? -100 : 100, -60, sprite + "_up", gift), 160, 70);
            button.transform.position = new Vector3(button.transform.position.x, -60, -5);
            MoMenuBut mb = button.AddComponent<MoMenuBut>();
            mb.downName = sprite + "_down";
            mb.upName = sprite + "_up";
            // Each button is switched off on its own, since a parent's flag hides no child;
            // GameObject.Find also skips inactive objects, so Tap refuses them.
            button.active = false;
        }
        gift.active = false;
    }

    /// <summary>A ButtonMy with its up and down sprites, "name_up" and "name_down".</summary>
    public static ButtonMy MakeButton(string name, float x, float y, string sprite)
    {
        ButtonMy button = Make(name, x, y, sprite + "_up").AddComponent<ButtonMy>();
        button.upName = sprite + "_up";
        button.downName = sprite + "_down";
        return button;
    }

    /// <summary>Taps the object's centre: pressed for a frame, then released. False when it is not on screen.</summary>
    public static bool Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        Camera cam = Camera.main;
        // A missing or inactive object, no main camera, or no BoxCollider gives false before any
        // frame runs.
        if (go == null || cam == null || go.GetComponent<BoxCollider>() == null)
        {
            return false;
        }
        Vector3 p = go.transform.position - cam.transform.position;
        // The offset from the camera must lie within half the screen each way: on a 480-wide
        // screen, x -180 passes because 180 is at most 240.
        if (Mathf.Abs(p.x) > Screen.width / 2f || Mathf.Abs(p.y) > Screen.height / 2f)
        {
            return false;
        }
        PressAt(p.x, p.y);
        // PressAt ran one frame with the pointer held; this frame, with held cleared, is the
        // release at the same point.
        Player.held = false;
        Player.Frame();
        return true;
    }

    /// <summary>Holds the pointer at a point measured from the screen's centre, for a frame.</summary>
    public static void PressAt(float x, float y)
    {
        // Adds half the screen size so that offset (0, 0) is the centre; on a 480 by 320 screen,
        // (-180, 0) becomes pixel (60, 160).
        Player.mousePosition = new Vector3(x + Screen.width / 2f, y + Screen.height / 2f, 0);
        Player.held = true;
        Player.Frame();
    }

    /// <summary>The sprite name an object shows, or "hidden" / "not on screen".</summary>
    public static string Sprite(string name)
    {
        GameObject go = GameObject.Find(name);
        exSprite sp = go == null ? null : go.GetComponent<exSprite>();
        // A missing or inactive object, or one without exSprite, gives "not on screen"; the
        // "hidden" text comes from Report itself.
        if (sp == null)
        {
            return "not on screen";
        }
        return sp.index < 0 ? "(none)" : sp.atlas.names[sp.index];
    }

    /// <summary>A new process: the engine reset, the build's levels and this scene builder.</summary>
    public static void Reset()
    {
        Player.Reset();
        Player.levels = Levels();
        Player.builder = Build;
    }

    public static void Start()
    {
        Reset();
        Player.Load("start");
        Player.Frames(1f);
    }

    /// <summary>
    /// Counts how many entries of the activity's call log have been printed; each Report prints
    /// only the entries after it and then moves it to the end.
    /// </summary>
    static int shownCalls;

    static void Report()
    {
        Console.WriteLine("  level: " + Application.loadedLevelName);
        if (Application.loadedLevelName == "start")
        {
            List<string> digits = new List<string>();
            for (int i = 1; i <= 3; i++)
            {
                digits.Add("StarNum" + i + " " + (GameObject.Find("StarNum" + i) == null ? "hidden" : Sprite("StarNum" + i)));
            }
            Console.WriteLine("  star digits: " + string.Join(", ", digits));
        }
        Console.WriteLine("  SoundButton: " + Sprite("SoundButton") + ", MusicButton: " + Sprite("MusicButton"));
        GameObject data = GameObject.Find("MapData");
        if (data != null)
        {
            ManageData gd = data.GetComponent<ManageData>();
            Console.WriteLine("  EnableSound " + gd.EnableSound + ", EnableMusic " + gd.EnableMusic);
        }
        else
        {
            Console.WriteLine("  MapData: gone");
        }
        Sound sd = GameObject.Find("ManSound").GetComponent<Sound>();
        Console.WriteLine("  music \"start\" playing: " + (sd.isPlaying("start") ? "yes" : "no"));
        Console.WriteLine("  button layer: " + MMScript.mmstatic.GetButLayer());
        List<string> calls = UnityPlayer.currentActivity.calls;
        // With 3 calls shown before and 5 logged now, GetRange(3, 2) prints the last two.
        Console.WriteLine("  Android calls: " + (calls.Count == shownCalls ? "none" : string.Join(", ", calls.GetRange(shownCalls, calls.Count - shownCalls))));
        shownCalls = calls.Count;
    }

    static void Main(string[] args)
    {
        Start();
        Console.WriteLine("start (after 1 s):");
        Report();
        foreach (string name in args)
        {
            // A refused tap prints one line and skips both the extra second and the report.
            if (!Tap(name))
            {
                Console.WriteLine("tap " + name + ": not on screen");
                continue;
            }
            Player.Frames(1f);
            Console.WriteLine("tap " + name + ":");
            Report();
        }
    }
}

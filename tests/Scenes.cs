/*
 * Builds the objects for every level after the start scene whenever Player loads one. Start
 * installs Build as Player.builder, and Build picks a per-scene builder by level name, falling
 * back to StartScene.Build. Each builder creates objects under the names the game scripts look up,
 * fills in the scripts' fields, and sets positions and box sizes so that taps by position land on
 * them. The static constructor first adds the sprite names these scenes use to the shared atlas
 * list. Data and AssertBackAtStart give tests the live save object and a check that returning to
 * "start" reuses the kept objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part for the scenes after the start (scenes are not written): each level's objects with the
/// names the scripts look up, made when the engine loads that level.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Runs on first use of Scenes, so that every name a builder asks for is already in
    /// StartScene.Atlas. It adds 30 digit sprites (nums1 to nums3, digits 0 to 9) and 26 other
    /// names.
    /// </summary>
    static Scenes()
    {
        List<string> names = StartScene.Atlas.names;
        for (int i = 0; i < 10; i++)
        {
            names.AddRange(new[] { "nums1_" + i, "nums2_" + i, "nums3_" + i });
        }
        names.AddRange(new[] { "ms_btn_back_up", "ms_btn_back_down", "ms_level_map1", "ms_level_map2", "ms_level_map3",
            "com_btn_next_up", "com_btn_next_down", "com_btn_skip_up", "com_btn_skip_down", "lcf_btn_retry_down",
            "lcf_btn_next_down", "lcf_btn_menu_up", "lcf_btn_menu_down", "lcf_panel_win", "lcf_panel_failed",
            "lv_normal", "lv_click", "lv_lock", "star0", "star1", "star2", "star3", "lock1", "lock2", "hand1", "hand2" });
    }

    /// <summary>The start as the example has it, with every other level's builder, and the result scene.</summary>
    public static void Start()
    {
        // The builder must be set before the load. From then on every level Player loads goes
        // through Build, "start" included.
        StartScene.Reset();
        Player.levels.Add("result");
        Player.builder = Build;
        Player.Load("start");
        Player.Frames(1f);
    }

    public static ManageData Data
    {
        get { return GameObject.Find("MapData").GetComponent<ManageData>(); }
    }

    /// <summary>Back at "start": the MapData and ManSound kept from before are the only ones, with one "start" loop.</summary>
    public static void AssertBackAtStart(ManageData data, Sound sound)
    {
        Assert.Equal("start", Application.loadedLevelName);
        // One frame lets the reloaded scene settle before the test checks that the earlier MapData
        // and ManSound are the same instances.
        Player.Frame();
        Assert.Same(data, Data);
        Assert.Same(sound, GameObject.Find("ManSound").GetComponent<Sound>());
        // Counts the child sources that are playing the "start" clip. Exactly one means the return
        // did not start a second loop.
        int loops = 0;
        for (int i = 0; i < sound.transform.GetChildCount(); i++)
        {
            AudioSource source = sound.transform.GetChild(i).GetComponent<AudioSource>();
            loops += source.clip.name == "start" && source.isPlaying ? 1 : 0;
        }
        Assert.Equal(1, loops);
    }

    /// <summary>Loads the level as the engine does, and runs its first frame.</summary>
    public static void Open(string level)
    {
        Player.Load(level);
        Player.Frame();
    }

    /// <summary>
    /// Every name starting with "sce" is built the same way by Level. Any name not matched here,
    /// such as "start", goes to StartScene.Build.
    /// </summary>
    static void Build(string level)
    {
        if (level == "biglevel")
        {
            MapSelect();
        }
        else if (level == "smalllevel")
        {
            LevelSelect();
        }
        else if (level == "intro")
        {
            Intro();
        }
        else if (level.StartsWith("sce"))
        {
            Level();
        }
        else if (level == "result")
        {
            Result();
        }
        else
        {
            StartScene.Build(level);
        }
    }

    static GameObject Make(string name, float x, float y, string sprite = null, GameObject parent = null)
    {
        return StartScene.Make(name, x, y, sprite, parent);
    }

    static GameObject Box(GameObject go, float width, float height)
    {
        return StartScene.Box(go, width, height);
    }

    /// <summary>
    /// Gives the object a default animation named after the object and made by StartScene.Clip from
    /// the listed frames. It returns the same object so calls can be chained.
    /// </summary>
    static GameObject Animated(GameObject go, params string[] frames)
    {
        go.AddComponent<exSpriteAnimation>().defaultAnimation = StartScene.Clip(go.name, 0.3f, frames);
        return go;
    }

    /// <summary>
    /// Four emitters under the fixed names that the map and result scripts look up.
    /// </summary>
    static void Particles()
    {
        foreach (string name in new[] { "Particle System Left", "Particle System Right B2", "Particle System Right B1", "Particle System Right B21" })
        {
            new GameObject(name).AddComponent<ParticleEmitter>();
        }
    }

    /// <summary>
    /// Makes prefix1 to prefixN, 20 units apart starting at x + 20, each showing "nums4_0". For
    /// example, ("GNum", 3, -60, 300) places GNum1 to GNum3 at -40, -20 and 0.
    /// </summary>
    static void Digits(string prefix, int count, float x, float y, GameObject parent = null)
    {
        for (int i = 1; i <= count; i++)
        {
            Make(prefix + i, x + 20 * i, y, "nums4_0", parent);
        }
    }

    /// <summary>A dialog hidden until a script opens it, with its buttons on layer 2 over the scene.</summary>
    static GameObject Dialog(string name, string ok, string cancel)
    {
        GameObject dialog = Make(name, 0, 0);
        foreach (string button in new[] { ok, cancel })
        {
            // The ok button goes left (-100) and cancel goes right (100). Both are then moved to y
            // -150 and z -5 and start inactive, like the dialog itself.
            GameObject b = Box(Make(button, button == ok ? -100 : 100, 0, "lv_normal", dialog), 160, 70);
            b.transform.position = new Vector3(b.transform.position.x, -150, -5);
            b.AddComponent<MoMenuBut>();
            b.active = false;
        }
        dialog.active = false;
        return dialog;
    }

    static void MapSelect()
    {
        StartScene.MakeCamera();
        GameObject strip = new GameObject("ManageMap");
        // The three pages sit 380 apart on the "ManageMap" strip, so a strip x of 0, -380 or -760
        // shows page 1, 2 or 3.
        for (int i = 1; i <= 3; i++)
        {
            GameObject page = Box(Make("MapSel" + i, 380 * (i - 1), 0, null, strip), 300, 300);
            page.AddComponent<Renderer>();
            SelClick sel = page.AddComponent<SelClick>();
            sel.MapIndex = i - 1;
            sel.txtMap = new Texture2D(300, 300);
            // Only maps 2 and 3 get a lock animation and a pre-unlock button on layer 1. Their
            // hint object is placed at the origin, outside the page.
            if (i > 1)
            {
                Animated(Make("Lock" + i, 380 * (i - 1), 0, "lock1", page), "lock1", "lock2").AddComponent<Renderer>();
                GameObject pre = Box(Make("PreUnLock" + i, 380 * (i - 1), -190, "lv_normal", page), 120, 60);
                pre.AddComponent<MoMenuBut>().ButtonLay = 1;
                Make("PreHint" + i, 0, 0, "lv_normal");
            }
            Make("Sel" + i + "singal", 380 * (i - 1), 120, "star3", page);
            Digits("GSel" + i + "Num", 2, 380 * (i - 1), 100, page);
            Digits("TSel" + i + "Num", 2, 380 * (i - 1) + 60, 100, page);
        }
        ManageMap map = strip.AddComponent<ManageMap>();
        // These fields are filled by name only after the loop, because the objects must exist
        // before Find can return them.
        map.PreUnblock2 = GameObject.Find("PreUnLock2");
        map.PreUnblock3 = GameObject.Find("PreUnLock3");
        map.PreHint2 = GameObject.Find("PreHint2");
        map.PreHint3 = GameObject.Find("PreHint3");
        map.LockSel2 = map.LockSel3 = new Texture2D(300, 300);
        Digits("GNum", 3, -60, 300);
        Digits("TNum", 3, 40, 300);
        new GameObject("MapStar").AddComponent<MapStar>();
        Box(Make("back", -180, 370, "ms_btn_back_up"), 80, 60).AddComponent<MapBack>();
        Particles();
    }

    static void LevelSelect()
    {
        StartScene.AddSplash(StartScene.MakeCamera());
        GameObject buy = Dialog("BuyZhen", "ZhenOk", "ZhenCancel");
        new GameObject("RecvClick").AddComponent<RecvTouch>().ZhenObj = buy;
        Make("map", 0, 300, "ms_level_map1");
        Digits("GNum", 2, 60, 370);
        Digits("TNum", 2, 130, 370);
        // Twelve tiles in three columns and four rows. Tile i has x -150 + 150·(i % 3) and y 180 -
        // 130·(i / 3), so Level4 (i = 3) is at (-150, 50). The script's level number is
        // zero-based.
        for (int i = 0; i < 12; i++)
        {
            GameObject tile = Box(Make("Level" + (i + 1), -150 + (i % 3) * 150, 180 - (i / 3) * 130, "lv_lock"), 140, 100);
            Make("LevelRank", tile.transform.position.x, tile.transform.position.y - 30, "star0", tile);
            Animated(Make("LockAnimal", tile.transform.position.x, tile.transform.position.y, "lock1", tile), "lock1", "lock2");
            LevelCheck check = tile.AddComponent<LevelCheck>();
            check.level = i;
            check.NormalName = "lv_normal";
            check.ClickName = "lv_click";
            check.LockName = "lv_lock";
            check.starName = new[] { "star0", "star1", "star2", "star3" };
        }
        Box(Make("back", -180, 370, "ms_btn_back_up"), 80, 60).AddComponent<LevelBack>();
    }

    static void Intro()
    {
        GameObject cam = StartScene.MakeCamera();
        cam.AddComponent<Intro>();
        StartScene.AddSplash(cam);
        Make("bg1", 0, 0);
        new GameObject("ManIntro").AddComponent<ManIntro>();
        Make("ManBg", 0, 0);
        Box(Make("ButtonNext", 160, -360, "com_btn_next_up"), 120, 60);
        Box(Make("ButtonSkip", -160, -360, "com_btn_skip_up"), 120, 60);
        GameObject intro = new GameObject("StartIntro");
        Animated(Make("FoodIntro", -200, 0, "food1_1", intro), "food1_1", "food1_2");
        Animated(Make("GrassIntro", 0, 0, "food2_1", intro), "food2_1", "food2_2");
        Animated(Make("HandIntro", 200, 0, "hand1", intro), "hand1", "hand2");
        intro.AddComponent<StartIntro>();
    }

    /// <summary>A level: a plate that, tapped, frees a ball and cuts a rope; a corner plate; the level's buttons and hint.</summary>
    static void Level()
    {
        // The camera carries the level's click handling. The particle prefab is shared by the
        // tapped plate and the corner.
        StartScene.MakeCamera().AddComponent<Click>();
        new GameObject("Dino").AddComponent<Dino>();
        GameObject particle = Player.Prefab("PlateParticle");
        particle.AddComponent<ParticleSystem>();

        GameObject plate = Box(Make("Plate1", -100, 0), 100, 20);
        GameObject ball = Make("Ball", -100, 100);
        GameObject rope = Make("Rope", -100, 160);
        GameObject corner = Box(Make("Corner", 150, 0), 100, 100);
        // Every piece gets a Rigidbody and a FixedJoint.
        foreach (GameObject go in new[] { plate, ball, rope, corner })
        {
            go.AddComponent<Rigidbody>();
            go.AddComponent<FixedJoint>();
        }
        // The plate's slot 0 pairs it with itself under id 100, and its MesArray lists 1 and 2.
        // The ball's slots 0 and 1 pair the plate with ids 1 and 2, and the rope's slot 0 pairs
        // the plate with id 2.
        Plate p = plate.AddComponent<Plate>();
        p.particle = particle;
        p.RecvOjbArray[0] = plate;
        p.RecvMesidArray[0] = 100;
        p.MesArray = new[] { 1, 2, 0, 0, 0 };
        Shpere s = ball.AddComponent<Shpere>();
        s.RecvOjbArray = new[] { plate, plate, null, null, null };
        s.RecvMesidArray = new[] { 1, 2, 0, 0, 0 };
        RopeCheck r = rope.AddComponent<RopeCheck>();
        r.RecvOjbArray[0] = plate;
        r.RecvMesidArray[0] = 2;
        PlateCheck c = corner.AddComponent<PlateCheck>();
        c.particle = particle;
        c.mType = 1;
        c.RecvOjbArray[0] = corner;
        c.RecvMesidArray[0] = 100;
        c.MesArray[0] = 1;
        // The ball listens to the corner too, so its tap shows through the freeze.
        s.RecvOjbArray[2] = corner;
        s.RecvMesidArray[2] = 1;

        // Menu, replay and hint buttons along y 370 at x -200, -120 and 200.
        foreach (string name in new[] { "MenuButton", "ReplayButton", "HintsButton" })
        {
            Box(Make(name, name == "MenuButton" ? -200 : name == "ReplayButton" ? -120 : 200, 370, "lv_normal"), 70, 60).AddComponent<MenuBut>();
        }
        GameObject hintBut = GameObject.Find("HintsButton");
        // The hint button's particle burst is a child object, which HintbutShake receives as its
        // ps field.
        GameObject burst = Make("HintPs", 200, 370, null, hintBut);
        hintBut.AddComponent<HintbutShake>().ps = burst.AddComponent<ParticleSystem>();

        GameObject overlay = new GameObject("HintMan");
        HintMan hint = overlay.AddComponent<HintMan>();
        // The hint overlay gets three step objects, a background 320 wide, a half panel, a light,
        // and an animated hand with a tap child.
        hint.ChildrenObj = new[] { Make("Step1", -200, 0, null, overlay), Make("Step2", 0, 0, null, overlay), Make("Step3", 200, 0, null, overlay) };
        hint.BgObj = Make("HintBg", 0, 0, "lv_normal", overlay);
        hint.BgObj.GetComponent<exSprite>().width = 320;
        hint.HalfObj = Make("HintHalf", 0, 0, "lv_normal", overlay);
        hint.HintBut = hintBut;
        hint.LightObj = Make("HintLight", 0, 0, null, overlay);
        hint.AniObj = Animated(Make("HintHand", 0, 0, "hand1", overlay), "hand1", "hand2");
        hint.AniObj.AddComponent<Renderer>();
        hint.TapObj = Make("HintTap", 0, 0, null, hint.AniObj);
    }

    static void Result()
    {
        GameObject cam = StartScene.MakeCamera();
        cam.AddComponent<LevelMan>();
        StartScene.AddSplash(cam);
        Make("LevPanel", 0, 0, "lcf_panel_win");
        Make("bg", 0, 0);
        Box(Make("NextButton", 120, -150, "lv_normal"), 100, 60);
        Box(Make("RetryButton", -120, -150, "lv_normal"), 100, 60);
        // Below Retry, which Level centres once Next is hidden.
        Box(StartScene.MakeButton("LevMenu", 0, -250, "lcf_btn_menu").gameObject, 100, 60);
        Digits("LevNum", 2, -100, 150);
        Make("LevMNum", -150, 150, "nums1_0");
        Digits("LevBNum", 4, 0, 50);
        Digits("LevSNum", 4, 0, 0);
        for (int i = 1; i <= 3; i++)
        {
            // Each result star starts on "star0" and has an animation that plays star1 and star3,
            // plus a StarOVer script.
            Animated(Make("LevStar" + i, -150 + 100 * i, 100, "star0"), "star1", "star3").AddComponent<StarOVer>();
        }
        GameObject rate = Make("RateMan", 0, 0);
        // The rate buttons are brought forward to z -5.
        Box(Make("ButtonYes", -80, 0, null, rate), 100, 60).transform.position = new Vector3(-80, 0, -5);
        Box(Make("ButtonNO", 80, 0, null, rate), 100, 60).transform.position = new Vector3(80, 0, -5);
        Particles();
        GameObject bomb = Player.Prefab("StarBomb");
        bomb.AddComponent<ParticleSystem>();
        // Level gets the star burst prefab and its own buy dialog, whose buttons are named
        // ZhenOkLevel and ZhenCancelLevel.
        Level level = new GameObject("Level").AddComponent<Level>();
        level.bomb = bomb;
        level.ZhenObj = Dialog("BuyZhen", "ZhenOkLevel", "ZhenCancelLevel");
    }
}

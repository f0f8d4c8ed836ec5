/*
 * Drives the scenes that Scenes builds: map select paging and unlocking, level select taps and its
 * buy dialog, the intro slides, the splash fade, and ShiPei sprite sizing. Each test starts from
 * Scenes.Start so Player builds later levels by name. Tests move between levels with taps,
 * presses, scripted touch swipes and frame advances. Components and recorded calls are read
 * through MenuTests.Get and MenuTests.Calls.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 5, 6, 7, 11 and 14: map select, level select, intro, scene fade and screen fit.</summary>
public class SelectTests
{
    /// <summary>
    /// The x position of the map page strip: 0, -380 or -760 while page 1, 2 or 3 is showing.
    /// </summary>
    static float StripX
    {
        get { return GameObject.Find("ManageMap").transform.position.x; }
    }

    /// <summary>
    /// Sends Moved touches for the given number of frames, then one Ended frame. It then clears the
    /// touches and runs a second of frames so the strip settles. For example, (-40, 3) drags the
    /// strip 120 left.
    /// </summary>
    static void Swipe(float dx, int frames)
    {
        Player.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0) } };
        for (int i = 0; i < frames; i++)
        {
            Player.Frame();
        }
        Player.touches = new[] { new Touch { phase = TouchPhase.Ended } };
        Player.Frame();
        Player.touches = new Touch[0];
        Player.Frames(1f);
    }

    static void Press(string name)
    {
        Vector3 p = GameObject.Find(name).transform.position;
        // Presses at the object's position. The press stays down until a test clears Player.held
        // and runs a frame.
        StartScene.PressAt(p.x, p.y);
    }

    [Fact]
    public void MapSelectOpensTheCurrentMapAndItsLevels()
    {
        Scenes.Start();
        // Opens map 3 with 3 stars, so the gathered total reads 003 and the digits under map 3
        // show 3.
        Scenes.Data.Map[2].MapState = 2;
        Scenes.Data.Map[2].StarGet = 3;
        ManageData data = Scenes.Data;
        Sound sound = MenuTests.Get<Sound>("ManSound");
        StartScene.Tap("boxplay");
        Player.Frame();
        Assert.Equal("biglevel", Application.loadedLevelName);
        Assert.Equal(new[] { "nums3_0", "nums3_0", "nums3_3" }, new[] { StartScene.Sprite("GNum1"), StartScene.Sprite("GNum2"), StartScene.Sprite("GNum3") });
        Assert.Equal("nums3_8", StartScene.Sprite("TNum3"));
        Assert.Equal("nums4_3", StartScene.Sprite("GSel3Num2"));
        // Map 2 is still locked, so it shows no gathered-star digits.
        Assert.Null(GameObject.Find("GSel2Num1"));
        Assert.Equal(0, StripX);

        // A locked map plays its lock and opens nothing.
        Press("MapSel2");
        Assert.True(GameObject.Find("Lock2").GetComponent<exSpriteAnimation>().IsPlaying(""));
        Player.held = false;
        Player.Frame();
        Assert.Equal("biglevel", Application.loadedLevelName);

        StartScene.Tap("MapSel1");
        Assert.Equal("smalllevel", Application.loadedLevelName);
        Assert.Equal(0, Scenes.Data.CurrentMap);

        Scenes.Data.CurrentMap = 2;
        Scenes.Open("biglevel");
        // With CurrentMap set to 2, reopening shows page 3 straight away.
        Assert.Equal(-760, StripX);
        StartScene.Tap("back");
        Scenes.AssertBackAtStart(data, sound);
    }

    [Fact]
    public void SwipesSnapOnePage()
    {
        Scenes.Start();
        Scenes.Open("biglevel");
        // A right swipe on the first page stays put, and a 120 left swipe snaps one page to -380.
        Swipe(40, 3);
        Assert.Equal(0, StripX);
        Swipe(-40, 3);
        Assert.Equal(-380, StripX);
        // Dragged past a whole page, it still settles one page on.
        Swipe(-50, 9);
        Assert.Equal(-760, StripX);
        Swipe(30, 3);
        Assert.Equal(-380, StripX);
    }

    [Fact]
    public void PreUnlockHintsOrBuysAndTheBoughtMapUnlocks()
    {
        Scenes.Start();
        Scenes.Open("biglevel");
        // The tap fails while page 1 is showing, because the button is on page 2.
        Assert.False(StartScene.Tap("PreUnLock2"));
        Swipe(-40, 3);
        StartScene.Tap("PreUnLock2");
        // Without the fruit pack the button only shows the hint and places no order.
        Assert.True(GameObject.Find("PreHint2").active);
        Assert.DoesNotContain("OrderUnlock2", MenuTests.Calls);

        MMScript.mmstatic.Buydata.bBuyFruit = 1;
        StartScene.Tap("PreUnLock2");
        Assert.Contains("OrderUnlock2", MenuTests.Calls);
        // With the fruit pack set the order goes out. Billing is unpaid, so the map stays locked.
        Assert.Equal(0, Scenes.Data.Map[1].MapState);

        UnityPlayer.currentActivity.paid = true;
        StartScene.Tap("PreUnLock2");
        Assert.Equal(1, Scenes.Data.Map[1].MapState);
        Assert.Null(GameObject.Find("PreUnLock2"));
        // 2.5 seconds after a paid unlock the lock is gone and the particles are on. By 5 seconds
        // the map is saved in state 2 with level index 2 open.
        Player.Frames(2.5f);
        Assert.Null(GameObject.Find("Lock2"));
        Assert.True(GameObject.Find("Particle System Left").GetComponent<ParticleEmitter>().emit);
        Player.Frames(2.5f);
        Assert.Equal(2, PlayerPrefs.GetInt("DinoMapData_1_MapState"));
        Assert.Equal(1, PlayerPrefs.GetInt("DinoMapData_1_LD_2_State"));
        Assert.Equal("nums4_3", StartScene.Sprite("TSel2Num1"));

        // A map without a lock object unlocks too.
        Scenes.Data.Map[0].MapState = 1;
        Scenes.Data.CurrentMap = 0;
        Scenes.Open("biglevel");
        Player.Frames(5f);
        Assert.Equal(2, PlayerPrefs.GetInt("DinoMapData_0_MapState"));
    }

    [Fact]
    public void LevelSelectShowsProgressAndOpensLevels()
    {
        Scenes.Start();
        Scenes.Data.CurrentMap = 0;
        Scenes.Data.Map[0].LD[0].Star = 2;
        Scenes.Data.Map[0].StarGet = 7;
        Scenes.Open("smalllevel");
        Assert.Equal("lv_normal", StartScene.Sprite("Level3"));
        Assert.Equal("lv_lock", StartScene.Sprite("Level4"));
        exSprite rank = GameObject.Find("Level1").transform.Find("LevelRank").GetComponent<exSprite>();
        Assert.Equal(rank.atlas.GetIndexByName("star2"), rank.index);
        // The gathered stars read 07 from StarGet. The total reads 36, which matches 12 levels
        // with three stars each.
        Assert.Equal(new[] { "nums3_0", "nums3_7", "nums3_3", "nums3_6" }, new[] { StartScene.Sprite("GNum1"), StartScene.Sprite("GNum2"), StartScene.Sprite("TNum1"), StartScene.Sprite("TNum2") });
        Assert.Equal("ms_level_map1", StartScene.Sprite("map"));

        // The locked tile plays its lock animation. Level3 then shows its click sprite and the
        // button sound while held.
        Press("Level4");
        Assert.True(GameObject.Find("Level4").transform.Find("LockAnimal").GetComponent<exSpriteAnimation>().IsPlaying(""));
        Player.held = false;
        Press("Level3");
        Assert.Equal("lv_click", StartScene.Sprite("Level3"));
        Assert.True(GameObject.Find("ManSound").GetComponent<Sound>().isPlaying("button"));
        Player.held = false;
        Player.Frame();
        // The release stores the zero-based index 2, and the level loads after a second of fade.
        Assert.Equal(2, Scenes.Data.CurrentLevel);
        Player.Frames(1f);
        Assert.Equal("sce3", Application.loadedLevelName);

        Scenes.Open("smalllevel");
        StartScene.Tap("Level1");
        // Level1 goes to the intro first, and back returns to map select.
        Assert.Equal("intro", Application.loadedLevelName);
        Scenes.Open("smalllevel");
        StartScene.Tap("back");
        Assert.Equal("biglevel", Application.loadedLevelName);
    }

    [Fact]
    public void FromTheSixthLevelUnpaidTheBuyDialogOpens()
    {
        Scenes.Start();
        // Opens the fourth to sixth levels so that Level6 can be tapped.
        for (int i = 3; i < 6; i++)
        {
            Scenes.Data.Map[0].LD[i].State = 1;
        }
        Scenes.Open("smalllevel");
        StartScene.Tap("Level6");
        Player.Frames(0.5f);
        // Unpaid, Level6 opens the buy dialog on layer 2. Ordering keeps the dialog open on layer
        // 2, and cancel closes it and returns to layer 1.
        Assert.True(GameObject.Find("ZhenOk").active);
        Assert.Equal(2, MMScript.mmstatic.GetButLayer());
        StartScene.Tap("ZhenOk");
        Assert.Contains("OrderFruit", MenuTests.Calls);
        Assert.Equal(2, MMScript.mmstatic.GetButLayer());
        StartScene.Tap("ZhenCancel");
        Player.Frames(0.5f);
        Assert.Null(GameObject.Find("ZhenOk"));
        Assert.Equal(1, MMScript.mmstatic.GetButLayer());

        // The fifth level needs nothing; with the fruit pack neither does the sixth.
        StartScene.Tap("Level5");
        Player.Frames(1f);
        Assert.Equal("sce5", Application.loadedLevelName);
        MMScript.mmstatic.Buydata.bBuyFruit = 1;
        Scenes.Open("smalllevel");
        StartScene.Tap("Level6");
        Player.Frames(1f);
        Assert.Equal("sce6", Application.loadedLevelName);
    }

    [Fact]
    public void IntroSlidesThenStartsTheFirstLevel()
    {
        Scenes.Start();
        Scenes.Open("intro");
        Assert.Equal(0, GameObject.Find("bg1").transform.position.x);
        Assert.True(GameObject.Find("FoodIntro").active);
        // The three intro parts appear 1.5 seconds apart, and by 8.5 seconds the hand has been
        // removed.
        Player.Frames(1.5f);
        Assert.True(GameObject.Find("GrassIntro").active);
        Player.Frames(1.5f);
        Assert.True(GameObject.Find("HandIntro").active);
        Player.Frames(5.5f);
        Assert.Null(GameObject.Find("HandIntro"));

        // Sprites follow the finger.
        Press("ButtonNext");
        Assert.Equal("com_btn_next_down", StartScene.Sprite("ButtonNext"));
        Press("ButtonSkip");
        Assert.Equal("com_btn_skip_down", StartScene.Sprite("ButtonSkip"));
        Assert.Equal("com_btn_next_up", StartScene.Sprite("ButtonNext"));
        StartScene.PressAt(0, 0);
        Assert.Equal("com_btn_skip_up", StartScene.Sprite("ButtonSkip"));
        Player.held = false;
        Player.Frame();

        StartScene.Tap("ButtonNext");
        Player.Frames(1.5f);
        // Next slides the background 600 left. A second Next, or Skip, starts sce1.
        Assert.Equal(-600f, GameObject.Find("ManBg").transform.position.x);
        StartScene.Tap("ButtonNext");
        Player.Frames(1f);
        Assert.Equal("sce1", Application.loadedLevelName);

        Scenes.Open("intro");
        StartScene.Tap("ButtonSkip");
        Player.Frames(1f);
        Assert.Equal("sce1", Application.loadedLevelName);
    }

    [Fact]
    public void ThreeByFourTabletsSlideTheIntroFurther()
    {
        Scenes.Start();
        Screen.width = 768;
        Screen.height = 1024;
        Scenes.Open("intro");
        // On a 768x1024 screen the intro slides 640.5 instead of 600 on the default screen.
        Assert.Equal(640.5f, GameObject.Find("bg1").transform.position.x);
        StartScene.Tap("ButtonNext");
        Player.Frames(1.5f);
        Assert.Equal(-640.5f, GameObject.Find("ManBg").transform.position.x);
    }

    [Fact]
    public void SplashFadesInLoadsAndFadesOut()
    {
        // Both splash orders fade in over a second. LoadNextLevelThenFadeOut loads sce2 at the
        // half-way point, while FadeOutThenLoadNextLevel loads it a second later.
        foreach (SplashScreen.SplashType type in new[] { SplashScreen.SplashType.LoadNextLevelThenFadeOut, SplashScreen.SplashType.FadeOutThenLoadNextLevel })
        {
            Scenes.Start();
            Scenes.Open("smalllevel");
            SplashScreen splash = GameObject.Find("Main Camera").GetComponent<SplashScreen>();
            splash.splashType = type;
            splash.levelToLoad = "sce2";
            splash.StartFade();
            Player.Frames(0.5f);
            Assert.InRange(GUI.color.a, 0.4f, 0.7f);
            Assert.Equal("smalllevel", Application.loadedLevelName);
            // A 480x320 logo on 480x854 covers the screen: 854 high, centred.
            Assert.Equal(854f, GUI.drawnRect.height, 1);
            // The logo scaled to 854 high is 480·854/320 = 1281 wide. Centring it on a 480-wide
            // screen gives x = 240 - 640.5 = -400.5.
            Assert.Equal(240 - 480 * 854f / 320 / 2, GUI.drawnRect.x, 1);
            Player.Frames(0.5f);
            Assert.Equal(type == SplashScreen.SplashType.LoadNextLevelThenFadeOut ? "sce2" : "smalllevel", Application.loadedLevelName);
            Player.Frames(1f);
            Assert.Equal("sce2", Application.loadedLevelName);
            Player.Frames(1f);
            // After the fade only one object tagged MainCamera is left.
            Assert.Single(GameObject.FindGameObjectsWithTag("MainCamera"));
        }
    }

    [Fact]
    public void SpritesAreWidenedToTheScreen()
    {
        Scenes.Start();
        Screen.width = 800;
        Screen.height = 480;
        exSprite narrow = StartScene.Make("Narrow", 0, 0, "lv_normal").GetComponent<exSprite>();
        narrow.width = 800;
        narrow.gameObject.AddComponent<ShiPei>();
        exSprite wide = StartScene.Make("Wide", 0, 0, "lv_normal").GetComponent<exSprite>();
        wide.width = 2000;
        wide.gameObject.AddComponent<ShiPei>();
        Player.Frame();
        // On 800x480 the 800-wide sprite is widened to 854·800/480 ≈ 1423.33 with customSize set.
        // The sprite already 2000 wide is left unchanged.
        Assert.True(narrow.customSize);
        Assert.Equal(854f * 800 / 480, narrow.width, 2);
        Assert.False(wide.customSize);
        Assert.Equal(2000, wide.width);
    }
}

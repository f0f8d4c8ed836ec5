/*
 * Plays the start menu through StartScene and Player: each test builds the start scene, drives it
 * with taps, presses and frame advances, then checks PlayerPrefs keys, sprite names, sound
 * playback and the names recorded in Calls. Get and Calls are public so the other test classes use
 * them to find components by object name and to read the recorded activity calls. StartWith writes
 * purchase flags between the reset and the load, so the scene reads them as it starts. The scene,
 * the prefs and the recorded calls are static and shared, so the tests must run one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Jobs 1-4, 12 and 13: the start scene as the example builds it, played through taps.</summary>
public class MenuTests
{
    /// <summary>
    /// Finds the object by name and returns its component of type T. GetComponent is called on the
    /// lookup's result without a check, so a missing object makes this throw instead of returning
    /// null.
    /// </summary>
    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The live list of names the activity has recorded, in order. Tests compare the whole list,
    /// search it, or save its Count to show that a step added nothing.
    /// </summary>
    public static List<string> Calls
    {
        get { return UnityPlayer.currentActivity.calls; }
    }

    /// <summary>
    /// The flags go in after Reset and before Load, so the loaded scene sees them on its first
    /// frames. One second of frames then lets start-up finish.
    /// </summary>
    static void StartWith(params string[] boughtKeys)
    {
        StartScene.Reset();
        foreach (string key in boughtKeys)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        Player.Load("start");
        Player.Frames(1f);
    }

    [Fact]
    public void FirstRunSavesProgressAndShowsTheMenu()
    {
        StartScene.Start();
        // With empty prefs, start-up writes a default save: map 0 is in state 2, level index 2 is
        // open and index 3 is closed. Level names are numbered across maps, so map 2's index 11 is
        // sce36 (24 + 11 + 1).
        Assert.Equal(1, PlayerPrefs.GetInt("DinoMapData"));
        Assert.Equal(2, PlayerPrefs.GetInt("DinoMapData_0_MapState"));
        Assert.Equal(1, PlayerPrefs.GetInt("DinoMapData_0_LD_2_State"));
        Assert.Equal(0, PlayerPrefs.GetInt("DinoMapData_0_LD_3_State"));
        Assert.Equal("sce1", PlayerPrefs.GetString("DinoMapData_0_LD_0_LevelName"));
        Assert.Equal("sce36", PlayerPrefs.GetString("DinoMapData_2_LD_11_LevelName"));
        // A star total of zero is drawn with one digit, and the second digit object is removed
        // instead of being hidden.
        Assert.Equal("nums4_0", StartScene.Sprite("StarNum1"));
        Assert.Null(GameObject.Find("StarNum2"));
        Assert.Equal("m_btn_BGM_up", StartScene.Sprite("SoundButton"));
        Assert.Equal("m_btn_soundeffect_up", StartScene.Sprite("MusicButton"));
        Assert.True(Get<Sound>("ManSound").isPlaying("start"));
        // The exact list shows that start-up makes these two calls and no others, and in this
        // order.
        Assert.Equal(new[] { "StartAd(2)", "InitJiFei" }, Calls);
        Assert.Equal(2, MMScript.mmstatic.bInitState);
        Assert.Equal("food1_3", StartScene.Sprite("FoodAnim"));
        Assert.Null(GameObject.Find("FoodTips"));
    }

    [Fact]
    public void SavedStarsShowAsDigitsAndTheFruitPackShowsTheTip()
    {
        StartScene.Reset();
        PlayerPrefs.SetInt("DinoMapData", 1);
        PlayerPrefs.SetInt("DinoMapData_0_StarGet", 20);
        PlayerPrefs.SetInt("DinoMapData_1_StarGet", 7);
        PlayerPrefs.SetInt("PhiniBuyFruit", 1);
        Player.Load("start");
        // Only one frame has run so far. The food animation starts on the next frame, and the tip
        // follows later.
        Player.Frame();
        // The saved map totals of 20 and 7 add up to 27, which is drawn as the digits 2 and 7 with
        // no third digit.
        Assert.Equal("nums4_2", StartScene.Sprite("StarNum1"));
        Assert.Equal("nums4_7", StartScene.Sprite("StarNum2"));
        Assert.Null(GameObject.Find("StarNum3"));
        // Music was off in that save: the menu stays silent.
        Assert.False(Get<Sound>("ManSound").isPlaying("start"));
        // A save from before FoodType was kept starts on the first food.
        Assert.Equal(1, Get<ManageData>("MapData").FoodType);
        Player.Frame();
        Assert.True(Get<exSpriteAnimation>("FoodAnim").IsPlaying("food1"));
        // The tip is showing 0.7 seconds in and has been removed by 1.8 seconds.
        Player.Frames(0.7f);
        Assert.True(GameObject.Find("FoodTips").active);
        Player.Frames(1.1f);
        Assert.Null(GameObject.Find("FoodTips"));
    }

    [Fact]
    public void MenuButtonsDoTheirJobs()
    {
        StartScene.Start();
        Sound sd = Get<Sound>("ManSound");
        ManageData gd = Get<ManageData>("MapData");

        StartScene.Tap("BoxMore");
        Assert.Contains("gaShowMoreGame", Calls);
        StartScene.Tap("BoxShare");
        Assert.Contains("ShareApp", Calls);
        // After the share tap the button drops back to state 0 and its up sprite.
        Assert.Equal(0, Get<ButtonMy>("ShareButton").state);
        Assert.Equal("m_btn_share_up", StartScene.Sprite("ShareButton"));

        // SoundButton switches EnableSound and shows the BGM sprite, while MusicButton switches
        // EnableMusic and also starts or stops the "start" loop.
        StartScene.Tap("SoundButton");
        Assert.Equal(0, gd.EnableSound);
        Assert.Equal("m_btn_BGM_down", StartScene.Sprite("SoundButton"));
        StartScene.Tap("SoundButton");
        Assert.Equal(1, gd.EnableSound);
        Assert.Equal("m_btn_BGM_up", StartScene.Sprite("SoundButton"));

        StartScene.Tap("MusicButton");
        Assert.Equal(0, gd.EnableMusic);
        Assert.Equal("m_btn_soundeffect_down", StartScene.Sprite("MusicButton"));
        Assert.False(sd.isPlaying("start"));
        StartScene.Tap("MusicButton");
        Assert.Equal(1, gd.EnableMusic);
        Assert.True(sd.isPlaying("start"));

        // Without the fruit pack the food stays; the press itself shows the play button down.
        StartScene.Tap("FoodAnim");
        Assert.Equal(1, gd.FoodType);
        // Holds a finger on the play button. Clearing Player.held and running a frame then counts
        // as the release, which loads "biglevel" and keeps MapData across the load.
        StartScene.PressAt(0, 80);
        Assert.Equal("m_btn_playgame_down", StartScene.Sprite("PlayGame"));
        Assert.Equal(1, Get<ButtonMy>("PlayGame").state);
        Player.held = false;
        Player.Frame();
        Assert.Equal("biglevel", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("MapData"));
    }

    [Fact]
    public void FoodCyclesWithTheFruitPack()
    {
        StartWith("PhiniBuyFruit");
        ManageData gd = Get<ManageData>("MapData");
        // With the fruit pack each tap moves FoodType on, and its sprite follows. From 2, two more
        // taps wrap it back to 1.
        StartScene.Tap("FoodAnim");
        Assert.Equal(2, gd.FoodType);
        Assert.Equal("food2_3", StartScene.Sprite("FoodAnim"));
        StartScene.Tap("FoodAnim");
        StartScene.Tap("FoodAnim");
        Assert.Equal(1, gd.FoodType);
        Assert.Equal("food1_3", StartScene.Sprite("FoodAnim"));
    }

    [Fact]
    public void ExitOffersTheHintGiftAndLayerTwoHoldsTheMenu()
    {
        StartScene.Start();
        StartScene.Tap("BoxExit");
        // Exit opens the gift offer on button layer 2. The tap on "boxplay" below it has no
        // effect, so the level stays "start".
        Assert.True(GameObject.Find("GiftOk").active);
        Assert.Equal(2, MMScript.mmstatic.GetButLayer());
        StartScene.Tap("boxplay");
        Assert.Equal("start", Application.loadedLevelName);

        // Layer -1, held while billing answers, blocks the offer's buttons too.
        MMScript.mmstatic.SetButLayer(-1);
        StartScene.Tap("GiftOk");
        Assert.DoesNotContain("OrderBigHint", Calls);
        MMScript.mmstatic.SetButLayer(2);
        StartScene.Tap("GiftOk");
        // Once accepted, the offer is ordered, the app exits through adsplashActivty, MapData and
        // the dialog are removed, and the layer drops back to 1.
        Assert.Contains("OrderBigHint", Calls);
        Assert.Contains("adsplashActivty", Calls);
        Assert.Null(GameObject.Find("MapData"));
        Assert.Null(GameObject.Find("GiftOk"));
        Assert.Equal(1, MMScript.mmstatic.GetButLayer());
    }

    [Fact]
    public void GiftCancelExitsAndAnOwnedGiftExitsAtOnce()
    {
        StartScene.Start();
        StartScene.Tap("BoxExit");
        StartScene.Tap("GiftCancel");
        Assert.DoesNotContain("OrderBigHint", Calls);
        Assert.Contains("adsplashActivty", Calls);
        Assert.Null(GameObject.Find("MapData"));

        // With the hint gift already owned, Exit skips the offer and exits straight away.
        StartWith("PhiniHintGift");
        StartScene.Tap("BoxExit");
        Assert.Null(GameObject.Find("GiftOk"));
        Assert.Contains("adsplashActivty", Calls);
        Assert.Null(GameObject.Find("MapData"));
    }

    [Fact]
    public void PurchasesStoreTheirFlagAndReportTheirType()
    {
        StartScene.Start();
        List<string> results = new List<string>();
        // Records every finish event as "ok type". The finally block removes the handler so that
        // this static event does not carry over into later tests.
        MMScript.OnBuyFinish record = (ok, type) => results.Add(ok + " " + type);
        MMScript.On_BuyFinish += record;
        try
        {
            MMScript mm = MMScript.mmstatic;
            mm.BuyBuyFruit();
            Assert.Equal(0, PlayerPrefs.GetInt("PhiniBuyFruit"));

            // This flag decides whether the next billing request succeeds. While it is false, the
            // first fruit purchase stores nothing.
            UnityPlayer.currentActivity.paid = true;
            mm.BuyBuyFruit();
            Assert.Equal(1, PlayerPrefs.GetInt("PhiniBuyFruit"));
            Assert.Equal(1, mm.isBuyFruit());

            // Made here so the test can see the map unlock purchase remove it.
            new GameObject("PreUnLock2");
            mm.BuyUnlockBig2();
            Assert.Equal(1, Get<ManageData>("MapData").Map[1].MapState);
            Assert.Null(GameObject.Find("PreUnLock2"));
            new GameObject("PreUnLock3");
            mm.BuyUnlockBig3();
            Assert.Equal(1, Get<ManageData>("MapData").Map[2].MapState);
            Assert.Equal(1, PlayerPrefs.GetInt("PhinibUnlockBig3"));
            mm.BuyLevelHint(7);
            Assert.Equal(1, PlayerPrefs.GetInt("PhiniBuyHint_7"));

            // A hint bought once, or any hint once the gift is owned, comes without billing.
            UnityPlayer.currentActivity.paid = false;
            int orders = Calls.Count;
            mm.BuyLevelHint(7);
            Assert.Equal(orders, Calls.Count);
            mm.BuyHintGift();
            Assert.Equal(0, mm.isBuyHintGift());
            UnityPlayer.currentActivity.paid = true;
            mm.BuyHintGift();
            Assert.Equal(1, PlayerPrefs.GetInt("PhiniHintGift"));
            UnityPlayer.currentActivity.paid = false;
            orders = Calls.Count;
            mm.BuyLevelHint(20);
            Assert.Equal(orders, Calls.Count);
            Assert.Equal(1, PlayerPrefs.GetInt("PhiniBuyHint_20"));

            // In order: unpaid fruit (False 1), paid fruit (True 1), map 2 (True 3), map 3 (True
            // 4), hint 7 (True 2), hint 7 again without billing (True 2), unpaid gift (False 5),
            // paid gift (True 5), and hint 20 covered by the gift (True 2).
            Assert.Equal(new[] { "False 1", "True 1", "True 3", "True 4", "True 2", "True 2", "False 5", "True 5", "True 2" }, results);
        }
        finally
        {
            MMScript.On_BuyFinish -= record;
        }
    }

    [Fact]
    public void ProgressSurvivesSaveAndLoad()
    {
        StartScene.Start();
        ManageData gd = Get<ManageData>("MapData");
        gd.CurrentMap = 1;
        gd.CurrentLevel = 4;
        gd.EnableMusic = 0;
        gd.FoodType = 3;
        gd.RateCount = 2;
        gd.bRate = 0;
        gd.Map[1].MapState = 2;
        gd.Map[1].LD[5].Star = 3;
        gd.Map[1].LD[5].BestScore = 1234;
        gd.Map[1].LD[5].State = 1;
        gd.Map[2].LD[0].Star = 2;
        // This value is not what gets saved. The loaded StarGet is counted again from the level
        // stars, so map 1 gets 3, and the total over all maps is 3 + 2 = 5.
        gd.Map[1].StarGet = 99;
        // Runs a frame after the destroy so the removal finishes before a new MapData is built and
        // reads the stored prefs back.
        Object.Destroy(gd.gameObject);
        Player.Frame();

        ManageData loaded = new GameObject("MapData").AddComponent<ManageData>();
        Player.Frame();
        Assert.Equal(1, loaded.CurrentMap);
        Assert.Equal(4, loaded.CurrentLevel);
        Assert.Equal(0, loaded.EnableMusic);
        Assert.Equal(3, loaded.FoodType);
        Assert.Equal(2, loaded.RateCount);
        Assert.Equal(0, loaded.bRate);
        Assert.Equal(2, loaded.Map[1].MapState);
        Assert.Equal(3, loaded.Map[1].StarGet);
        Assert.Equal(5, loaded.TotalStar);
        Assert.Equal(1234, loaded.Map[1].LD[5].BestScore);
        Assert.Equal(1, loaded.Map[1].LD[5].State);
        // Name and Type come from the built-in level table and were not edited. Index 5 of map 1
        // is sce18 (12 + 5 + 1).
        Assert.Equal("sce18", loaded.Map[1].LD[5].LevelName);
        Assert.Equal(1, loaded.Map[1].LD[5].Type);

    }

    [Fact]
    public void UnlockLevelKeepsThreeOpenUnstarredLevels()
    {
        StartScene.Start();
        ManageData gd = Get<ManageData>("MapData");
        // With no stars, levels 0 to 2 already count as three open, unstarred levels, so level 3
        // stays closed. After levels 0 and 1 are starred, only level 2 remains, so levels 3 and 4
        // open and level 5 does not.
        gd.UnlockLevel(0, 3);
        Assert.Equal(0, gd.Map[0].LD[3].State);
        gd.Map[0].LD[0].Star = 2;
        gd.Map[0].LD[1].Star = 1;
        gd.UnlockLevel(0, 3);
        Assert.Equal(new[] { 1, 1, 0 }, new[] { gd.Map[0].LD[3].State, gd.Map[0].LD[4].State, gd.Map[0].LD[5].State });
    }

    [Fact]
    public void SoundPlaysByItsSwitchAndClearsFinishedCopies()
    {
        StartScene.Start();
        Sound sd = Get<Sound>("ManSound");
        ManageData gd = Get<ManageData>("MapData");
        int copies = sd.transform.childCount;
        gd.EnableSound = 0;
        // With sound off, the one-shot adds no child copy. With music off, the loop does not
        // start.
        sd.PlaySource("button", false, 1);
        Assert.Equal(copies, sd.transform.childCount);
        gd.EnableMusic = 0;
        sd.PlaySource("scebg", true, 2);
        Assert.False(sd.isPlaying("scebg"));

        gd.EnableSound = 1;
        sd.PlaySource("button", false, 1);
        Assert.True(sd.isPlaying("button"));
        sd.StopPlay("start");
        Assert.False(sd.isPlaying("start"));
        // Once the one-shot has finished and "start" has been stopped, a second of frames clears
        // every child copy.
        Player.Frames(1f);
        Assert.False(sd.isPlaying("button"));
        Assert.Equal(0, sd.transform.childCount);
    }
}

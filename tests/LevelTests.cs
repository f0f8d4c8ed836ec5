using UnityEngine;
using Xunit;

/// <summary>Jobs 8, 9 and 10: playing a level, the hint overlay and the level result.</summary>
public class LevelTests
{
    /// <summary>
    /// Releases the pointer after StartScene.PressAt and runs one frame, so that frame's Input
    /// reads the button as let go.
    /// </summary>
    static void TapAt(float x, float y)
    {
        StartScene.PressAt(x, y);
        Player.held = false;
        Player.Frame();
    }

    /// <summary>
    /// Scene names are one-based while CurrentLevel is zero-based: level 1 opens "sce2", the scene
    /// the replay check in the first test expects.
    /// </summary>
    static void OpenLevel(int level)
    {
        Scenes.Start();
        Scenes.Data.CurrentLevel = level;
        Scenes.Open("sce" + (level + 1));
    }

    [Fact]
    public void TappingAPlateSendsItsIdsToItsListeners()
    {
        OpenLevel(1);
        // Breaking Plate1 frees the ball: a breakForce of 0 lets its joint give way at once, and
        // the rope and plate are both removed.
        StartScene.Tap("Plate1");
        GameObject ball = GameObject.Find("Ball");
        Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, ball.GetComponent<Rigidbody>().constraints);
        Assert.Equal(0, ball.GetComponent<FixedJoint>().breakForce);
        Assert.Null(GameObject.Find("Rope"));
        Assert.Null(GameObject.Find("Plate1"));
        Assert.Equal(-10, GameObject.Find("PlateParticle(Clone)").transform.position.z);

        // Replay rebuilds the same scene, so a fresh Plate1 is found again.
        StartScene.Tap("ReplayButton");
        Assert.Equal("sce2", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("Plate1"));
        // With paid not set, the hint button only logs an order and opens no overlay.
        StartScene.Tap("HintsButton");
        Assert.Contains("OrderLevelHint", MenuTests.Calls);
        Assert.Null(GameObject.Find("HintBg"));
        StartScene.Tap("MenuButton");
        Assert.Equal("smalllevel", Application.loadedLevelName);
    }

    [Fact]
    public void ListenersAnswerOnlyTheirSenderAndId()
    {
        OpenLevel(1);
        Click cks = GameObject.Find("Main Camera").GetComponent<Click>();
        GameObject ball = GameObject.Find("Ball");
        // None of these messages, nor the tap below, reaches a matching listener. Corner is sent
        // id 2 and Plate1 id 3, so the ball's joint stays unbreakable (breakForce infinity), its
        // body stays unconstrained and the rope stays.
        cks.OnJointMes(GameObject.Find("Corner"), 2, Vector3.zero);
        cks.OnJointMes(GameObject.Find("Plate1"), 3, Vector3.zero);
        cks.OnJointMes(ball, 1, Vector3.zero);
        TapAt(0, -200);
        Assert.Equal(float.PositiveInfinity, ball.GetComponent<FixedJoint>().breakForce);
        Assert.Equal(RigidbodyConstraints.None, ball.GetComponent<Rigidbody>().constraints);
        Assert.NotNull(GameObject.Find("Rope"));
        // Corner with id 1 matches, so the ball's constraints change, yet Corner itself is still
        // found afterwards.
        cks.OnJointMes(GameObject.Find("Corner"), 1, Vector3.zero);
        Assert.NotEqual(RigidbodyConstraints.None, ball.GetComponent<Rigidbody>().constraints);
        Assert.NotNull(GameObject.Find("Corner"));
    }

    /// <summary>
    /// Each row sets Corner's mType and taps one of four points around x 150, y 0. Type 1 breaks at
    /// (190,-40) and type 3 at (110,40), the opposite corner. Type 2 breaks at (110,-40) and type 4
    /// at (190,40). Type 5 is tried at one point only, where it does not break.
    /// </summary>
    [Theory]
    [InlineData(1, 190, -40, true)]
    [InlineData(1, 110, 40, false)]
    [InlineData(3, 110, 40, true)]
    [InlineData(3, 190, -40, false)]
    [InlineData(2, 110, -40, true)]
    [InlineData(4, 110, -40, false)]
    [InlineData(4, 190, 40, true)]
    [InlineData(5, 190, -40, false)]
    public void ACornerPlateBreaksOnlyOnItsSide(int side, float x, float y, bool breaks)
    {
        OpenLevel(1);
        GameObject.Find("Corner").GetComponent<PlateCheck>().mType = side;
        TapAt(x, y);
        Assert.Equal(breaks, GameObject.Find("Corner") == null);
        // Breaking also constrains the ball, so both checks agree with the same expected value.
        Assert.Equal(breaks, GameObject.Find("Ball").GetComponent<Rigidbody>().constraints != RigidbodyConstraints.None);
    }

    [Fact]
    public void ABoughtHintReloadsWithTheOverlayAndStepsThroughIt()
    {
        OpenLevel(1);
        // 7.2 s is about 216 frames; by then the hint button carries a tween, and about 63 frames
        // later the hint particles have emitted 10.
        Player.Frames(7.2f);
        Assert.NotNull(GameObject.Find("HintsButton").GetComponent<iTween>());
        Player.Frames(2.1f);
        Assert.Equal(10, GameObject.Find("HintPs").GetComponent<ParticleSystem>().emitted);

        UnityPlayer.currentActivity.paid = true;
        StartScene.Tap("HintsButton");
        // The extra frame lets a LoadLevel queued by the tap run, since a queued level loads only
        // at a frame's end. StartAd(3) is then logged, the button is gone and the backdrop is 480
        // wide, the stub screen's width.
        Player.Frame();
        Assert.Contains("StartAd(3)", MenuTests.Calls);
        Assert.Null(GameObject.Find("HintsButton"));
        Assert.Equal(480, GameObject.Find("HintBg").GetComponent<exSprite>().width, 2);
        HintMan hint = GameObject.Find("HintMan").GetComponent<HintMan>();
        Assert.Equal(0, MMScript.mmstatic.isDisplayHint());

        // HintOver sent as a message and HintOver called directly advance the same steps. After
        // 0.6 s, about 18 frames, the pointer sits at local (93,-77,0).
        hint.gameObject.SendMessage("HintOver");
        Assert.True(GameObject.Find("Step1").active);
        Assert.NotNull(GameObject.Find("Step1").GetComponent<iTween>());
        Player.Frames(0.6f);
        Assert.Equal(new Vector3(93, -77, 0).ToString(), hint.AniObj.transform.localPosition.ToString());
        // An empty name asks whether any clip plays, since exSpriteAnimation.IsPlaying treats
        // string.Empty as matching every clip.
        Assert.True(hint.AniObj.GetComponent<exSpriteAnimation>().IsPlaying(""));
        hint.HintOver();
        Assert.True(GameObject.Find("Step2").active);
        hint.HintOver();
        Assert.False(hint.AniObj.renderer.enabled);
        // Advanced on past the last step, it stays hidden.
        hint.HintOver();
        hint.HintOver();
        Assert.False(hint.AniObj.renderer.enabled);

        // Stopping undoes the overlay: the backdrop goes, the button returns and StartAd(1) is the
        // last logged call.
        hint.StopDisplay();
        Assert.Null(GameObject.Find("HintBg"));
        Assert.NotNull(GameObject.Find("HintsButton"));
        Assert.Equal("StartAd(1)", MenuTests.Calls[MenuTests.Calls.Count - 1]);

        // Saved hidden and opened by another script before its Start has run, the overlay still asks for its ad.
        Player.Load("sce2");
        hint = GameObject.Find("HintMan").GetComponent<HintMan>();
        hint.BgObj.active = false;
        hint.StartDisplay();
        Assert.Equal("StartAd(3)", MenuTests.Calls[MenuTests.Calls.Count - 1]);
    }

    [Fact]
    public void AHintIsBoughtForItsOwnMapsLevel()
    {
        Scenes.Start();
        Scenes.Data.CurrentMap = 2;
        Scenes.Data.CurrentLevel = 9;
        // Scene numbers run on across maps at 12 levels each: map 2, level 9 is 2*12+9+1 = 34,
        // just as map 0, level 9 opens sce10 below.
        Scenes.Open("sce34");
        UnityPlayer.currentActivity.paid = true;
        StartScene.Tap("HintsButton");
        Player.Frame();
        // When paid, the tap logs exactly one order and the overlay opens.
        Assert.Single(MenuTests.Calls, "OrderLevelHint");
        Assert.NotNull(GameObject.Find("HintBg"));

        UnityPlayer.currentActivity.paid = false;
        Scenes.Data.CurrentMap = 0;
        Scenes.Open("sce10");
        StartScene.Tap("HintsButton");
        // Unpaid on map 0, the same level index orders a second time and opens nothing.
        Assert.Equal(2, MenuTests.Calls.FindAll(c => c == "OrderLevelHint").Count);
        Assert.Null(GameObject.Find("HintBg"));

        Scenes.Data.CurrentMap = 2;
        Scenes.Open("sce34");
        StartScene.Tap("HintsButton");
        Player.Frame();
        // Back on map 2, level 9, the overlay opens with no new order even though paid is now
        // false, so the purchase counts only for that map's level.
        Assert.Equal(2, MenuTests.Calls.FindAll(c => c == "OrderLevelHint").Count);
        Assert.NotNull(GameObject.Find("HintBg"));
    }

    /// <summary>
    /// Sets up a finished level with its stars, this run's score and a best of 500, then opens the
    /// result scene. The following level is unlocked with State 1, capped at index 11, the last of
    /// a map's twelve, so finishing level 11 marks itself.
    /// </summary>
    static ManageData.LevelData Finish(int map, int level, int star, int score)
    {
        Scenes.Start();
        ManageData gd = Scenes.Data;
        gd.CurrentMap = map;
        gd.CurrentLevel = level;
        ManageData.LevelData ld = gd.Map[map].LD[level];
        ld.Star = star;
        ld.CurrentScore = score;
        ld.BestScore = 500;
        gd.Map[map].LD[System.Math.Min(level + 1, 11)].State = 1;
        Scenes.Open("result");
        return ld;
    }

    [Fact]
    public void ResultShowsStarsAndScoresThenGoesToTheNextLevel()
    {
        ManageData.LevelData ld = Finish(0, 1, 3, 1234);
        // A run of 1234 beats the stored 500, so the result scene raises BestScore to it.
        Assert.Equal(1234, ld.BestScore);
        Assert.Equal("lcf_panel_win", StartScene.Sprite("LevPanel"));
        // The display is one-based: level index 1 shows as the digits 0 and 2, and map 0 shows as
        // 1.
        Assert.Equal(new[] { "nums1_0", "nums1_2", "nums1_1" }, new[] { StartScene.Sprite("LevNum1"), StartScene.Sprite("LevNum2"), StartScene.Sprite("LevMNum") });
        // These sprites hold the fourth and first digits of 1234.
        Assert.Equal("nums2_4", StartScene.Sprite("LevBNum4"));
        Assert.Equal("nums2_1", StartScene.Sprite("LevSNum1"));
        Assert.True(GameObject.Find("LevStar1").active);
        // LevStar2 is not found until LevStar1 has sent starover, so the loop below reveals the
        // stars in turn.
        Assert.Null(GameObject.Find("LevStar2"));

        // Input waits for the stars.
        StartScene.Tap("NextButton");
        Assert.Equal("result", Application.loadedLevelName);
        for (int i = 1; i <= 3; i++)
        {
            GameObject.Find("LevStar" + i).SendMessage("starover");
            Player.Frame();
        }
        Assert.True(GameObject.Find("LevStar3").active);
        Assert.True(GameObject.Find("Particle System Right B21").GetComponent<ParticleEmitter>().emit);
        StartScene.Tap("NextButton");
        // Next sets CurrentLevel to 2 at once, but the scene changes later; a second of frames
        // brings sce3, level 2 plus one.
        Assert.Equal(2, Scenes.Data.CurrentLevel);
        Player.Frames(1f);
        Assert.Equal("sce3", Application.loadedLevelName);
    }

    [Fact]
    public void AFailedLevelRetriesOrGoesToTheMenu()
    {
        // With zero stars and 300 below the best of 500, the failed panel shows and no best-score
        // digit is found.
        Finish(0, 1, 0, 300);
        Assert.Equal("lcf_panel_failed", StartScene.Sprite("LevPanel"));
        Assert.Null(GameObject.Find("LevBNum4"));
        StartScene.Tap("RetryButton");
        Player.Frames(1f);
        Assert.Equal("sce2", Application.loadedLevelName);

        Finish(0, 1, 0, 300);
        // A press with no release leaves LevMenu down, with state 1 and the down sprite; the
        // release frame that follows acts on it.
        StartScene.PressAt(0, -250);
        Assert.Equal(1, GameObject.Find("LevMenu").GetComponent<ButtonMy>().state);
        Assert.Equal("lcf_btn_menu_down", StartScene.Sprite("LevMenu"));
        Player.held = false;
        Player.Frame();
        Assert.Equal("smalllevel", Application.loadedLevelName);
    }

    [Fact]
    public void NextAsksForTheFruitPackOrMovesOnAMap()
    {
        // Next from level index 4 on map 0 stops at a prompt on button layer 2. Below, index 3
        // goes straight on to sce5, that is 3+2.
        Finish(0, 4, 0, 100);
        StartScene.Tap("NextButton");
        Assert.True(GameObject.Find("ZhenOkLevel").active);
        Assert.Equal(2, MMScript.mmstatic.GetButLayer());
        // Confirming logs OrderFruit but leaves the prompt up at layer 2; Cancel is then checked
        // against the data and sound held from before.
        StartScene.Tap("ZhenOkLevel");
        Assert.Contains("OrderFruit", MenuTests.Calls);
        Assert.Equal(2, MMScript.mmstatic.GetButLayer());
        Assert.True(GameObject.Find("ZhenOkLevel").active);
        ManageData data = Scenes.Data;
        StartScene.Tap("ZhenCancelLevel");
        Scenes.AssertBackAtStart(data, MenuTests.Get<Sound>("ManSound"));

        Finish(0, 3, 0, 100);
        StartScene.Tap("NextButton");
        Player.Frames(1f);
        Assert.Equal("sce5", Application.loadedLevelName);

        Finish(1, 11, 0, 100);
        // Finish's cap kept its unlock at map 1's index 11, so map 2's first level is unlocked
        // here and the result scene reopened to read it. Next then goes to biglevel with map 2,
        // level 0.
        Scenes.Data.Map[2].LD[0].State = 1;
        Scenes.Open("result");
        StartScene.Tap("NextButton");
        Assert.Equal("biglevel", Application.loadedLevelName);
        Assert.Equal(2, Scenes.Data.CurrentMap);
        Assert.Equal(0, Scenes.Data.CurrentLevel);

        // A locked next level hides Next and centres Retry.
        Finish(0, 2, 0, 100);
        Scenes.Data.Map[0].LD[3].State = 0;
        Scenes.Open("result");
        Assert.Null(GameObject.Find("NextButton"));
        Assert.Equal(0, GameObject.Find("RetryButton").transform.position.x);
        StartScene.Tap("LevMenu");
        Assert.Equal("smalllevel", Application.loadedLevelName);
    }

    [Fact]
    public void TheRateDialogAsksForARating()
    {
        Finish(0, 1, 0, 100);
        // A bRate of 0 lets Deactivelevel open the rate dialog; Yes logs StartRateDlg(10000), sets
        // bRate to 1 and removes RateMan.
        Scenes.Data.bRate = 0;
        GameObject.Find("Main Camera").SendMessage("Deactivelevel");
        Assert.True(GameObject.Find("ButtonYes").active);
        StartScene.Tap("ButtonYes");
        Assert.Contains("StartRateDlg(10000)", MenuTests.Calls);
        Assert.Equal(1, Scenes.Data.bRate);
        Assert.Null(GameObject.Find("RateMan"));

        GameObject.Find("Main Camera").SendMessage("Deactivelevel");
        int calls = MenuTests.Calls.Count;
        // No closes the dialog without logging a call and stays on the result scene.
        StartScene.Tap("ButtonNO");
        Assert.Null(GameObject.Find("ButtonNO"));
        Assert.Equal(calls, MenuTests.Calls.Count);
        Assert.Equal("result", Application.loadedLevelName);
    }
}

using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Jobs 1-4 and 12-13: the start scene as the example builds it, played through taps.</summary>
public class MenuTests
{
    static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void FirstRunSavesProgressAndShowsTheMenu()
    {
        StartScene.Start();
        Assert.Equal(1, PlayerPrefs.GetInt("DinoMapData"));
        Assert.Equal(2, PlayerPrefs.GetInt("DinoMapData_0_MapState"));
        Assert.Equal(1, PlayerPrefs.GetInt("DinoMapData_0_LD_2_State"));
        Assert.Equal(0, PlayerPrefs.GetInt("DinoMapData_0_LD_3_State"));
        Assert.Equal("sce1", PlayerPrefs.GetString("DinoMapData_0_LD_0_LevelName"));
        Assert.Equal("sce36", PlayerPrefs.GetString("DinoMapData_2_LD_11_LevelName"));
        Assert.Equal("nums4_0", StartScene.Sprite("StarNum1"));
        Assert.Null(GameObject.Find("StarNum2"));
        Assert.Equal("m_btn_BGM_up", StartScene.Sprite("SoundButton"));
        Assert.Equal("m_btn_soundeffect_up", StartScene.Sprite("MusicButton"));
        Assert.Equal(new[] { "StartAd(2)", "InitJiFei" }, UnityPlayer.currentActivity.calls);
        Assert.Equal(2, MMScript.mmstatic.bInitState);
        Assert.True(Get<exSpriteAnimation>("FoodAnim").IsPlaying("food1") || StartScene.Sprite("FoodAnim") == "food1_3");
        Assert.Null(GameObject.Find("FoodTips"));
    }
}

// Stand-in for the app's Android side: com/unity3d/player/UnityPlayer and the game's activity
// com/eltania/phisics/dinocn/Action_DinoActivity. Ads, billing, rating and sharing are not rebuilt: each call is
// recorded for the host to print or a test to read. Billing answers "MMObj" as UnitySendMessage would: unpaid,
// unless a test's own call sets paid.
using System.Collections.Generic;
using UnityEngine;

public static class UnityPlayer
{
    public static Action_DinoActivity currentActivity = new Action_DinoActivity();
}

public class Action_DinoActivity
{
    public List<string> calls = new List<string>();
    public bool paid;

    public void StartAd(int pos)
    {
        calls.Add("StartAd(" + pos + ")");
    }

    public void EndAd()
    {
        calls.Add("EndAd");
    }

    public void StartGameAd()
    {
        calls.Add("StartGameAd");
    }

    public void adsplashActivty()
    {
        calls.Add("adsplashActivty");
    }

    public void gaShowMoreGame()
    {
        calls.Add("gaShowMoreGame");
    }

    public void ShareApp()
    {
        calls.Add("ShareApp");
    }

    public bool StartRateDlg(int code)
    {
        calls.Add("StartRateDlg(" + code + ")");
        return true;
    }

    public void InitJiFei()
    {
        calls.Add("InitJiFei");
        GameObject.Find("MMObj").SendMessage("onInitFinish", "100");
    }

    public void OrderFruit()
    {
        Order("OrderFruit");
    }

    public void OrderLevelHint()
    {
        Order("OrderLevelHint");
    }

    public void OrderUnlock2()
    {
        Order("OrderUnlock2");
    }

    public void OrderUnlock3()
    {
        Order("OrderUnlock3");
    }

    public void OrderBigHint()
    {
        Order("OrderBigHint");
    }

    private void Order(string item)
    {
        calls.Add(item);
        GameObject mm = GameObject.Find("MMObj");
        if (paid)
        {
            mm.SendMessage("onSendBuyFinish", item);
            mm.SendMessage("onBuyFinishSucces", item);
        }
        else
        {
            mm.SendMessage("onBuyFinishFail", item);
        }
    }
}

// Stand-in for the distribution channels' ad SDKs (not the SDKs): it reports the channel and prints
// each ad request; no ad is shown and no reward comes back, as on a machine with no ad network.
using System;
using UnityEngine;

public class SDKManager
{
    private static SDKManager instance;

    /// <summary>MI, OPPO, VIVO, TOUTIAO, HUAWEI or TAPTAP from GAME_CHANNEL; OTHER when unset.</summary>
    public string channel = Environment.GetEnvironmentVariable("GAME_CHANNEL") ?? "OTHER";

    public string videoState;

    public int FreeSkipTimes;
    public int FreeFireTimes;
    public int FreeIceTimes;
    public int FreeCoinTimes;

    public static SDKManager GetInstance()
    {
        return instance ?? (instance = new SDKManager());
    }

    public void AdShowRequest_Unity(int type, int id)
    {
        Debug.Log("Ad request " + type + ", " + id + " on " + channel + ": no ad network, no ad shown");
    }

    public void ShowMIRewardVideoAD()
    {
        Debug.Log("Reward video on MI: no ad network, no ad shown");
    }

    public void ShowV3RewardVideoAD()
    {
        Debug.Log("Reward video on " + channel + ": no ad network, no ad shown");
    }

    public void ShowV3InterAD()
    {
        Debug.Log("Interstitial ad on " + channel + ": no ad network, no ad shown");
    }

    public void Quit_Unity()
    {
        Application.Quit();
    }
}

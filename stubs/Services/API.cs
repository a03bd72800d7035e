// Stand-in for the full-screen ad and remote settings service (not the service): no ad is shown,
// and the remote settings come from the environment.
using System;
using UnityEngine;

public class API : SingletonMonoBehaviour<API>
{
    public class RemoteSettings
    {
        /// <summary>The home screen's snow, on when SNOWFALL is 1.</summary>
        public bool snowFall = Environment.GetEnvironmentVariable("SNOWFALL") == "1";
    }

    public RemoteSettings ApiInfor = new RemoteSettings();

    /// <summary>Nothing is ever bought here, so ads are never removed.</summary>
    public static bool IsRemoveAds
    {
        get { return false; }
    }

    public void ShowFull(Action<bool> callback)
    {
        Debug.Log("Full-screen ad: no ad network, no ad shown");
        callback(false);
    }
}

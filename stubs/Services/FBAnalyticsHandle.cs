// Stand-in for the analytics and rating service (not the service): it prints what it would open.
using UnityEngine;

public static class FBAnalyticsHandle
{
    public static void RateGame()
    {
        Debug.Log("Rating page would open");
    }
}

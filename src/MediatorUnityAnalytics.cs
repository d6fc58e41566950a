/*
 * Sends a TimerFirstMinutes custom analytics event that carries the elapsed seconds under the key
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class MediatorUnityAnalytics
{
    public static void TimerFirstMinutes(int seconds)
    {
        Analytics.CustomEvent("TimerFirstMinutes", new Dictionary<string, object> { { "seconds", seconds } });
    }
}

// Stand-in for the AppsFlyer analytics SDK: nothing is sent; events are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }

    public static void setAppID(string appleAppId) { }

    public static void init(string devKey, string callbackObject) { }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer: " + eventName + " " + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)));
    }
}

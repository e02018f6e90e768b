// Stand-in for the AppLovin plug-in: shows no ads, logs tracked events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppLovin
{
    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin: initialized, no ads");
    }

    public static void TrackEvent(string eventName, IDictionary<string, string> parameters)
    {
        Debug.Log("AppLovin event: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}

// Stand-in for KHD's Flurry Analytics wrapper: events are logged and kept in a list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
    {
        // Every event logged, with its parameters, in order (tests may read or clear it).
        public static readonly List<string> LoggedEvents = new List<string>();

        public void LogEvent(string eventName)
        {
            Record(eventName);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            Record(eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        }

        static void Record(string line)
        {
            LoggedEvents.Add(line);
            Debug.Log("Flurry: " + line);
        }
    }
}

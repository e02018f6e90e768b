// Stand-in for the Heyzap ads SDK entry point: no ad network is reachable, so nothing is ever
// fetched. Also holds the playback used when a test makes an ad available.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        static readonly List<Action> playing = new List<Action>();

        public static void Start(string publisher_id, int options)
        {
            Debug.Log("Heyzap: started (options " + options + "), no ad network");
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Heyzap: mediation test suite has no networks to show");
        }

        // Test hook: stop ads being played and forget availability and listeners.
        public static void TestReset()
        {
            foreach (Action tick in playing)
            {
                EngineHost.onFrame -= tick;
            }
            playing.Clear();
            HZInterstitialAd.TestReset();
            HZIncentivizedAd.TestReset();
        }

        // Plays an ad as the device would: each step's states reach the listener on its own later frame.
        internal static void Play(Action<string> raise, params string[][] steps)
        {
            int next = 0;
            Action tick = null;
            tick = () =>
            {
                string[] states = steps[next++];
                if (next == steps.Length)
                {
                    EngineHost.onFrame -= tick;
                    playing.Remove(tick);
                }
                foreach (string state in states)
                {
                    raise(state);
                }
            };
            playing.Add(tick);
            EngineHost.onFrame += tick;
        }
    }
}

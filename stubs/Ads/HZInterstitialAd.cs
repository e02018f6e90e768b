// Stand-in for Heyzap's interstitial ad: never available unless a test makes one available.
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        public static int FetchCount;
        static bool available;
        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        // No network: the request never completes (no callback).
        public static void Fetch()
        {
            FetchCount++;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        // Plays the available ad: "show" on the next frame, "hide" on the one after; else nothing.
        public static void Show()
        {
            if (!available)
            {
                return;
            }
            available = false;
            HeyzapAds.Play(Raise, new[] { "show" }, new[] { "hide" });
        }

        // Test hook: an ad has loaded; the listener hears "available" at once.
        public static void TestMakeAvailable()
        {
            available = true;
            Raise("available");
        }

        public static void TestReset()
        {
            available = false;
            listener = null;
            FetchCount = 0;
        }

        static void Raise(string state)
        {
            if (listener != null)
            {
                listener(state, "default");
            }
        }
    }
}

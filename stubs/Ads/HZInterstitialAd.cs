// Stand-in for Heyzap's interstitial ad: never available unless a test makes one available (see AdUnit).
namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static readonly AdUnit ad = new AdUnit("hide");

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            ad.listener = (state, tag) => displayListener(state, tag);
        }

        // No network: the request never completes (no callback).
        public static void Fetch()
        {
        }

        public static bool IsAvailable()
        {
            return ad.IsAvailable();
        }

        public static void Show()
        {
            ad.Show();
        }

        public static void TestMakeAvailable()
        {
            ad.MakeAvailable();
        }

        public static void TestReset()
        {
            ad.Reset();
        }
    }
}

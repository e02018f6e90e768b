// Stand-in helper for Heyzap's two ad types: whether an ad has loaded, and playing it to the
// listener ("show" on the next frame, then the ad type's closing states on the frame after).
namespace Heyzap
{
    internal class AdUnit
    {
        bool available;
        readonly string[] closing;

        public System.Action<string, string> listener;

        public AdUnit(params string[] closing)
        {
            this.closing = closing;
        }

        public bool IsAvailable()
        {
            return available;
        }

        // With no ad loaded, nothing happens.
        public void Show()
        {
            if (!available)
            {
                return;
            }
            available = false;
            HeyzapAds.Play(Raise, new[] { "show" }, closing);
        }

        // Test hook: an ad has loaded; the listener hears "available" at once.
        public void MakeAvailable()
        {
            available = true;
            Raise("available");
        }

        public void Reset()
        {
            available = false;
            listener = null;
        }

        void Raise(string state)
        {
            if (listener != null)
            {
                listener(state, "default");
            }
        }
    }
}

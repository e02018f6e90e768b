// Stand-in for Unity's AudioSource: nothing is heard; plays are recorded (lastPlayed) so the
// host and tests can see them.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public float pitch = 1f;

        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            lastPlayed = clip;
        }
    }
}

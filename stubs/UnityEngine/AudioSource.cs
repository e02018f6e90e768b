// Stand-in for Unity's AudioSource: nothing is heard; plays are recorded (lastPlayed, playCount,
// lastVolume) so the host and tests can see them. A played clip counts as playing for its length
// in simulated time.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public AudioClip clip;

        public AudioClip lastPlayed;
        public int playCount;
        public float lastVolume;

        float endTime = float.NegativeInfinity;

        public bool isPlaying
        {
            get { return Time.time < endTime; }
        }

        public void Play()
        {
            if (clip != null)
            {
                Record(clip, 1f);
                endTime = loop ? float.PositiveInfinity : Time.time + clip.length / System.Math.Max(pitch, 0.01f);
            }
        }

        public void Stop()
        {
            endTime = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Record(clip, volumeScale);
        }

        void Record(AudioClip played, float volumeScale)
        {
            lastPlayed = played;
            lastVolume = volume * volumeScale;
            playCount++;
        }
    }
}

// Stand-in for the Sound Manager asset: a global sound volume, and managed one-shot plays that
// go through the AudioSource at that volume.
using UnityEngine;

public static class SoundManager
{
    public static float SoundVolume = 1f;
}

public static class SoundManagerExtensions
{
    public static void PlayOneShotSoundManaged(this AudioSource source, AudioClip clip)
    {
        source.PlayOneShot(clip, SoundManager.SoundVolume);
    }
}

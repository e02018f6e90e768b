/*
 * Loads a fixed set of sound clips from Resources and plays them through one shared AudioSource
 * from static methods, optionally vibrating first according to a saved haptics level. Start fills
 * every static field, so an instance must have started before any Play method is called. Volume
 * and haptics are read from PlayerPrefs at start and written back whenever they are set.
 */
using UnityEngine;

namespace AUDIO{
	public class AudioManager : MonoBehaviour {

		//declare public static reference
		public static UnityEngine.AudioSource audio;

		public static AudioClip ButtonPress;
		public static AudioClip FoundWord;
		public static AudioClip GameOverInfoIn;
		public static AudioClip GameOverInfoOut;
		public static AudioClip PuzzleSuccess;
		public static AudioClip PuzzleUnlock;
		public static AudioClip TumblerMove;

		/// <summary>
		/// Haptics level, default 2. At 0 every vibration is off. Any value above 0 enables the
		/// button, word, unlock and VibTumblerMove vibrations, while PlayTumblerMove needs a value
		/// above 1.
		/// </summary>
		public static int options_hapticsAmount;

		void Start () {
			options_hapticsAmount = PlayerPrefs.GetInt ("options_hapticsAmount", 2);
			audio = GetComponent<AudioSource> ();
			ButtonPress = Resources.Load ("Sounds/ButtonPress") as AudioClip;
			FoundWord = Resources.Load ("Sounds/FoundWord") as AudioClip;
			GameOverInfoIn = Resources.Load ("Sounds/GameOverInfoIn") as AudioClip;
			GameOverInfoOut = Resources.Load ("Sounds/GameOverInfoOut") as AudioClip;
			PuzzleSuccess = Resources.Load ("Sounds/PuzzleSuccess") as AudioClip;
			PuzzleUnlock = Resources.Load ("Sounds/PuzzleUnlock") as AudioClip;
			TumblerMove = Resources.Load ("Sounds/TumblerMove") as AudioClip;
			// The saved volume (0.8 if never saved) goes through SetVolume, which applies it and
			// also writes it back to PlayerPrefs.
			float vol = PlayerPrefs.GetFloat ("volume", 0.8f);
			SetVolume (vol);
		}

		public static void PlayButtonPress(){
			if (options_hapticsAmount > 0)
				NoodleVibrate.Weak();
			// Every clip shares one source, so the pitch is reset to 1 before each one-shot.
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, ButtonPress);
		}

		public static void PlayFoundWord(){
			if(options_hapticsAmount > 0)
				NoodleVibrate.Strong();
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, FoundWord);
		}

		public static void PlayGameOverInfoIn(){
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, GameOverInfoIn);
		}

		public static void PlayGameOverInfoOut(){
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, GameOverInfoOut);
		}

		public static void PlayPuzzleSuccess(){
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, PuzzleSuccess);
		}

		public static void PlayPuzzleUnlock(){
			if(options_hapticsAmount > 0)
				NoodleVibrate.Notify();
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, PuzzleUnlock);
		}

		public static void PlayTumblerMove() {
			// The higher threshold means that at level 1 the tumbler sound plays with no
			// vibration, while VibTumblerMove still vibrates at that level.
			if (options_hapticsAmount > 1)
				NoodleVibrate.Weak();
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, TumblerMove);
		}

		public static void VibTumblerMove() {
			if (options_hapticsAmount > 0)
				NoodleVibrate.Weak();
		}

		/// <summary>
		/// Plays the tumbler clip with no haptics at all.
		/// </summary>
		public static void PlaySoundUp(){
			audio.pitch = 1.0f;
			SoundManagerExtensions.PlayOneShotSoundManaged(audio, TumblerMove);
		}

		public static void SetVolume(float volume) {
			SoundManager.SoundVolume = volume;

			PlayerPrefs.SetFloat ("volume", volume);
			PlayerPrefs.Save ();
		}

		public static float GetVolume() {
			return SoundManager.SoundVolume;
		}

		/**
		 * Sets the haptic preferences. 0 = off.
		 */
		public static void SetHapticsAmt(int haptics) {
			options_hapticsAmount = haptics;

			PlayerPrefs.SetInt ("options_hapticsAmount", options_hapticsAmount);
			PlayerPrefs.Save ();
		}

		public static int GetHapticsAmt() {
			return options_hapticsAmount;
		}
	}
}

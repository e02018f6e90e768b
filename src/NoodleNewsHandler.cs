/*
 * A persistent object that starts a NoodleNewsClient session at launch and again on every resume.
 * One second after start it shows a creative, but not on the very first launch and not when the
 * "noAds" obscured pref is set.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class NoodleNewsHandler : MonoBehaviour {
	private static bool afterFirstLaunch = false;
	private bool newsStateChanged = false;

	// Use this for initialization
	void Start () {

		DontDestroyOnLoad (this.gameObject);
		NoodleNewsClient.StartSession("google");
		NoodleNewsClient.OnWillShowCreative += OnWillShowCreative;
		NoodleNewsClient.OnDidDismissCreative += OnDidDismissCreative;
		// True only if a coroutine on an earlier run has already stored firstLaunch as 1.
		afterFirstLaunch = PlayerPrefs.GetInt ("firstLaunch", 0) != 0;

		StartCoroutine(ExecuteAfterTime(1));
	}

	IEnumerator ExecuteAfterTime(float time) {
		yield return new WaitForSeconds(time);

		if (afterFirstLaunch && !ObscuredPrefs.GetBool("noAds")) {
			NoodleNewsClient.ShowCreative();	
		}

		// Written after the check, so the very first launch never shows a creative.
		PlayerPrefs.SetInt ("firstLaunch", 1);
	}

	void OnApplicationPause(bool pause) {
		if (pause == false) {
			NoodleNewsClient.StartSession("google");
		}
	}

	public static void moreGames() {
		NoodleNewsClient.ShowMoreGames();
	}

	void OnWillShowCreative(bool shouldMute) {

	}

	void OnDidDismissCreative(bool positiveAction) {

	}
	
	// Update is called once per frame
	void Update () {
	}
}

/*
 * Wraps Google Play Games sign-in, sign-out and achievements, plus a saved auto sign-in
 * preference. Activate configures the platform once, and OpenGooglePlaySignIn calls it before
 * toggling the sign-in state. A successful sign-in marks LocalHighscoreListManager as logged in,
 * refreshes the GamecenterHandler buttons and resubmits pending scores, then asks NoodleIAPHandler
 * to restore purchases. Update watches for the signed-in flag dropping and then turns auto sign-in
 * off.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class NoodleGPGSHandler : MonoBehaviour
{
	public static string autoSignInPref = "Auto Sign-In"; 

	/// <summary>
	/// Guards Activate so the platform is configured only on the first call.
	/// </summary>
	private static bool activated = false;
	/// <summary>
	/// The last seen authentication state, which Update compares against each frame to detect a
	/// change.
	/// </summary>
	private static bool authenticationChange = false;


	public const string LEADERBOARD_NORMAL_ID = "YOUR_LEADERBOARD_NORMAL_ID";

	public const string LEADERBOARD_HARD_ID = "YOUR_LEADERBOARD_HARD_ID";

	public const string LEADERBOARD_ENDLESS_ID = "YOUR_LEADERBOARD_ENDLESS_ID";

	public static NoodleGPGSHandler instance;

	public const string RANKED_NAME = "ranked";
	public const string FREEPLAY_NAME = "freeplay";
	public const string VERSUS_NAME = "versus";
	public const string WEEKLY_NAME = "weekly";
	public const string DAILY_NAME = "daily";

	public void Start() {
		instance = this;
	}

	public static void Activate() {
		if (!activated) {
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();
			activated = true;
		}
	}

	public static void OpenGooglePlaySignIn() {
		Debug.Log ("OpenGooglePlaySignIn ENTER");
		Activate();
		// Acts as a toggle: a signed-in user is signed out and auto sign-in is disabled; otherwise
		// an asynchronous sign-in starts and its callback handles the result.
		if (Social.localUser.authenticated) {
			Debug.Log ("Signing Out!");
			PlayGamesPlatform.Instance.SignOut();
			LocalHighscoreListManager.loggedIntoService = false;
			DontAutoSignIn();
		} 
		else {  
			Debug.Log ("Attempting to Sign in!!!");
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					LocalHighscoreListManager.loggedIntoService = true;
					LocalHighscoreListManager.SetServiceInfo(Social.localUser.userName, Social.localUser.userName, "android");
					GamecenterHandler.instance.setupGCShowingButtons();
					GamecenterHandler.instance.localScores.checkForScoresToReSubmit();
					Debug.Log("Success!!!!!");
					Debug.Log("Social.localUser.authenticated: " + Social.localUser.authenticated);
					Social.LoadAchievements (achievements => {
						foreach(IAchievement achievement in achievements) {
							if(achievement.completed) {
							}
						}
					});
					NoodleIAPHandler.instance.restore();
					DoAutoSignIn();
				}
				else {
					DontAutoSignIn();
				}
			});
		}
		// Set from the state at the moment this method returns; after that, Update keeps it
		// current.
		authenticationChange = Social.localUser.authenticated;
		Debug.Log ("OpenGooglePlaySignIn EXIT");
	}

	public static void DontAutoSignIn() {
		// The key holding 1 means do not auto sign in. DoAutoSignIn deletes the key, so
		// ShouldAutoLogin falls back to the default 0 and returns true.
		PlayerPrefs.SetInt(autoSignInPref, 1);
	}
	
	public static void DoAutoSignIn() {
		PlayerPrefs.DeleteKey(autoSignInPref);
	}
	
	public static bool ShouldAutoLogin() {
		return (PlayerPrefs.GetInt(autoSignInPref, 0) == 0);
	}

	public static bool isLoggedIn() {
		return Social.localUser.authenticated;
	}

	public static string getDisplayName() {
		return PlayGamesPlatform.Instance.GetUserDisplayName();
	}
	
	public static string getUserId() {
		return PlayGamesPlatform.Instance.GetUserId();
	}

	public static void Achieve(string id) {
		Debug.Log ("Achieve: " + id);
		Social.ReportProgress(id, 100.0f, (bool success) => {
			Debug.Log("Success: " + success);
		});
	}


	#region Update

	void Update() {
	
		// Only a change from signed in to signed out does any work. For example, after a
		// successful sign-in the session ends; if auto sign-in was still on, the pref is set to 1
		// and loggedIntoService becomes false.
		if(Social.localUser.authenticated && Social.localUser.authenticated != authenticationChange) {
			authenticationChange = true;
		} else if(Social.localUser.authenticated != authenticationChange) {
			authenticationChange = false;

			if(ShouldAutoLogin()) {
				DontAutoSignIn();
				LocalHighscoreListManager.loggedIntoService = false;
			}
		}
	}

	#endregion
}

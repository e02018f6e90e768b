/*
 * Asks for a store review through EtceteraAndroid once at least five puzzles have been solved.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Prime31;
using UnityEngine;


public class NoodleReviewRequest : MonoBehaviour {
	private static int daysBetweenReviews = 1;
	private static int completedPuzzlesBeforeReview = 5;
	private static int launchesUntilReview;

	public static void Request() {
		// A missing count reads as -1, so no request is made until the saved total is 5 or more.
		if (ObscuredPrefs.GetInt ("TotalPuzzlesSolved", -1) >= completedPuzzlesBeforeReview) {
			EtceteraAndroid.askForReview(launchesUntilReview, 0, 24 * daysBetweenReviews,   "Enjoying Typeshift?", "Enjoying Typeshift?", false );
		}
	}


}

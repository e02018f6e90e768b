/*
 * Opens the Heyzap mediation test suite on every tenth call to tap, then resets the count.
 */
using UnityEngine;
using Heyzap;

public class NoodleTestSuiteButton : MonoBehaviour {
	private int taps;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void tap() {
		taps++;

		if (taps == 10) {
			taps = 0;
			HeyzapAds.ShowMediationTestSuite ();
		}
	}
}

/*
 * Every frame, sets the attached TextMeshPro label to the sign-in or sign-out wording, depending
 * on NoodleGPGSHandler.isLoggedIn.
 */
using UnityEngine;
using TMPro;

public class NoodleSignedInTextSwitcher : MonoBehaviour {
	private TextMeshProUGUI t;
	// Use this for initialization
	void Start () {
		t = GetComponent<TextMeshProUGUI> ();
	}

	// Update is called once per frame
	void Update () {
		if (t != null) {
			if (NoodleGPGSHandler.isLoggedIn ()) {
				t.text = "Google Play Sign Out";
			} else {
				t.text = "Google Play Sign In";
			}
		}
	}
}

/*
 * Keeps one persistent instance that routes the Escape (Android back) key to the most recently
 * pushed callback. Screens push a delegate when they open and call PopStack when they close. A
 * back press runs the top delegate without removing it, and on an empty stack it sends the app to
 * the background instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoodleBackHandler : MonoBehaviour {

	public delegate void BackDelegate();

	public bool backEnabled = true;

	private Stack<BackDelegate> backStack;

	public static NoodleBackHandler instance;


	void InitBackHandler () {
		instance = this;
		backStack = new Stack<BackDelegate>();
	}

	public void PushToBackStack(BackDelegate newDelegate) {
		backStack.Push(newDelegate);
		Debug.Log ("PUSH back stack: " + backStack.Count);
	}

	public BackDelegate PeekBackStack() {
		if (backStack.Count > 0) {
			return backStack.Peek();
		}
		return null;
	}

	void BackPressed() {
		//check the backStack variable
		Debug.Log ("BackPressed: " + backStack.Count);
		// This uses Peek, not Pop, so the delegate stays on the stack; the code it runs must call
		// PopStack, or the next back press calls it again.
		if (backStack.Count > 0) {
			BackDelegate topDelegate = backStack.Peek();
			if (topDelegate != null) {
				topDelegate ();
			}
		} else {
			// do nothing 
		}
	}

	public void ClearStack() {
		backStack.Clear ();
	}

	public void PopStack() {
		if (backStack.Count > 0) {
			backStack.Pop();
		}
		Debug.Log ("POP back stack: " + backStack.Count);
	}

	void Awake() {
		// This runs before the duplicate check, so a second copy also survives scene loads until
		// the Destroy below removes it.
		DontDestroyOnLoad(this.gameObject);
		if (instance == null) {
			InitBackHandler();
		}
		else {
			Destroy(this.gameObject);
		}
	}


	void Update() {
		// if we are on an android device and the back button is pressed 
		if (Input.GetKeyUp(KeyCode.Escape) && this.backEnabled == true) {
			//check the backStack variable
			if (this.backStack.Count == 0) {
				// With an empty stack the current Android activity is moved to the back rather
				// than finished, so the app keeps running.
				AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
				activity.Call<bool>("moveTaskToBack", true);
			} else {				
				BackPressed();
			}
		}
	}
}

/*
 * Static haptic presets that forward to Vibration. The single-pulse methods pass larger values for
 * stronger effects, and Notify passes a pattern array.
 */
using UnityEngine;

public class NoodleVibrate {
	public static void VeryStrong() {
		Vibration.Vibrate(16);
	}
	public static void Strong() {
		Vibration.Vibrate(12);
	}
	public static void Mid() {
		Vibration.Vibrate(8);
	}
	public static void Weak() {
		Vibration.Vibrate(4);
	}

	public static void Notify() {
		Vibration.Vibrate(new long[]{0, 10, 150, 10}, -1);
	}
}

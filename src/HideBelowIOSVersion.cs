using UnityEngine;

/// <summary>
/// Holds only version thresholds; Start does nothing.
/// </summary>
public class HideBelowIOSVersion : MonoBehaviour
{
    public int majorV = 10;
    public int minorV = 3;
	// Use this for initialization
	void Start () {
	}
}

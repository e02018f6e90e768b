/*
 * Holds an inspector-assigned array of text fields for one row of values.
 */
using UnityEngine;

public class DataRow : MonoBehaviour {
    public TMPro.TextMeshProUGUI[] data;
}

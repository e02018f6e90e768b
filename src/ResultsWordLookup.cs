using UnityEngine;
using TMPro;

/// <summary>
/// Sits on the results text ("Tap any word here to look it up!"): a tap on a word opens its
/// definition.
/// </summary>
public class ResultsWordLookup : MonoBehaviour
{
    public TextMeshPro text;
    public TypeShiftPuzzleManager manager;
    public Camera cam;

    void OnMouseUpAsButton()
    {
        int i = TMP_TextUtilities.FindIntersectingWord(text, Input.mousePosition, cam);
        if (i >= 0)
        {
            manager.showOtherWordDefinition(text.textInfo.wordInfo[i].GetWord());
        }
    }
}

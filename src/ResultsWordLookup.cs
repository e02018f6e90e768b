using UnityEngine;
using TMPro;

/// <summary>
/// Sits on the results text ("Tap any word here to look it up!"): a tap on one of the puzzle's
/// words (a core word or a found word) opens its definition.
/// </summary>
public class ResultsWordLookup : MonoBehaviour
{
    public TextMeshPro text;
    public TypeShiftPuzzleManager manager;
    public Camera cam;

    void OnMouseUpAsButton()
    {
        if (manager.webViewShowing)
        {
            return;
        }
        int i = TMP_TextUtilities.FindIntersectingWord(text, Input.mousePosition, cam);
        if (i < 0)
        {
            return;
        }
        string word = text.textInfo.wordInfo[i].GetWord();
        if (manager.foundWords.Contains(word) || System.Array.IndexOf(manager.theWords, word) >= 0)
        {
            manager.showOtherWordDefinition(word);
        }
    }
}

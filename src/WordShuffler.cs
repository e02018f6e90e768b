/*
 * Turns a space-separated word list into a scrambled letter grid and copies it to the clipboard
 * when the scene starts. Each letter position collects its distinct letters across all words, and
 * each of these columns is shuffled. The rows are then written under a header of word length and
 * tallest column, with * padding the short columns.
 */
using AUDIO;
using System.Collections.Generic;
using UnityEngine;

public class WordShuffler : MonoBehaviour
{
    public string words;
    void Start()
    {

        string[] splitWords = words.Split(' ');
        List<char>[] charsInWords = new List<char>[splitWords[0].Length];
        for (int i = 0; i < splitWords[0].Length; i++) {
            charsInWords[i] = new List<char>();
        }
        int longestCol = 0;
        foreach (string s in splitWords) {
            for (int i = 0; i < s.Length; i++) {
       
                if (!charsInWords[i].Contains(s[i])) {
                    charsInWords[i].Add(s[i]);
                    if (charsInWords[i].Count > longestCol) {
                        longestCol = charsInWords[i].Count;
                    }
                }
            }
        }

        foreach (List<char> lc in charsInWords) {
            ListShuffler.Shuffle<char>(lc);
        }

        string shuffledWords = string.Empty;
        // Example: "CAT COT" gives the columns C, A/O and T, so the header is 3x2x and two rows
        // follow.
        shuffledWords += (splitWords[0].Length + "x" + longestCol + "x\n");
        shuffledWords += "/////////\n";
        for (int i = 0; i < longestCol; i++) {
            foreach (List<char> lc in charsInWords) {
                if (lc.Count > i) {
                    shuffledWords += lc[i];
                } else {
                    shuffledWords += "*";
                }
             
            }
            if (i < longestCol - 1) {
                shuffledWords += "\n";
            }
          
        }

        Debug.Log(shuffledWords);
        // A TextEditor whose content is set, selected and copied puts the text on the system
        // clipboard.
        TextEditor copy = new TextEditor();
        copy.content = new GUIContent(shuffledWords);
        copy.SelectAll();
        copy.Copy();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

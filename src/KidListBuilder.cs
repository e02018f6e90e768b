/*
 * Writes a CSV of word endings. For each line of kidsList it checks twelve suffixed forms against
 * the mw_english lexicon and writes one row per word to kidListEndings.csv in the folder above
 * Assets. All the work happens once in Start; Update does nothing.
 */
using UnityEngine;

public class KidListBuilder : MonoBehaviour
{
    public TextAsset kidsList;
    Lexicon master;

    // Use this for initialization
    void Start ()
    {
        // Loaded before the loop because every candidate form goes through CheckWord.
        master = Lexicon.LoadLexicon("mw_english");

        string[] words = kidsList.text.Split('\n');
        string fileData = string.Empty;

        foreach (string word in words)
        {
            // Drops the '\r' of a CRLF line; an empty line gets no row.
            string myWord = word.TrimEnd('\r');
            if (myWord.Length == 0)
                continue;
            Debug.Log("|" + myWord[myWord.Length - 1] + "|");
            // A row holds the word, then one column per form in fixed order: s, ing, ed, er, ers,
            // ly, ive, then doubled last letter plus ing, ed, er and ers, then ies. A form the
            // lexicon lacks is written as N/A, so every row has thirteen columns.
            fileData += myWord + ",";

            string lookup = myWord + "s";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + "ing";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + "ed";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";
            
            lookup = myWord + "er";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + "ers";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + "ly";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + "ive";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            // Doubles the final letter, so "run" is tried as "running", "runned", "runner" and
            // "runners".
            lookup = myWord + myWord[myWord.Length - 1] + "ing";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + myWord[myWord.Length - 1] + "ed";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + myWord[myWord.Length - 1] + "er";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";

            lookup = myWord + myWord[myWord.Length - 1] + "ers";
            Debug.Log(lookup);
            if (master.CheckWord(lookup))
                fileData += lookup + ",";
            else
                fileData += "N/A,";
            
            // Replaces the final letter with "ies", so "baby" gives "babies"; a one-letter word
            // gives just "ies".
            lookup = myWord.Substring(0, myWord.Length - 1) + "ies";
            Debug.Log(lookup);
            // The last column gets no trailing comma before the newline.
            if (master.CheckWord(lookup))
                fileData += lookup;
            else
                fileData += "N/A";

            fileData += "\n";
        }

        // WriteAllText replaces any existing file at that path.
        System.IO.File.WriteAllText(Application.dataPath + "/../kidListEndings.csv", fileData);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

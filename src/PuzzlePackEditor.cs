/*
 * Serializable data for puzzle packs, bundles and clue puzzles. BundleList finds which bundle
 * holds a given pack. CluePuzzlePack admits a clue puzzle through AddPuzzle only after checking
 * its grid against its clue words. CompressedCluePuzzle reads a puzzle from a text file, either in
 * Resources or at a full path.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BundleItem
{
    public string bundleName;
    public string[] bundleItems;
    public int nPuzzles;
    public int bCost;

    public bool laidOut;

    /// <summary>
    /// Builds "name Bundle: a, b, c", with commas only between items; an empty item list gives
    /// "name Bundle: ".
    /// </summary>
    public string getDisplayName ()
    {
        string ret = bundleName + " Bundle: ";
        for (int i = 0; i < bundleItems.Length; i++)
        {
            if (i != 0)
                ret += ", ";

            ret += bundleItems[i];
        }
        return ret;
    }
}
[System.Serializable]
public class BundleList
{
    public List <BundleItem> bundles;

    /// <summary>
    /// Returns the index of the first bundle whose items include packName, or -1 when none does.
    /// Matching is exact string equality.
    /// </summary>
    public int packInBundle(string packName)
    {
        for (int i = 0; i < bundles.Count; i++)
        {
            for (int j = 0; j < bundles[i].bundleItems.Length; j++)
            {
                
                if (packName == bundles[i].bundleItems[j])
                    return i;
            }
        }

        return -1;
    }

    public BundleList ()
    {
        bundles = new List<BundleItem>(); 
    }
}
[System.Serializable]
public class CluePuzzlePack
{
    public List <CompressedCluePuzzle> puzzles;
    public string [] pageNames;
    public string name;
    public string description;

    public int nPuzzlesPerPage;
    public int numberOfPages;

    public int priceTier;

    //The clue pack is created with the number of pages, the number of puzzles per page, and the price tier
    public CluePuzzlePack (int nPages, string name, string description, int nPuzzlesPerPage, int priceTier)
    {
        puzzles = new List<CompressedCluePuzzle>();

        // pageNames starts with one null entry per page. puzzles starts empty and is filled only
        // by AddPuzzle.
        pageNames = new string[nPages];
        numberOfPages = nPages;
        this.name = name;
        this.description = description;

        this.nPuzzlesPerPage = nPuzzlesPerPage;
        this.priceTier = priceTier;
    }

    //Check a puzzle for duplicate and missing letters, report unused grid letters, and add it to the pack if it is valid.
    public bool AddPuzzle (CompressedCluePuzzle puzzle)
    {
        // Rejects a grid in which a row, taken as the first index, holds the same letter twice;
        // '*' blanks may repeat. k starts at j and skips k == j, so each pair is compared once.
        for ( int i = 0; i < puzzle.puzzle.GetLength (0); i ++ )
        {
            for ( int j = 0; j < puzzle.puzzle.GetLength (1); j ++ )
            {
                for (int k = j; k < puzzle.puzzle.GetLength(1); k++)
                {
                    if (j != k && puzzle.puzzle[i,j] != '*' && puzzle.puzzle[i, j] == puzzle.puzzle[i, k])
                    {
                        Debug.Log("Duplicate character in puzzle grid: " + name + ": " + (puzzles.Count + 1) + ": " + puzzle.puzzle[i,j] + " " + i + ", " + j);
                        return false;
                    }
                }
            }
        }

        // Blank cells start marked, and each clue letter that is found marks its cell. Any cell
        // still unmarked afterwards is reported below.
        bool[,] mask = new bool[puzzle.puzzle.GetLength(0), puzzle.puzzle.GetLength(1)];

        for (int i = 0; i < puzzle.puzzle.GetLength(0); i++)
        {
            for (int j = 0; j < puzzle.puzzle.GetLength(1); j++)
            {
                mask[i, j] = puzzle.puzzle[i, j] == '*';
            }
        }


        for (int w = 0; w < puzzle.clueWords.Length; w ++)
        {
            string word = puzzle.clueWords[w];
            int length = word.Length;
            
            // Only the part before a '~' is checked, so "cat~s" checks three letters.
            if (word.Contains("~"))
                length = word.IndexOf("~");

            for (int letter = 0; letter < length; letter++)
            {
                bool foundLetter = false;

                for (int i = 0; letter < puzzle.puzzle.GetLength(0) && i < puzzle.puzzle.GetLength(1); i++)
                {
                    // The letter at position letter must appear in grid row letter; a letter past
                    // the grid's first dimension is not found.
                    if (puzzle.puzzle[letter, i] == word[letter])
                    {
                        mask[letter, i] = true;
                        foundLetter = true;
                        break;
                    }
                }

                if (!foundLetter)
                {
                    Debug.Log("No letter exists in the grid in: " + name + ": " + (puzzles.Count + 1) + " for " + word + " (" + word[letter] + ")");
                    return false;
                }
            }
        }

        // Unused grid letters are only logged; the puzzle is still added.
        for (int i = 0; i < puzzle.puzzle.GetLength(0); i++)
        {
            for (int j = 0; j < puzzle.puzzle.GetLength(1); j++)
            {
                if ( !mask [ i, j ] )
                    Debug.Log("Unused gridletter in: " + name + ": " + ( puzzles.Count + 1 ) + " for " + puzzle.puzzle [ i, j ] + " (" + i + "," + j + ")");
            }
        }

        puzzles.Add(puzzle);

        return true;
    }
}
//A wrapper class for clue puzzles is needed for serialization
[System.Serializable]
public class CompressedCluePuzzle
{
    public char[,] puzzle;  //The grid of letters, where a letter is *, for a blank space
    public string[] clueWords;    //The words that need to be grouped
    public string[] clues;  //each word's clue
    public int xLen, yLen;  //Length of x and length of y
    public bool usedInSet;
    public string author;

    /// <summary>
    /// An empty fileToInitFrom leaves every field at its default. Otherwise fullpath reads the file
    /// from disk, and false loads it from Resources under PuzzlePacks/cluePuzzles.
    /// </summary>
    public CompressedCluePuzzle (string fileToInitFrom = "", bool fullpath = false)
    {
        if (fileToInitFrom != string.Empty)
        {
            string[] lines;

            if (fullpath)
            {
                // ReadLine drops line endings, and the lines are rejoined with '\n', so both
                // branches split the text the same way.
                string line, newStr = string.Empty;
                System.IO.StreamReader file = new System.IO.StreamReader(fileToInitFrom, System.Text.Encoding.Default);

                while ((line = file.ReadLine()) != null)
                {
                    newStr += line + '\n';
                    Debug.Log(line);
                }

                file.Close();
                lines = newStr.Split('\n');
            }
            else
            {
                TextAsset file = (TextAsset)Resources.Load("PuzzlePacks/cluePuzzles/" + fileToInitFrom);
                
                lines = file.text.Split('\n');
            }

            // The header is width, 'x', height, 'x', word count. For "5x4x3" the first 'x' is at
            // index 1 and the second is 1 character past it, giving xLen 5, yLen 4 and three
            // words.
            int xlength_index = lines[0].IndexOf('x');
            int ylength_index = lines[0].Substring((xlength_index) + 1).IndexOf('x');


            xLen = int.Parse(lines[0].Substring(0, xlength_index));
            yLen = int.Parse(lines[0].Substring(xlength_index + 1, ylength_index));

            Debug.Log(lines[0]);

            int numWords = int.Parse(lines[0].Substring((xlength_index + 1) + (ylength_index) + 1));

            this.puzzle = new char[xLen, yLen];
            this.clueWords = new string[numWords];
            this.clues = new string[numWords];

            for (int y = 0; y < yLen; y ++ )
            {
                for (int x = 0; x < xLen; x ++ )
                {
                    this.puzzle[x, yLen - y - 1] = lines[y + 2][x];
                }
            }

            Debug.Log("puzzle filled");

            for (int i = 0; i < numWords; i ++ )
            {
                int temp_space_index = lines[i + 3 + yLen].IndexOf(" ");

                this.clueWords[i] = lines[i + 3 + yLen].Substring(0, temp_space_index);
                this.clues[i] = lines[i + 3 + yLen].Substring(temp_space_index + 1);
            }

            this.author = lines[(numWords + 3) + yLen];

            Debug.Log("author: " + this.author);
        }
        
    }

}

/*
 * Stores a batch of puzzles in a compact serializable form and tracks which ones are already taken
 * into a set. Used puzzles are expected at the front of the list, and fixListSort restores that
 * layout. getInkLevel and usePuzzles both find the first unused entry and work from there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class StoredPuzzles
{
    [System.Serializable]
    public struct CompressedPuzzle
    {
        /// <summary>
        /// Indexed [column, row]; cells below a shorter column hold '*'.
        /// </summary>
        public char[,] puzzle;
        public string[] coreWords;
        public string[] allWords;
        public int xLen;
        public int yLen;
        public bool usedInSet;
    }

    public List<CompressedPuzzle> puzzles;

    public StoredPuzzles()
    {
        puzzles = new List<CompressedPuzzle>();
    }

    /// <summary>
    /// xLen is the column count and yLen the tallest column, so columns of 3, 2 and 3 tiles give a
    /// 3x3 grid with one '*'.
    /// </summary>
    public void AddPuzzle(PuzzleData puzzle)
    {
        CompressedPuzzle toAdd;
        toAdd.coreWords = new string[puzzle.words.Count];
        toAdd.usedInSet = false;
        toAdd.allWords = new string[puzzle.allWords.Count];
        toAdd.yLen = 0;
        toAdd.xLen = puzzle.tumblers.Length;
        foreach (List<TileData> column in puzzle.tumblers)
        {
            if (column.Count > toAdd.yLen)
                toAdd.yLen = column.Count;
        }
        toAdd.puzzle = new char[toAdd.xLen, toAdd.yLen];
        for (int i = 0; i < puzzle.tumblers.Length; i++)
        {
            for (int j = 0; j < toAdd.yLen; j++)
            {
                toAdd.puzzle[i, j] = '*';
            }
        }
        for (int i = 0; i < puzzle.tumblers.Length; i++)
        {
            for (int j = 0; j < puzzle.tumblers[i].Count; j++)
            {
                toAdd.puzzle[i, j] = puzzle.tumblers[i][j].letter;
            }
        }

        int index = 0;
        foreach (string w in puzzle.words)
        {
            toAdd.coreWords[index] = w;
            index++;
        }
        index = 0;
        foreach (string w in puzzle.allWords)
        {
            toAdd.allWords[index] = w;
            index++;
        }

        puzzles.Add(toAdd);
    }

    /// <summary>
    /// Counts puzzles from the first unused one to the end, so it relies on used ones being at the
    /// front; gives 0 if all are used.
    /// </summary>
    public int getInkLevel()
    {
        for (int i = 0; i < puzzles.Count; i++)
        {
            if (!puzzles[i].usedInSet)
            {
                return puzzles.Count - i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Marks nToUse puzzles used, starting at the first unused index, and returns that index. If
    /// none is unused it starts at 0. The list needs nToUse entries from the start index on.
    /// </summary>
    public int usePuzzles(int nToUse)
    {
        int startIndex = 0;
        for (int i = 0; i < puzzles.Count; i++)
        {
            if (!puzzles[i].usedInSet)
            {
                startIndex = i;
                break;
            }
        }

        for (int i = startIndex; i < startIndex + nToUse; i++)
        {
            // The list indexer returns a copy of the struct, so the copy is changed and written
            // back.
            CompressedPuzzle puz = puzzles[i];
            puz.usedInSet = true;
            puzzles[i] = puz;
        }
        return startIndex;
    }

    /// <summary>
    /// Marks the first puzzle whose grid text equals r's as unused again; other fields are not
    /// compared.
    /// </summary>
    public void returnPuzzle(CompressedPuzzle r)
    {
        for (int i = 0; i < puzzles.Count; i++)
        {
            Debug.Log(puzzles.Count);
            bool same = puzzleToString(r.puzzle) == puzzleToString(puzzles[i].puzzle);
            if (same)
            {
                CompressedPuzzle p = puzzles[i];
                p.usedInSet = false;
                puzzles[i] = p;
                break;
            }
        }
    }

    /// <summary>
    /// The key is false for used puzzles and true for unused ones, and false sorts first. OrderBy
    /// is stable, so each group keeps its order.
    /// </summary>
    public void fixListSort()
    {
        puzzles = puzzles.OrderBy(o => o.usedInSet == false).ToList();
    }

    /// <summary>
    /// Reads the grid column by column into one string.
    /// </summary>
    string puzzleToString(char[,] puzzle)
    {
        Debug.Log(puzzle);
        string text = string.Empty;
        for (int i = 0; i < puzzle.GetLength(0); i++)
        {
            for (int j = 0; j < puzzle.GetLength(1); j++)
            {
                text += puzzle[i, j];
            }
        }
        return text;
    }
}

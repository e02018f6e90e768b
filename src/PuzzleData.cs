/*
 * Holds one puzzle's working data: a tile list for each letter position, its words, all accepted
 * words, a difficulty starting at 0 and an index. deleteData empties the tile lists but keeps the
 * words.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuzzleData
{
    public List<TileData>[] tumblers;
    public int difficulty;
    public List<string> words;
    public List<string> allWords;
    public int index;

    public PuzzleData(int wordLength, int index)
    {
        tumblers = new List<TileData>[wordLength];

        for (int i = 0; i < wordLength; i++)
        {
            tumblers[i] = new List<TileData>();
        }

        difficulty = 0;
        words = new List<string>();
        allWords = new List<string>();
        this.index = index;
    }

    public void deleteData()
    {
        foreach (List<TileData> l in tumblers)
        {
            l.Clear();
        }
    }
}

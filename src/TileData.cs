using UnityEngine;

public class TileData // data for a puzzle tile
{
    public char letter;
    /// <summary>
    /// Defaults to 1000 until set elsewhere.
    /// </summary>
    public int usefulness; // how many combinations does this letter use
    public int numWordsImPartOf;

    public TileData()
    {
        letter = 'a';
        usefulness = 1000;
        numWordsImPartOf = 0;
    }
}

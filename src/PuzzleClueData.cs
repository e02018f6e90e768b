/// <summary>
/// One clue of a clue puzzle: its text, its answer (text after a '~' is shown instead of the answer)
/// and whether the player has spelled it.
/// </summary>
[System.Serializable]
public struct PuzzleClueData
{
    public string clue;
    public string clueWord;
    public bool solved;
}

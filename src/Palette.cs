using System;
using UnityEngine;

/// <summary>
/// One colour theme: unsolved and solved tiles, letters, the dark and light backgrounds and the
/// clue list's muted text.
/// </summary>
[Serializable]
public class Palette
{
    public Color tile;
    public Color tileGood;
    public Color text;
    public Color bgDark;
    public Color bgLight;
    public Color UIClueText;
}

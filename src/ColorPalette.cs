using UnityEngine;

/// <summary>
/// The colour themes and the one in use (saved by the callers as "colorPalette").
/// </summary>
public class ColorPalette : MonoBehaviour
{
    public Palette[] palettes;
    public int curPalette;
    public Camera[] cameras;
    public TypeShiftPuzzleManager puzzleManager;

    public void nextPalette()
    {
        curPalette = (curPalette + 1) % palettes.Length;
    }

    /// <summary>
    /// Paints the cameras' background with the palette's dark colour and has the puzzle manager
    /// recolour its tiles.
    /// </summary>
    public void setPaletteColors()
    {
        foreach (Camera c in cameras)
        {
            c.backgroundColor = palettes[curPalette].bgDark;
        }
        puzzleManager.gameObject.SendMessage("updateColors");
    }
}

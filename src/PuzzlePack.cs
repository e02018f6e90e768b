/*
 * Holds a puzzle pack: its compressed puzzles, name, description, price tier and puzzles per page.
 * Per-page names and pack IDs are kept in arrays sized by the page count given at construction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PuzzlePack
{
    public List<StoredPuzzles.CompressedPuzzle> puzzles;
    public string[] pageNames;
    public string[] pagePackIDs;
    public string name;
    public string description;
    public int nPuzzlesPerPage;
    public int numberOfPages;
    public int priceTier;
    public PuzzlePack(int nPages, string name, string description, int nPuzzlesPerPage, int priceTier)
    {
        puzzles = new List<StoredPuzzles.CompressedPuzzle>();
        pageNames = new string[nPages];
        pagePackIDs = new string[nPages];
        numberOfPages = nPages;
        this.name = name;
        this.description = description;
        this.nPuzzlesPerPage = nPuzzlesPerPage;
        this.priceTier = priceTier;
    }
    public void AddPuzzle(StoredPuzzles.CompressedPuzzle puzzle)
    {
        puzzles.Add(puzzle);
    }
    /// <summary>
    /// index must be below the nPages passed to the constructor.
    /// </summary>
    public void setPageInfo(int index, string name, string id)
    {
        pageNames[index] = name;
        pagePackIDs[index] = id;
    }
}

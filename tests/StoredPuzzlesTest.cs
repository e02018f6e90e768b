/*
 * Checks StoredPuzzles: how columns are padded into a grid, how puzzles are marked used, handed
 * back and reordered. Puzzle builds a PuzzleData whose first column is its only core word. Three
 * makes a store of the one-letter puzzles a, b and c. Letters writes each stored puzzle as its
 * bottom-left letter followed by + for used or - for unused.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class StoredPuzzlesTest
{
    // A puzzle with one column per string, its letters bottom up.
    static PuzzleData Puzzle(params string[] columns)
    {
        PuzzleData p = new PuzzleData(columns.Length, 0);
        for (int i = 0; i < columns.Length; i++)
        {
            foreach (char c in columns[i])
            {
                p.tumblers[i].Add(new TileData { letter = c });
            }
        }
        // The first column doubles as the single core word, and every column is also listed among
        // all words.
        p.words.Add(columns[0]);
        p.allWords.AddRange(columns);
        return p;
    }

    static StoredPuzzles Three()
    {
        StoredPuzzles stored = new StoredPuzzles();
        stored.AddPuzzle(Puzzle("a"));
        stored.AddPuzzle(Puzzle("b"));
        stored.AddPuzzle(Puzzle("c"));
        return stored;
    }

    static string Letters(StoredPuzzles stored)
    {
        return string.Concat(stored.puzzles.Select(p => p.puzzle[0, 0] + (p.usedInSet ? "+" : "-")));
    }

    [Fact]
    public void AddPuzzlePadsShortColumnsWithStars()
    {
        StoredPuzzles stored = new StoredPuzzles();
        stored.AddPuzzle(Puzzle("ab", "cde", "f"));
        StoredPuzzles.CompressedPuzzle p = stored.puzzles[0];
        Assert.Equal(3, p.xLen);
        Assert.Equal(3, p.yLen);
        // Cast walks the [column, row] array column by column, so ab*, cde and f** are the three
        // columns padded to the tallest height of 3.
        Assert.Equal("ab*cdef**", new string(p.puzzle.Cast<char>().ToArray()));
        Assert.Equal(new[] { "ab" }, p.coreWords);
        Assert.Equal(new[] { "ab", "cde", "f" }, p.allWords);
        Assert.False(p.usedInSet);
    }

    [Fact]
    public void UsePuzzlesStartsAtTheFirstUnused()
    {
        StoredPuzzles stored = Three();
        // The return value is the index where the run starts: 0 for the first two puzzles, then 2
        // for the one that is left.
        Assert.Equal(0, stored.usePuzzles(2));
        Assert.Equal(2, stored.usePuzzles(1));
        Assert.Equal("a+b+c+", Letters(stored));
        Assert.Equal(0, stored.getInkLevel());
        // With nothing unused, a further request starts again at 0.
        Assert.Equal(0, stored.usePuzzles(1));
    }

    [Fact]
    public void ReturnedPuzzleIsFoundByItsGrid()
    {
        StoredPuzzles stored = Three();
        stored.usePuzzles(3);
        StoredPuzzles.CompressedPuzzle copy = stored.puzzles[1];
        // The grid is a new array holding the same letter and the core words are emptied, so the
        // match can rest only on the grid's contents.
        copy.puzzle = new char[,] { { 'b' } };
        copy.coreWords = new string[0];
        stored.returnPuzzle(copy);
        Assert.Equal("a+b-c+", Letters(stored));
        Assert.Equal(2, stored.getInkLevel());
    }

    [Fact]
    public void FixListSortMovesUsedFirstKeepingOrder()
    {
        StoredPuzzles stored = Three();
        stored.AddPuzzle(Puzzle("d"));
        stored.usePuzzles(4);
        // Indices 0 and 2, a and c, go back unused; the sort then puts b and d first and a and c
        // after, each group keeping its old order.
        stored.returnPuzzle(stored.puzzles[0]);
        stored.returnPuzzle(stored.puzzles[2]);
        stored.fixListSort();
        Assert.Equal("b+d+a-c-", Letters(stored));
        Assert.Equal(2, stored.getInkLevel());
    }
}

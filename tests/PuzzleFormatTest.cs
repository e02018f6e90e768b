/*
 * Checks the clue puzzle text format and the rules a clue pack applies when it takes a puzzle.
 * Read writes a sample file into a fresh data folder and parses it, so each test gets its own grid
 * to alter. A pack accepts the sample unchanged and refuses it once a column repeats a letter or a
 * clue word needs a letter that its column lacks.
 */
using System.IO;
using Xunit;

public class PuzzleFormatTest
{
    // Grid lines are top to bottom; column 3 holds two blanks.
    static CompressedCluePuzzle Read()
    {
        string path = Path.Combine(Play.NewDataFolder(), "clues.txt");
        // The layout is a header, a blank line, three grid rows, a blank line, clue lines giving a
        // word and then its text, and finally the author; column 3 reads *, * and N from the top
        // down.
        File.WriteAllText(path, "5x3x3\n\nABC*E\nFGH*J\nKLMNO\n\nAGM grows on trees\nKLCN a clue\nFB~ZZ only F and B count\nThe Author\n");
        return new CompressedCluePuzzle(path, true);
    }

    static CluePuzzlePack Pack()
    {
        return new CluePuzzlePack(1, "T", "test", 1, 0);
    }

    [Fact]
    public void ReadsTheTextFormatWithYFlipped()
    {
        CompressedCluePuzzle p = Read();
        Assert.Equal(5, p.xLen);
        Assert.Equal(3, p.yLen);
        // Indexing is [column, row] with row 0 as the bottom line, so A, top left in the file,
        // sits at [0, 2].
        Assert.Equal('A', p.puzzle[0, 2]);
        Assert.Equal('K', p.puzzle[0, 0]);
        Assert.Equal('O', p.puzzle[4, 0]);
        // A clue word keeps its full text, ~ included, and AGM uses only the first three columns.
        Assert.Equal(new[] { "AGM", "KLCN", "FB~ZZ" }, p.clueWords);
        Assert.Equal("grows on trees", p.clues[0]);
        Assert.Equal("The Author", p.author);
    }

    [Fact]
    public void PackAcceptsAGoodPuzzle()
    {
        CluePuzzlePack pack = Pack();
        Assert.True(pack.AddPuzzle(Read()));
        Assert.Single(pack.puzzles);
    }

    [Fact]
    public void PackRefusesADuplicateLetterInAColumn()
    {
        CluePuzzlePack pack = Pack();
        CompressedCluePuzzle p = Read();
        // Column 4 then holds E, J and E from top to bottom.
        p.puzzle[4, 0] = 'E';
        Assert.False(pack.AddPuzzle(p));
        Assert.Empty(pack.puzzles);
    }

    [Fact]
    public void PackRefusesAWordLetterMissingFromItsColumn()
    {
        CluePuzzlePack pack = Pack();
        CompressedCluePuzzle p = Read();
        // KLCE needs an E in column 3, which holds only N besides its blanks.
        p.clueWords[1] = "KLCE";
        Assert.False(pack.AddPuzzle(p));
        Assert.Empty(pack.puzzles);
    }
}

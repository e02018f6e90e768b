/*
 * Builds word-tumbler puzzles in batches, one attempt per frame, and saves each batch to a file.
 * Start loads a master word list, ten graded word lists and a blocked-word set, then init fills
 * per-grade pools with words of the target length. Update calls generateNewPuzzle until
 * puzzleAmount puzzles pass checkPuzzle, optionally scores and reorders them, then exportPuzzles
 * writes them out. In series mode, nextPuzzle advances the length and grade settings and stores
 * them in generator_start.txt through setSeriesFileName. It then reloads the scene, so the next
 * Start reads those settings back and the loop continues.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;
using System.Linq;
using TMPro;
using UnityEngine.SceneManagement;

public class PuzzleGenerator : MonoBehaviour
{

    /// <summary>
    /// Full word list. It accepts seed words, detects words in rows and, when puzzles are not
    /// scored, collects every word a puzzle can spell.
    /// </summary>
    Lexicon master;
    /// <summary>
    /// Ten graded word lists. The index is the grade used in difficulty, and checkWordUsefulness
    /// treats lower indices as worth more.
    /// </summary>
    Lexicon[] lexicon;
    /// <summary>
    /// Per-grade pools of words of the current length. Drawn words are removed, and a pool is
    /// refilled from its lexicon when nearly empty.
    /// </summary>
    List<string>[] words;

    public string filename;
    public int wordLength;
    /// <summary>
    /// Grade 0 to 9 for each seed word. Its length is the number of words per puzzle, and so the
    /// greatest possible column height.
    /// </summary>
    public int[] difficulty;
    public int puzzleAmount;
    public bool uniform = false;
    public bool setWords;
    public string[] setWordWords;
    public bool sortThePuzzles;
    public bool exportSeries;

    /// <summary>
    /// Counts every generation attempt, rejected ones too, and supplies the next puzzle index, so
    /// accepted puzzles can have gaps in their indices.
    /// </summary>
    int nGenerated;
    List<PuzzleData> generatedPuzzles;
    List<PuzzleData> orderedPuzzles;

    /// <summary>
    /// Lower-case words that make checkPuzzle reject any puzzle able to spell one of them.
    /// </summary>
    HashSet<string> badWords;


    /// <summary>
    /// Set once a full batch is exported, so Update does not export it again on later frames; init
    /// clears it.
    /// </summary>
    bool exported = false;

    public TextMeshPro console;

    void Start()
    {
        master = Lexicon.LoadLexicon("mw_english");

        lexicon = new Lexicon[10];
        lexicon[0] = Lexicon.LoadLexicon("english-words-10");
        lexicon[1] = Lexicon.LoadLexicon("english-words-20");
        lexicon[2] = Lexicon.LoadLexicon("english-words-35");
        lexicon[3] = Lexicon.LoadLexicon("english-words-40");
        lexicon[4] = Lexicon.LoadLexicon("english-words-50");
        lexicon[5] = Lexicon.LoadLexicon("english-words-55");
        lexicon[6] = Lexicon.LoadLexicon("english-words-60");
        lexicon[7] = Lexicon.LoadLexicon("english-words-70");
        lexicon[8] = Lexicon.LoadLexicon("english-words-80");
        lexicon[9] = Lexicon.LoadLexicon("english-words-95");

        // Each line of badwords.txt becomes one entry; the relative path resolves against the
        // process working directory.
        badWords = new HashSet<string>(File.ReadAllLines("badwords.txt"));
        print("badwords: " + badWords.Count);

        // Fills pools for the configured length; series mode below calls init again once its own
        // settings are loaded.
        init(wordLength);

        console.text = "waiting";

        if (exportSeries)
        {
            uniform = true;
            difficulty = new int[3];
            wordLength = 5;
            difficulty[0] = 0;
            difficulty[1] = 0;
            difficulty[2] = 0;

            int text_num = 0;
            foreach (string line in File.ReadAllLines("generator_start.txt"))
            {
                if (text_num == 0)
                {
                    uniform = false;
                    if (line[0] == 'y')
                        uniform = true;
                }
                else if (text_num == 1)
                    wordLength = int.Parse(line);
                else if (text_num == 2)
                {
                    difficulty = new int[line.Length];
                    // Each character is one grade, so grades must stay single digits, which
                    // nextPuzzle keeps by never going past 9.
                    for (int i = 0; i < line.Length; i++)
                        difficulty[i] = int.Parse(line[i].ToString());
                }
                text_num++;
            }

            init(wordLength);

            // Rewrites generator_start.txt with the same settings and sets the output file name.
            setSeriesFileName();

            console.text = "starting";
        }
    }

    /// <summary>
    /// Advances the series: uniform batches step all grades together from 0 to 3, then non-uniform
    /// batches step from 0 to 9. A word is then added, up to five. After five words the length
    /// grows by one, back to three uniform grade-0 words, until length 7 finishes. For example,
    /// uniform [3,3,3] becomes non-uniform [0,0,0], and [9,9,9] becomes [0,0,0,0].
    /// </summary>
    void nextPuzzle()
    {
        if (uniform)
        {
            if (difficulty[0] < 3)
            {
                for (int i = 0; i < difficulty.Length; i++)
                    difficulty[i]++;
            }
            else
            {
                uniform = false;
                for (int i = 0; i < difficulty.Length; i++)
                    difficulty[i] = 0;
            }
        }
        else
        {
            if (difficulty[0] < 9)
            {
                for (int i = 0; i < difficulty.Length; i++)
                    difficulty[i]++;
            }
            else if (difficulty.Length < 5)
            {
                // A new array is all zeros, so grades restart at 0 with one more word.
                difficulty = new int[difficulty.Length + 1];
            }
            else if (wordLength < 7)
            {
                wordLength++;
                uniform = true;
                difficulty = new int[3];
                difficulty[0] = 0;
                difficulty[1] = 0;
                difficulty[2] = 0;
                init(wordLength);
            }
            else
            {
                // Returns before reloading the scene, so the series ends after the batch just
                // exported.
                Debug.Log("All done!");
                return;
            }
        }
        setSeriesFileName();
        // Reloading the scene runs Start again, which reads the settings just written to
        // generator_start.txt.
        SceneManager.LoadScene("Puzzle Generation");
    }

    /// <summary>
    /// Names the file as an optional 'u', the length, an underscore and the grade digits, so
    /// uniform length 5 with grades [1,1,1] gives "u5_111". It also writes the same state in the
    /// three-line format Start parses.
    /// </summary>
    void setSeriesFileName()
    {
        filename = string.Empty;
        if (uniform)
            filename += "u";
        filename += wordLength + "_";
        foreach (int grade in difficulty)
            filename += grade.ToString();
        Debug.Log("next file: " + filename);
        console.text = "next file: " + filename;

        string contents = string.Empty;
        if (uniform)
            contents = "y\n";
        else
            contents = "n\n";
        contents += wordLength + "\n";
        for (int i = 0; i < difficulty.Length; i++)
            contents += difficulty[i].ToString();
        File.WriteAllText("generator_start.txt", contents);
    }

    /// <summary>
    /// Refills all ten pools with words of wordSize and resets the batch state. It must run
    /// whenever wordLength changes and before Update generates.
    /// </summary>
    void init(int wordSize)
    {
        words = new List<string>[10];
        for (int i = 0; i < 10; i++)
        {
            words[i] = lexicon[i].ChooseWordsOfSize(wordSize);
            print(i + "- count: " + words[i].Count);
        }
        generatedPuzzles = new List<PuzzleData>();
        // Forces a collection so memory from the previous batch and pools is released before the
        // next batch is built.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        exported = false;
        nGenerated = 0;
    }

    /// <summary>
    /// Makes at most one attempt per frame. A rejected attempt leaves the count unchanged, so the
    /// batch just takes more frames.
    /// </summary>
    void Update()
    {
        if (generatedPuzzles != null)
        {
            if(generatedPuzzles.Count < puzzleAmount)
            {
                generateNewPuzzle(nGenerated + 1);
                nGenerated++;
            }
            else if(generatedPuzzles.Count == puzzleAmount && !exported)
            {
                print("-----\n");
                exported = true;
                if (sortThePuzzles)
                    sortPuzzles();
                exportPuzzles();
                if (exportSeries)
                    nextPuzzle();
            }
        }
    }

    /// <summary>
    /// Orders by descending difficulty score, then in each block of 20 pulls two no-higher-scored
    /// puzzles forward. With 60 puzzles, i=19 moves the puzzle at 29 to 18 and the one at 39 to 19.
    /// Then i=39 moves 49 to 38 and 59 to 39; no block runs once i+20 reaches the count.
    /// </summary>
    void sortPuzzles()
    {
        orderedPuzzles = generatedPuzzles.OrderBy(o => o.difficulty).ToList();
        orderedPuzzles.Reverse();

        int period = 20;
        for (int i = period - 1; i < orderedPuzzles.Count; i += period)
        {
            if (i + period < orderedPuzzles.Count)
            {
                // Removing at i+10 and inserting at i-1 leaves every index above i+10 in place, so
                // i+period still names the puzzle originally 20 places on.
                PuzzleData puz = orderedPuzzles[i + period / 2];
                orderedPuzzles.RemoveAt(i + period / 2);
                orderedPuzzles.Insert(i - 1, puz);

                puz = orderedPuzzles[i + period];
                orderedPuzzles.RemoveAt(i + period);
                orderedPuzzles.Insert(i, puz);
            }
        }
    }

    /// <summary>
    /// Copies the sorted or generated list, in that order, into a StoredPuzzles and passes it to
    /// PlayerPrefsSerializer.SaveFileES under PuzzlePacks/standardPuzzles with filename.
    /// </summary>
    void exportPuzzles()
    {
        StoredPuzzles savePuzzles = new StoredPuzzles();

        if (sortThePuzzles)
        {
            foreach (PuzzleData puzzle in orderedPuzzles)
            {
                savePuzzles.AddPuzzle(puzzle);
            }
        }
        else
        {
            foreach (PuzzleData puzzle in generatedPuzzles)
            {
                savePuzzles.AddPuzzle(puzzle);
            }
        }
        PlayerPrefsSerializer.SaveFileES("PuzzlePacks/standardPuzzles/" + filename + ".bytes", savePuzzles);
    }

    /// <summary>
    /// Draws one seed word per grade and builds one column per letter position holding that
    /// position's distinct letters. It then scores the puzzle or lists every spellable word, and
    /// adds it to the batch only if checkPuzzle accepts it.
    /// </summary>
    void generateNewPuzzle(int index)
    {
        string[] generatedWords = new string[difficulty.Length];
        // Preset words are used as given and must number at least difficulty.Length, each
        // wordLength letters long. Such puzzles are printed but never added to the batch.
        if (setWords)
            generatedWords = setWordWords;
        else
        {
            generatedWords[0] = getRandomWordOfDifficulty(difficulty[0]);
            // Seed words must also be in the master list; draws repeat until one is.
            while (!master.CheckWord(generatedWords[0]))
                generatedWords[0] = getRandomWordOfDifficulty(difficulty[0]);
            for (int i = 1; i < difficulty.Length; i++)
            {
                bool redo = true;
                while (redo)
                {
                    generatedWords[i] = getRandomWordOfDifficulty(difficulty[i]);
                    while (!master.CheckWord(generatedWords[i]))
                        generatedWords[i] = getRandomWordOfDifficulty(difficulty[i]);
                    redo = false;
                    // Uniform puzzles redraw a word that shares any same-position letter with an
                    // earlier word, so each column keeps one tile per word. Others redraw when
                    // more than half the positions match: for five letters, three matches (0.6)
                    // redraws and two (0.4) is kept.
                    if (uniform)
                    {
                        for (int j = 0; j < i; j++)
                        {
                            if (anyOverlap(generatedWords[j], generatedWords[i]))
                                redo = true;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            if (overFiftyPctOverlap(generatedWords[j], generatedWords[i]))
                                redo = true;
                        }
                    }
                }
            }
        }
        
        PuzzleData generatedPuzzle = new PuzzleData(wordLength, index);
        for (int i = 0; i < generatedWords.Length; i++)
            generatedPuzzle.words.Add(generatedWords[i]);
        for (int i = 0; i < wordLength; i++)
        {
            for (int j = 0; j < difficulty.Length; j++)
            {
                TileData newTile = new TileData();
                // Column i takes letter i of each seed word, one tile per word, before duplicates
                // are removed.
                newTile.letter = generatedWords[j][i];
                generatedPuzzle.tumblers[i].Add(newTile);
            }
            // This pass covers every column, not just column i; columns already cleaned come
            // through unchanged.
            cleanDuplicates(generatedPuzzle);
            shuffleColumn(generatedPuzzle.tumblers[i]);
        }

        if (sortThePuzzles)
        {
            // Afterwards, tiles that joined one, two or three words in rateTileUsefulness are
            // tallied in number0, number1 and number2.
            rateTileUsefulness(generatedPuzzle);

            int number0 = 0;
            int number1 = 0;
            int number2 = 0;
            int difficultyScore = 0;
            int letterNum = 0;
            foreach (List<TileData> column in generatedPuzzle.tumblers)
            {
                foreach (TileData tile in column)
                {
                    if (tile.numWordsImPartOf == 1)
                    {
                        number0++;
                    }
                    else if (tile.numWordsImPartOf == 2)
                    {
                        number1++;
                    }
                    else if (tile.numWordsImPartOf == 3)
                    {
                        number2++;
                    }
                    letterNum++;
                    difficultyScore += tile.usefulness;
                }
            }
            print("!" + number0);
            // Integer division by the tile count plus 1000, then penalties per tile. With 15 tiles
            // and 600 usefulness left, 600/1015 = 0. Two single-word tiles and three two-word
            // tiles then give 0 - 200 - 60 = -260.
            difficultyScore /= letterNum + 1000;
            difficultyScore -= number0 * 100;
            difficultyScore -= number1 * 20;
            difficultyScore -= number2 * 10;
            generatedPuzzle.difficulty = difficultyScore;
        }
        else
        {
            // Without scoring, allWords is filled from the master list and difficulty is not set
            // here.
            justFindAllWords(generatedPuzzle);
        }

        printPuzzle(generatedPuzzle);
        if (setWords)
            return;

        if (checkPuzzle(generatedPuzzle, difficulty.Length))
        {
            generatedPuzzles.Add(generatedPuzzle);
        }
        else
        {
            print("rejected a puzzle");
        }
    }

    /// <summary>
    /// Swaps from the end down. The int Random.Range excludes its upper bound, so k is 0..n-1 and
    /// never n. With two or more tiles, every tile therefore ends in a different slot from where it
    /// started.
    /// </summary>
    void shuffleColumn(List<TileData> column) 
    {
        int n = column.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n);
            TileData value = column[k];
            column[k] = column[n];
            column[n] = value;
        }
    }

    /// <summary>
    /// Draws and removes a word from the pool for this grade; the parameter hides the field. The
    /// float Random.Range includes both ends, so 10 words give 0 to 8.9, floored to 0..8. A pool
    /// down to one entry is refilled from its lexicon first.
    /// </summary>
    string getRandomWordOfDifficulty(int difficulty)
    {
        if(words[difficulty].Count <= 1)
        {
            print("reloaded dictionary difficulty: " + difficulty);
            words[difficulty] = lexicon[difficulty].ChooseWordsOfSize(wordLength);
        }
        int index = Mathf.FloorToInt(UnityEngine.Random.Range(0f, words[difficulty].Count - 1.1f));
        string returnWord = words[difficulty][index];
        words[difficulty].RemoveAt(index);
        return returnWord;
    }
    
    /// <summary>
    /// Keeps the first tile of each letter in every column. Working backward, the tiles after i are
    /// already unique, so at most one can match column[i]. Removing it inside the j loop therefore
    /// skips nothing.
    /// </summary>
    void cleanDuplicates(PuzzleData puzzle)
    {
        foreach (List<TileData> column in puzzle.tumblers)
        {
            for (int i = column.Count - 1; i >= 0; i--)
            {
                for (int j = i + 1; j < column.Count; j++)
                {
                    if(column[i].letter == column[j].letter)
                        column.RemoveAt(j);
                }
            }
        }
    }
    
    /// <summary>
    /// Rejects a puzzle whose tallest column is shorter than the word count, which happens when
    /// every position repeats a letter between seed words.
    /// </summary>
    bool checkPuzzle(PuzzleData puzzle, int numWords)
    {
        int height = 0;
        foreach (List<TileData> column in puzzle.tumblers)
        {
            if (column.Count > height)
                height = column.Count;
        }
        if (height != numWords)
            return false;

        // Up to ten times, shuffles one random column and reads the rows of the centred
        // arrangement. A full row spelling a master-list word forces another try, and ten failed
        // tries reject the puzzle.
        int numTrys = 0;
        bool reCheck = true;
        while (numTrys < 10 && reCheck)
        {
            shuffleColumn(puzzle.tumblers[UnityEngine.Random.Range(0, puzzle.tumblers.Length)]);
            reCheck = false;

            int[] midRow = new int[puzzle.tumblers.Length];
            for (int i = 0; i < puzzle.tumblers.Length; i++)
            {
                midRow[i] = Mathf.FloorToInt(puzzle.tumblers[i].Count / 2f);
            }
            for (int i = 0; i < height; i++)
            {
                string word = string.Empty;
                for (int j = 0; j < puzzle.tumblers.Length; j++)
                {
                    // Each column is centred on its middle tile. With height 3, a two-tile column
                    // has midRow 1 and gives rows 0 and 1 for i = 0 and 1, and none for i = 2.
                    // That row is then shorter than the column count and is not checked.
                    int rowIndex = midRow[j] + i - Mathf.FloorToInt(height / 2f);
                    if (puzzle.tumblers[j].Count > rowIndex && rowIndex >= 0)
                        word += puzzle.tumblers[j][rowIndex].letter;
                }
                if (word.Length == puzzle.tumblers.Length && master.CheckWord(word))
                {
                    print(word + " / shuffle again");
                    reCheck = true;
                }
                else
                    print(word);
            }
            numTrys++;
        }
        if (reCheck)
            return false;

        // allWords was filled by recursiveCheck or recursiveFind; each word is lower-cased before
        // lookup.
        foreach (string word in puzzle.allWords)
        {
            if(badWords.Contains(word.ToLower()))
            {
                print("found bad word: " + word);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Logs the index. The full grid, seed words and found words are built only for preset words,
    /// with '_' where a column is shorter than the row.
    /// </summary>
    void printPuzzle(PuzzleData puzzle)
    {
        Debug.Log(puzzle.index);
        console.text = puzzle.index + string.Empty;
        if(setWords)
        {
            string text = "Puzzle #" + puzzle.index + "\n";
            text += "Difficulty: " + puzzle.difficulty + "\n\n";
            for (int i = 0; i < puzzle.words.Count; i++)
            {
                foreach (List<TileData> column in puzzle.tumblers)
                {
                    if (column.Count > i)
                        text += column[i].letter;
                    else
                        text += "_";
                }
                text += "\n";
            }
            text += "\n------------\nSeed Words:\n";
            foreach (string word in puzzle.words)
            {
                text += word + "\n";
            }
            text += "\n------------\nNumber of Words: " + puzzle.allWords.Count + "\n";
            foreach (string word in puzzle.allWords)
            {
                text += word + "\n";
            }
            print(text);
            console.text = text;
        }
    }

    /// <summary>
    /// Each recursiveCheck call enumerates every tile combination, and i is not passed on. Later
    /// passes only meet words already in allWords, so only the first pass changes tiles. Five
    /// columns of three tiles give 3^5 = 243 candidates per pass.
    /// </summary>
    void rateTileUsefulness(PuzzleData puzzle)
    {
        for (int i = 0; i < puzzle.tumblers[0].Count; i++)
        {
            recursiveCheck(new List<TileData>(), 0, puzzle);
        }
    }

    /// <summary>
    /// Depth-first, picks one tile per column, copying the list each step so branches share no
    /// list. At full depth, a new word with nonzero usefulness is recorded. Each of its tiles still
    /// above zero loses that usefulness and counts the word, clamped at 0. A tile at 12 joining a
    /// word worth 10 drops to 2, a second such word takes it to 0, and later words no longer count
    /// toward it.
    /// </summary>
    void recursiveCheck(List<TileData> wordTiles, int tumbler, PuzzleData puzzle)
    {
        if (tumbler == puzzle.tumblers.Length)
        {
            string word = string.Empty;
            foreach (TileData thisTile in wordTiles)
            {
                word += thisTile.letter;
            }

            int usefulness = checkWordUsefulness(word);
            if (usefulness != 0 && !puzzle.allWords.Contains(word))
            {
                puzzle.allWords.Add(word);
                foreach (TileData thisTile in wordTiles)
                {
                    if (thisTile.usefulness != 0)
                    {
                        thisTile.usefulness -= usefulness;
                        thisTile.numWordsImPartOf++;
                        if (thisTile.usefulness <= 0)
                        {
                            thisTile.usefulness = 0;
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < puzzle.tumblers[tumbler].Count; i++)
            {
                List<TileData> newWord = new List<TileData>();
                foreach (TileData thisTile in wordTiles)
                {
                    newWord.Add(thisTile);
                }
                newWord.Add(puzzle.tumblers[tumbler][i]);
                recursiveCheck(newWord, tumbler + 1, puzzle);
            }
        }
    }

    /// <summary>
    /// Scores a word by the first graded list holding it: list 0 gives 10, list 9 gives 1. A word
    /// in none gives 0, which recursiveCheck treats as not a word.
    /// </summary>
    int checkWordUsefulness(string word)
    {
        int rank = 10;
        for (int i = 0; i < lexicon.Length; i++)
        {
            if (lexicon[i].CheckWord(word))
            {
                rank = i;
                break;
            }
        }

        rank = 10 - rank;
        return rank;
    }

    /// <summary>
    /// Same enumeration as rateTileUsefulness, but it only records master-list words in allWords
    /// and leaves tiles untouched.
    /// </summary>
    void justFindAllWords(PuzzleData puzzle)
    {
        for (int i = 0; i < puzzle.tumblers[0].Count; i++)
        {
            recursiveFind(new List<TileData>(), 0, puzzle);
        }
    }

    void recursiveFind(List<TileData> wordTiles, int tumbler, PuzzleData puzzle)
    {
        if (tumbler == puzzle.tumblers.Length)
        {
            string word = string.Empty;
            foreach (TileData thisTile in wordTiles)
            {
                word += thisTile.letter;
            }

            if (master.CheckWord(word) && !puzzle.allWords.Contains(word))
            {
                puzzle.allWords.Add(word);
            }
        }
        else
        {
            for (int i = 0; i < puzzle.tumblers[tumbler].Count; i++)
            {
                List<TileData> newWord = new List<TileData>();
                foreach (TileData thisTile in wordTiles)
                {
                    newWord.Add(thisTile);
                }
                newWord.Add(puzzle.tumblers[tumbler][i]);
                recursiveFind(newWord, tumbler + 1, puzzle);
            }
        }
    }

    /// <summary>
    /// True if the words share a letter at any position; two must be at least as long as one.
    /// </summary>
    bool anyOverlap(string one, string two)
    {
        for (int i = 0; i < one.Length; i++)
        {
            if (one[i] == two[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// The share must be strictly above one half, so exactly half, such as 2 of 4, does not count.
    /// </summary>
    bool overFiftyPctOverlap(string one, string two)
    {
        int matches = 0;
        for (int i = 0; i < one.Length; i++)
        {
            if (one[i] == two[i])
                matches++;
        }
        if ((float)matches / (float)one.Length > 0.5f)
            return true;
        return false;
    }
}

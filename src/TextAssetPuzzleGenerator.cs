/*
 * Generates letter-column puzzles from the words in textList and exports them as a puzzle pack
 * file. Start loads the lexicons and the bad-word file and fills the word pools. Update then
 * builds one candidate per frame until numToGenerate have been accepted, and exports once. Each
 * candidate draws numWords seed words that clash too little at equal positions, turns each letter
 * position into a deduplicated, shuffled column, collects every word the columns can spell, and is
 * kept only if checkPuzzle passes it. listOnly switches word checks from the master lexicon to the
 * words of textList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextAssetPuzzleGenerator : MonoBehaviour
{
    public TextAsset textList;
    [Space(20f)]
    public int numWords;
    public int wordLength;
    public bool uniform;
    public bool listOnly;

    [Space(20f)]
    public int numToGenerate;

    [Space(20f)]
    public TextMeshPro console;

    int nGenerated;
    List<PuzzleData> generatedPuzzles;
    List<PuzzleData> orderedPuzzles;
    HashSet<string> badWords;
    bool exported;
    /// <summary>
    /// words is the pool that getRandomWord consumes, while wordsMaster keeps a full copy of the
    /// filtered list for lookups.
    /// </summary>
    List<string> words;
    List<string> wordsMaster;

    Lexicon master;
    Lexicon[] lexicon;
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

        badWords = new HashSet<string>(System.IO.File.ReadAllLines("badwords.txt"));
        print("badwords: " + badWords.Count);

        init(wordLength);

        console.text = "waiting";
    }

    void init(int wordSize)
    {
        words = new List<string>();
        wordsMaster = new List<string>();
        loadWords();

        generatedPuzzles = new List<PuzzleData>();

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        exported = false;
        nGenerated = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (generatedPuzzles != null) {
            if (generatedPuzzles.Count < numToGenerate) {
                // nGenerated advances even when a candidate is rejected, so accepted puzzles can
                // have gaps in their indices, for example 1, 3, 4 if the second was rejected.
                generateNewPuzzle(nGenerated + 1);
                nGenerated++;
            } else if (generatedPuzzles.Count == numToGenerate && !exported) {
                print("-----\n");
                exported = true;
                exportPuzzles();
            }
        }
    }


    void exportPuzzles()
    {
        string puzzleName = string.Empty;
        if (uniform) {
            puzzleName += "U";
        }
        if (listOnly) {
            puzzleName += "L";
        }
        // Example: uniform on, listOnly off, wordLength 5 and an asset named common give
        // U5_common.
        puzzleName += wordLength;
        puzzleName += "_";
        puzzleName += textList.name;

        StoredPuzzles puzzles = new StoredPuzzles();
        foreach (PuzzleData p in generatedPuzzles) {
            puzzles.AddPuzzle(p);
        }
        PlayerPrefsSerializer.SaveFileES("PuzzlePacks/standardPuzzles/" + puzzleName + ".bytes", puzzles);
    }

    void generateNewPuzzle(int index)
    {
        string[] newWords = new string[numWords];
        newWords[0] = getRandomWord();
        while (!master.CheckWord(newWords[0])) {
            newWords[0] = getRandomWord();
        }
        for (int i = 1; i < numWords; i++) {
            bool sharedLetter = true;
            while (sharedLetter) {
                newWords[i] = getRandomWord();
                while (!master.CheckWord(newWords[i])) {
                    newWords[i] = getRandomWord();
                }
                sharedLetter = false;
                // A candidate is redrawn while it clashes with any earlier seed. In uniform mode,
                // any shared letter at the same position is a clash; otherwise only sharing more
                // than half of the positions is.
                if (uniform) {
                    for (int j = 0; j < i; j++) {
                        if (anyOverlap(newWords[j], newWords[i])) {
                            sharedLetter = true;
                        }
                    }
                } else {
                    for (int j = 0; j < i; j++) {
                        // Example: CRANE and BRINE share R, N and E, which is 3 of 5 = 0.6, so
                        // BRINE is redrawn; two shared letters out of five would pass.
                        if (overFiftyPctOverlap(newWords[j], newWords[i])) {
                            sharedLetter = true;
                        }
                    }
                }
            }
        }
        PuzzleData nextPuzzle = new PuzzleData(wordLength, index);
        for (int i = 0; i < newWords.Length; i++) {
            nextPuzzle.words.Add(newWords[i]);
        }
        // Column i gets letter i of every seed. In uniform mode the seeds never share a letter at
        // one position, so every column keeps numWords tiles; otherwise duplicates can shrink some
        // columns.
        for (int i = 0; i < wordLength; i++) {
            for (int j = 0; j < numWords; j++) {
                TileData td = new TileData();
                td.letter = newWords[j][i];
                nextPuzzle.tumblers[i].Add(td);
            }
            cleanDuplicates(nextPuzzle);
            shuffleColumn(nextPuzzle.tumblers[i]);
        }


        justFindAllWords(nextPuzzle);

        printPuzzle(nextPuzzle);

        if (checkPuzzle(nextPuzzle, numWords)) {
            generatedPuzzles.Add(nextPuzzle);
        } else {
            print("rejected a puzzle");
        }
    }

    void shuffleColumn(List<TileData> column)
    {
        int n = column.Count;
        while (n > 1) {
            n--;
            // Random.Range with ints excludes its upper bound, so k stays below n and the element
            // at n never stays in place; a two-tile column is always swapped.
            int k = Random.Range(0, n);
            TileData value = column[k];
            column[k] = column[n];
            column[n] = value;
        }
    }

    //gets a random word from our word list, and removes the word from the list
    string getRandomWord()
    {
        // Drawn words are removed, so the pool is refilled when one word or none is left.
        if (words.Count <= 1) { loadWords(); print("reloaded dictionary"); }
        // Example: with 10 words the float range is 0 to 8.9, so the floor gives an index from 0
        // to 8.
        int i = Mathf.FloorToInt(Random.Range(0f, (float)words.Count - 1.1f));
        string temp = words[i];
        words.RemoveAt(i);
        return temp;
    }

    void loadWords()
    {
        string[] list = textList.text.Split('\n');
        foreach (string s in list) {
            string ss = s.stripWhitespace().ToUpper();
            if (ss.Length == wordLength) {
                words.Add(ss);
            }
        }
        // build a bigger database for other stuff
        if (wordsMaster.Count == 0) {
            foreach (string s in list) {
                string ss = s.stripWhitespace().ToUpper();
                if (ss.Length == wordLength) {
                    wordsMaster.Add(ss);
                }
            }
        }
    }

    void cleanDuplicates(PuzzleData puzzle)
    {
        foreach (var tumbler in puzzle.tumblers) {
            // Because a walks downward, the entries after a are already distinct. At most one
            // later copy of tumbler[a] can exist, so removing it inside the b loop misses no
            // match.
            for (int a = tumbler.Count - 1; a >= 0; a--) {
                for (int b = a + 1; b < tumbler.Count; b++) {
                    if (tumbler[a].letter == tumbler[b].letter) {
                        tumbler.RemoveAt(b);
                    }
                }
            }
        }
    }

    //makes sure puzzle is good
    bool checkPuzzle(PuzzleData puzzle, int numWords)
    {
        //check longest column
        int longestColumn = 0;
        foreach (var tumbler in puzzle.tumblers) {
            if (tumbler.Count > longestColumn) longestColumn = tumbler.Count;
        }
        // A column holds at most numWords letters, so this rejects a puzzle only when every column
        // lost a letter to duplicates.
        if (longestColumn != numWords) { return false; }

        //check for diagonal
        int attempts = 0;
        bool rejected = true;
        // Up to 10 times, one random column is reshuffled and the rows are read again. A puzzle
        // that still shows a full-width real word in some row after the tenth try is rejected.
        while (attempts < 10 && rejected) {
            shuffleColumn(puzzle.tumblers[Random.Range(0, puzzle.tumblers.Length)]);
            rejected = false;

            //find true center
            int[] center = new int[puzzle.tumblers.Length];
            for (int i = 0; i < puzzle.tumblers.Length; i++) {
                center[i] = Mathf.FloorToInt((float)puzzle.tumblers[i].Count / 2f);
            }
            for (int w = 0; w < longestColumn; w++) {
                string row = string.Empty;
                for (int i = 0; i < puzzle.tumblers.Length; i++) {
                    // Shorter columns are centred against the longest one. With longest 5 and a
                    // column of 3, center is 1, so rows 0 to 4 read indexes -1 to 3 and only rows
                    // 1 to 3 take a letter.
                    int index = center[i] + w - Mathf.FloorToInt(longestColumn / 2f);
                    if (puzzle.tumblers[i].Count > index && index >= 0) {
                        row += puzzle.tumblers[i][index].letter;

                    }
                }
                // Only rows with a letter from every column count. In listOnly mode they are
                // looked up in wordsMaster, otherwise in the master lexicon.
                if (listOnly) {
                    if (row.Length == puzzle.tumblers.Length && wordsMaster.Contains(row)) {
                        print(row + " / shuffle again");
                        rejected = true;
                        
                    } else {
                        print(row);

                    }
                } else {
                    if (row.Length == puzzle.tumblers.Length && master.CheckWord(row)) {
                        print(row + " / shuffle again");
                        rejected = true;

                    } else {
                        print(row);

                    }
                }
               
            }
            attempts++;
        }
        if (rejected) { return false; }

        //check for bad words
        foreach (string s in puzzle.allWords) {
            if (badWords.Contains(s.ToLower())) {
                print("found bad word: " + s);
                return false;
            }
        }

        return true;
    }

    void printPuzzle(PuzzleData puzzle)
    {
        Debug.Log(wordsMaster.Count + "_____");
        Debug.Log(puzzle.index);
        console.text = puzzle.index + string.Empty;
        string l = "Puzzle #" + puzzle.index + "\n";
        l += "Difficulty: " + puzzle.difficulty + "\n\n";


        for (int i = 0; i < puzzle.words.Count; i++) {
            foreach (var tumbler in puzzle.tumblers) {
                if (tumbler.Count > i) {
                    l += tumbler[i].letter;
                } else {
                    l += "_";
                }
            }

            l += "\n";
        }

        l += "\n------------\nSeed Words:\n";

        foreach (string s in puzzle.words) {
            l += s + "\n";
        }

        l += "\n------------\nAdditional Words: " + puzzle.allWords.Count + "\n";
        foreach (string s in puzzle.allWords) {
            l += s + "\n";
        }
        print(l);
        console.text = l;
    }

    //in order to find all words, we have to go through all the combinations
    void justFindAllWords(PuzzleData puzzle)
    {
        // One recursiveFind from column 0 already tries every tile of every column, and the
        // Contains checks keep repeated finds out of allWords.
        for (int i = 0; i < puzzle.tumblers[0].Count; i++) {
            recursiveFind(new List<TileData>(), 0, puzzle);
        }
    }

    void recursiveFind(List<TileData> wordTiles, int tumbler, PuzzleData puzzle)
    {
        // Once a tile has been chosen from every column, the joined letters are tested. The seed
        // words are among these strings, so they land in allWords too.
        if (tumbler == puzzle.tumblers.Length) {
            string test = string.Empty;
            foreach (TileData t in wordTiles) {
                test += t.letter;
            }

            if (listOnly) {
                if (wordsMaster.Contains(test)) {
                    if (!puzzle.allWords.Contains(test)) {
                        puzzle.allWords.Add(test);
                    }
                }
            } else {
                if (master.CheckWord(test)) {
                    if (!puzzle.allWords.Contains(test)) {
                        puzzle.allWords.Add(test);
                    }
                }
            }

        } else {
            // Each branch copies the tiles chosen so far, so the number of candidates is the
            // product of the column sizes, for example 4 x 4 x 4 x 4 x 4 = 1024 for five columns
            // of four.
            for (int i = 0; i < puzzle.tumblers[tumbler].Count; i++) {
                List<TileData> newWordTiles = new List<TileData>();
                foreach (TileData t in wordTiles) {
                    newWordTiles.Add(t);
                }
                newWordTiles.Add(puzzle.tumblers[tumbler][i]);
                recursiveFind(newWordTiles, tumbler + 1, puzzle);
            }
        }
    }


    /// <summary>
    /// Both strings come from the pool filtered to wordLength, so indexing two by one's length
    /// stays in range.
    /// </summary>
    bool anyOverlap(string one, string two)
    {
        for (int i = 0; i < one.Length; i++) {
            if (one[i] == two[i]) {
                return true;
            }
        }
        return false;
    }

    bool overFiftyPctOverlap(string one, string two)
    {
        int howMuchOverlap = 0;
        for (int i = 0; i < one.Length; i++) {
            if (one[i] == two[i]) {
                howMuchOverlap++;
            }
        }
        // The test is strictly more than half, so 2 shared letters out of 4 are allowed.
        if ((float)howMuchOverlap / (float)one.Length > 0.5f) {
            return true;
        }
        return false;
    }
}

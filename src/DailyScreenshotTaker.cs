/*
 * Steps through daily puzzles one day after another, saving each as a screenshot or as a text file
 * of its words in a Twitter folder, under App when AppPuzzles is set and MW otherwise. Each load
 * shows the puzzle through puzzleManager, sets ready, resets delayTime and advances daysForward.
 * Update waits past 0.1 seconds, writes the output, then loads the next day, so the cycle repeats
 * for as long as the component runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

#region thePuzzleManager

public class DailyScreenshotTaker : MonoBehaviour
{
    public bool AppPuzzles = false;
    public bool wordsInstead = false;
    public TypeShiftPuzzleManager puzzleManager;
    public PuzzlePack dailyPuzzles;

    public bool ready = false;
    /// <summary>
    /// Day offset. The loaders pass its negation, so the first load uses 2, then 1, 0, -1 and so
    /// on.
    /// </summary>
    int daysForward = 0;
    string screenshotName = string.Empty;

    float delayTime = 0.0f;

    void Start()
    {
        // Starting at -2 makes the first load pass 2 to the MyRandom day helpers.
        daysForward = -2;
        ready = false;

        if (AppPuzzles)
            loadNextPuzzle();
        else
            loadNextWebPuzzle();
    }

    void loadNextPuzzle()
    {
        delayTime = 0.0f;
        dailyPuzzles = PlayerPrefsSerializer.LoadFileES<PuzzlePack>("PuzzlePacks/dailyPuzzles/" + MyRandom.getDailyPackName(-1 * daysForward) + ".bytes?encrypt=true&password=PUZZLE_PACK_PASSWORD&savelocation=Resources") as PuzzlePack;
        // getDay's result is used as a 1-based position in the pack, so day 1 reads puzzles[0].
        puzzleManager.setupPuzzle(dailyPuzzles.puzzles[MyRandom.getDay(-1 * daysForward) - 1], "daily");
        ready = true;
        
        puzzleManager.tx_clue_author.text = "<#" + ColorX.RGBToHex(puzzleManager.tx_clue_author.color) + "64>Daily Puzzle" + "\n" + MyRandom.getDayTitle(-1 * daysForward);

        // daysForward moves forward before the file name is built, so the name, and the text file
        // name in Update, go one day back (1 - daysForward) to the seed of the day just loaded.
        daysForward++;

        screenshotName = MyRandom.getDailySeed(1 - daysForward) + ".png";
    }

    void loadNextWebPuzzle()
    {
        delayTime = 0.0f;
        StoredPuzzles.CompressedPuzzle puz = new StoredPuzzles.CompressedPuzzle();

        TextAsset file = (TextAsset)Resources.Load("PuzzlePacks/Editor/DailyPuzzleForWebExport/" + MyRandom.getDayWebPackFilename(-1 * daysForward));

        string[] lines = file.text.Split('\n');

        puz.xLen = int.Parse(lines[0]);
        puz.yLen = int.Parse(lines[1]);

        puz.coreWords = new string[puz.yLen];
        puz.allWords = new string[1];
        puz.puzzle = new char[puz.xLen, puz.yLen];

        for (int i = 0; i < puz.yLen; i++)
        {
            for (int j = 0; j < puz.xLen; j++)
            {
                // Character j of a text row goes to column j, so each file row fills the grid's
                // second index.
                puz.puzzle[j, i] = lines[4 + i][j];
            }
        }

        for (int i = 0; i < puz.yLen; i++)
        {
            puz.coreWords[i] = lines[4 + puz.yLen + i];
        }

        // allWords takes the line after all the core words.
        puz.allWords[0] = lines[4 + puz.yLen + puz.yLen];

        puzzleManager.setupPuzzle(puz, "daily");

        ready = true;

        puzzleManager.tx_clue_author.text = "<#" + ColorX.RGBToHex(puzzleManager.tx_clue_author.color) + "64>Merriam-Webster.com Daily Puzzle" + "\n" + MyRandom.getDayTitle(-1 * daysForward);

        daysForward++;

        screenshotName = MyRandom.getDailySeed(1 - daysForward) + ".png";

    }

    void Update()
    {
        // delayTime grows only while this test fails, and every load resets it, so output comes at
        // least 0.1 seconds after a puzzle is set up.
        if (ready && delayTime >
            0.1f)
        {
            if (wordsInstead)
            {
                string fileData = string.Empty;

                // Joins the words with commas and an "and" before the last. Three words A, B, C
                // give "A, B, and C", two give "A, and B" and one gives just "A".
                for (int i = 0; i < puzzleManager.theWords.Length; i ++)
                {
                    fileData += puzzleManager.theWords[i];
                    
                    if (i == puzzleManager.theWords.Length - 2)
                        fileData += ", and ";
                    else if ( i != puzzleManager.theWords.Length - 1 )
                        fileData += ", ";
                }
                
                Debug.Log(fileData);

                if (AppPuzzles)
                {
                    System.IO.File.WriteAllText ( Application.dataPath + "/../Twitter/App/" + MyRandom.getDailySeed(1 - daysForward) + ".txt", fileData );
                }                  
                else
                {
                    System.IO.File.WriteAllText(Application.dataPath + "/../Twitter/MW/" + MyRandom.getDailySeed(1 - daysForward) + ".txt", fileData);
                }
            }
            else if (AppPuzzles)
                Application.CaptureScreenshot("Twitter/App/" + screenshotName);
            else
                Application.CaptureScreenshot("Twitter/MW/" + screenshotName);
            
            // Cleared before the next load, so the loader's own ready = true starts a fresh wait.
            ready = false;

            if (AppPuzzles)
                loadNextPuzzle();
            else
                loadNextWebPuzzle();
        }
        else
            delayTime += Time.deltaTime;
    }
}

#endregion

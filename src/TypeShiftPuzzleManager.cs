/*
 * Runs one word-sliding puzzle from setup to completion: columns of letter tiles (SafeWordsColumn)
 * are filled from compressed puzzle data, and the row under checkPosition is read by raycast in
 * checkWord to form a word. In standard mode a word counts when it is in the lexicon, and each new
 * word solves its tiles. In clue mode a word counts when it matches the answer of a clue line near
 * the touch point. Score, found words, clue state and elapsed time are saved after each counted
 * word by savePuzzle and restored by loadPuzzle, which setupPuzzle calls after building the tiles.
 * The class also drives hints, the tutorial, the word-definition web view, pause, the daily-puzzle
 * statistics and the level-over panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KHD;
using System;
using AUDIO;
using TMPro;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Call one of the setupPuzzle overloads or startTutorial before play. Each of them sets pLength
/// and puzzleMode before calling initPuzzleObjects, because that method places the board and camera
/// from those two values.
/// </summary>
public class TypeShiftPuzzleManager : MonoBehaviour {
    /// <summary>
    /// Chooses the storage backend: true keeps progress in ObscuredPrefs keys, false writes files
    /// under Application.persistentDataPath and deletes the matching prefs keys.
    /// </summary>
    public bool saveOldStyle;
    public TypeShiftManager manager;
    public LevelGroup packManager;
    public MenuManager menuManager;
    public LocalHighscoreListManager leaderboards;
    public TweetAScreenshot screenshotSharer;
    public GameObject shareButton, puzzleOverShareButton;
    public GameObject puzzleTopShade, puzzleBotShade;
    public DailyHighscoreStorage dailyHighscores;
    public int currentDailySeed;
    public tk2dCamera puzzleCamera;
    public tk2dCamera uiCamera;
    public enum PuzzleMode { standard, clue};
    /// <summary>
    /// Column objects indexed by board column. Only the first xLen (or pLength) entries are active
    /// for a puzzle, and the rest are deactivated during setup.
    /// </summary>
    public SafeWordsColumn[] tumblers;
	/// <summary>
	/// In standard mode score counts solved tiles and nTiles is the total tile count, so the puzzle
	/// is complete when they are equal. In clue mode both count clues.
	/// </summary>
	private int score, nTiles;
    public GameObject[] stars;
	/// <summary>
	/// Elapsed seconds, advanced in Update. For the daily puzzle, using a hint adds 90000 once as a
	/// marker, and code that reports times subtracts it back out.
	/// </summary>
	private float totalTime;
    private float lastHintTime;
    private float hintSpacing;
    public bool solved;
    // lifeline stuff
    private ObscuredInt hints;
    public bool webViewShowing;
    public GameObject hintButton;
    public float verticalOffset;
    public Transform checkPosition, checkPosition2, checkPosition3, gameboard;
	public GameObject backButton, nextButton;
    public GameObject hideWebViewButton, definitionUI;
    public TextMeshPro favHeartIcon;
    public int tutorialStep;
    public TextMeshPro tx_score, tx_score_block, tutorialText, tx_clue, tx_clue_author, tx_hints;
    public TextMeshPro hintText, videoIcon;
    public bool onWordNow, playingTutorial;
    private string currentPuzzleMode;
    private string currentPuzzleTitle;
    public bool paused;
    public GameObject clueTutorial, dailyHintTutorial;
	public GameObject levelOverObject;
    public TextMeshPro levelOverInfo;
    public GameObject pauseScreen;
    public TWButton resume;
    /// <summary>
    /// True when a daily puzzle that is already solved is opened only to view its result. It stops
    /// Update from overwriting the score text and makes unlockPuzzleAnimation skip the board
    /// animation.
    /// </summary>
    public bool justCheckingPuzzleSolution;
    /// <summary>
    /// Alternative standard layout. Every core word is stacked in every column, and three rows must
    /// all spell core words at once.
    /// </summary>
    public bool cubed;
    public AnimationCurve fallInCurve, falloutCurve;

    /// <summary>
    /// Core words of the current standard puzzle. These drive tile usefulness, hints and the
    /// core/additional split on the level-over screen.
    /// </summary>
    public string[] theWords;
    /// <summary>
    /// Words counted so far in this puzzle. It decides whether a matched word is new (extra) and is
    /// persisted as a dot-separated list.
    /// </summary>
    public List<string> foundWords;
    public List<PuzzleClueData> clues;
    public String curWord;
    public PuzzleMode puzzleMode;
    public GameObject interactionBlocker;
    /// <summary>
    /// pLength is the word length and board width read from the puzzle grid's first dimension.
    /// pWords holds the second dimension in clue mode.
    /// </summary>
    public int pLength, pWords;
    /// <summary>
    /// Standard-mode dictionary: the core words followed by any other valid words not already
    /// listed, with no duplicates.
    /// </summary>
    private List<string> lexicon;
    public string puzzleName;

    // Use this for initialization
    void Awake() {
        playingTutorial = false;
        onWordNow = false;
        puzzleMode = PuzzleMode.standard;
        clues = new List<PuzzleClueData>();
    }
    /// <summary>
    /// Asks every column, active or not, to refresh its tile colours.
    /// </summary>
    void updateColors() {
        for (int i = 0; i < tumblers.Length; i++) {
            tumblers[i].updateColors();
        }
    }
    void Start() {
    }
    /// <summary>
    /// Builds a standard (or daily, when puzzleName is "daily") puzzle. It fills the columns,
    /// restores saved progress through loadPuzzle, and opens straight onto the solved view if
    /// today's daily already has a positive stored score.
    /// </summary>
    public void setupPuzzle(StoredPuzzles.CompressedPuzzle puzzleData, string puzzleName, LevelGroup pack = null) {
        currentPuzzleTitle = puzzleName.Replace("_", "-");
        tx_score_block.gameObject.SetActive(true);
        tx_score.transform.localPosition = tx_score.transform.localPosition.MoveXTo(-1.66f);
        justCheckingPuzzleSolution = false;
        shareButton.SetActive(true);
        if (puzzleName == "daily") {
            puzzleOverShareButton.SetActive(true);
        } else {
            puzzleOverShareButton.SetActive(false);
        }
        paused = false;
        levelOverObject.SetActive(false);
        backButton.SetActive(true);
        loadHints();
        packManager = pack;
        if (puzzleName == "daily") {
            // The "64" after the hex colour is an alpha suffix, so the header is drawn
            // semi-transparent in the text's own colour.
            tx_clue_author.text = "<#" + tx_clue_author.color.RGBToHex() + "64>Daily Puzzle\n" + MyRandom.getDayTitle(0);
        } else {
            // Position within the current page is shown 1-based. For example, with a page size of
            // 12, currentLevel 14 on page 1 gives 14 - 12 + 1 = 3, so the label reads "3 of 12".
            tx_clue_author.text = "<#" + tx_clue_author.color.RGBToHex() + "64>" + packManager.packName + " - " + (packManager.currentLevel - packManager.getPageSize() * packManager.currentPage + 1) + " of " + packManager.getPageSize();
        }
        this.puzzleName = puzzleName;
        lexicon = new List<string>();
        // Core words go in first so they keep their order; the allWords loop then only appends
        // words not yet present.
        foreach (string s in puzzleData.coreWords) {
            lexicon.Add(s);
        }
        foreach (string s in puzzleData.allWords) {
            if (!lexicon.Contains(s)) {
                lexicon.Add(s);
            }
        }
        
        gameboard.eulerAngles = new Vector3(0, 0, 0);
        interactionBlocker.SetActive(false);
        score = 0;
        totalTime = 0;
        webViewShowing = false;
        updateClueText();
        puzzleMode = PuzzleMode.standard;
        // GetLength(0) is the column count of the char grid, which is also the word length.
        pLength = puzzleData.puzzle.GetLength(0);
        // Must run after puzzleMode and pLength are set. It also resets score, solved and nTiles
        // to zero before the tile loop counts tiles into nTiles.
        initPuzzleObjects();
        theWords = new string[puzzleData.coreWords.Length];
        for (int i = 0; i < puzzleData.coreWords.Length; i++) {
            theWords[i] = puzzleData.coreWords[i];
        }
        int xPos = 0;
        foreach (SafeWordsColumn s in tumblers) {
            if (xPos < puzzleData.xLen) {
                s.gameObject.SetActive(true);
                s.init(xPos);
                s.clearColumn();
                if (cubed) {
                    // Rotates the order in which core words are stacked in each column. For
                    // example, with 4 core words and offset 2, the column gets words 2, 3, 0, 1 in
                    // that order.
                    int offset = UnityEngine.Random.Range(0, puzzleData.coreWords.Length - 1);
                    for (int j = offset; j < puzzleData.coreWords.Length; j++) {
                        s.addTile(puzzleData.coreWords[j][xPos], 2);
                        nTiles++;
                    }
                    for (int j = 0; j < offset; j++) {
                        s.addTile(puzzleData.coreWords[j][xPos], 2);
                        nTiles++;
                    }
                } else {
                    for (int yPos = 0; yPos < puzzleData.yLen; yPos++) {
                        // '*' marks an empty grid cell, so no tile is created for it.
                        if (puzzleData.puzzle[xPos, yPos] != '*') {
                            // Usefulness is how many core words use this letter in this column.
                            // For example, a 'B' in column 0 with core words BIRD, BEAR and CAKE
                            // gets 2.
                            int usefulness = 0;
                            for (int i = 0; i < theWords.Length; i++) {
                                if (theWords[i][xPos] == puzzleData.puzzle[xPos, yPos]) {
                                    usefulness++;
                                }
                            }
                            s.addTile(puzzleData.puzzle[xPos, yPos], usefulness);
                            nTiles++;
                        }
                    }
                }
                // Runs after all tiles of the column exist, so the whole column is laid out at
                // once.
                s.justDistributeReversed();
            } else {
                s.gameObject.SetActive(false);
            }

            xPos++;
        }
        // Must follow tile creation and the nTiles count, because loadPuzzle only restores
        // standard progress when the saved tile count equals nTiles.
        loadPuzzle();
        updateClueText();

        // A positive stored daily score means today's daily is already complete. The board is
        // shown fully solved, the completion panel is dropped into place, and
        // justCheckingPuzzleSolution freezes the score text.
        if (puzzleName == "daily" && dailyHighscores.getScore(MyRandom.getDailySeed()) > 0) {
            levelOverObject.SetActive(true);
            populateGameOverText(false);
            nextButton.SetActive(true);
            levelOverObject.transform.localPosition = levelOverObject.transform.localPosition.MoveYTo(0.37f);
            foreach (SafeWordsColumn c in tumblers) {
                c.setAllSolved();
            }
            tx_score.text = nTiles + "/" + nTiles;
            LeanTween.moveLocalY(nextButton, -6.42f, 0.3f).setEase(LeanTweenType.easeOutQuad);
            justCheckingPuzzleSolution = true;
        }
    }
    /// <summary>
    /// Builds a clue puzzle. The answer words come from the clue list, nTiles becomes the number of
    /// clues, and each tile carries how many clue answers still need it.
    /// </summary>
    public void setupPuzzle(CompressedCluePuzzle puzzleData, string puzzleName, LevelGroup pack) {
        currentPuzzleTitle = puzzleName.Replace("_", "-");
        tx_score_block.gameObject.SetActive(false);
        tx_score.transform.localPosition = tx_score.transform.localPosition.MoveXTo(-1.09f);
        justCheckingPuzzleSolution = false;
        shareButton.SetActive(false);
        puzzleOverShareButton.SetActive(false);
        paused = false;
        levelOverObject.SetActive(false);
        backButton.SetActive(true);
        loadHints();
        // An author string of the form "a~b" shows b as a first line and "By a" beneath it.
        // Without a '~', the whole string is the author.
        if (puzzleData.author.Contains("~")) {
            string[] temp = puzzleData.author.Split('~');
            tx_clue_author.text = temp[1] + "\n<#" + tx_clue_author.color.RGBToHex() + "64>By " + temp[0];
        } else {
            tx_clue_author.text = "<#" + tx_clue_author.color.RGBToHex() + "64>By " + puzzleData.author;
        }
        packManager = pack;
        this.puzzleName = puzzleName;
        // Clue mode leaves the lexicon empty because words are matched against clue answers in
        // checkWord instead.
        lexicon = new List<string>();
        
        gameboard.eulerAngles = new Vector3(0, 0, 0);
        interactionBlocker.SetActive(false);
        score = 0;
        totalTime = 0;
        webViewShowing = false;
        puzzleMode = PuzzleMode.clue;
        pLength = puzzleData.puzzle.GetLength(0);
        pWords = puzzleData.puzzle.GetLength(1);
        initPuzzleObjects();
        // Clue state is rebuilt from the puzzle data with every clue unsolved. loadPuzzle then
        // marks saved clues as solved.
        clues.Clear();
        for (int i = 0; i < puzzleData.clues.Length; i++) {
            PuzzleClueData temp;
            temp.clue = puzzleData.clues[i];
            temp.clueWord = puzzleData.clueWords[i];
            temp.solved = false;
            clues.Add(temp);
        }
        nTiles = puzzleData.clues.Length;
        int xPos = 0;
        Debug.Log("load---");
        foreach (SafeWordsColumn s in tumblers) {
            if (xPos < puzzleData.xLen) {
                s.gameObject.SetActive(true);
                s.init(xPos);
                s.clearColumn();
                for (int yPos = 0; yPos < puzzleData.yLen; yPos++) {
                    if (puzzleData.puzzle[xPos, yPos] != '*') {
                        int usefulness = 0;
                        for (int i = 0; i < puzzleData.clueWords.Length; i++) {
                            if (puzzleData.clueWords[i][xPos] == puzzleData.puzzle[xPos, yPos]) {
                                usefulness++;
                            }
                        }
                        s.addTile(puzzleData.puzzle[xPos, yPos], usefulness);
                    }
                    
                }
                s.justDistribute();
            } else {
                s.gameObject.SetActive(false);
            }

            xPos++;
        }
        // The counts given by addTile are cleared and recounted below. The recount compares each
        // clue answer's letter against each tile's actual letter, and also sets
        // startingUsefulness. loadPuzzle relies on that value to tell whether a saved tile has
        // been used.
        for (int x = 0; x < puzzleData.xLen; x++) {
            for (int t = 0; t < tumblers[x].tiles.Count; t++) {
                tumblers[x].tiles[t].usefulness = tumblers[x].tiles[t].startingUsefulness = 0;
            }
        }
        for (int c = 0; c < clues.Count; c++) {
            for (int x = 0; x < puzzleData.xLen; x++) {
                for (int t = 0; t < tumblers[x].tiles.Count; t++) {
                    if (clues[c].clueWord[x] == tumblers[x].tiles[t].getLetter()[0]) {
                        tumblers[x].tiles[t].usefulness++;
                        tumblers[x].tiles[t].startingUsefulness++;
                        // Setting showUsefulness also turns off word highlighting in clue mode;
                        // see the hilight condition in checkWord.
                        tumblers[x].tiles[t].showUsefulness = true;
                    }
                }
            }
        }
        loadPuzzle();
        updateClueText();
        // The clue tutorial opens on the first clue puzzle only. closeClueTutorial sets the flag.
        if (!ObscuredPrefs.GetBool("sawClueTutorial", false)) {
            openClueTutorial();
        }
        
    }
    /// <summary>
    /// Sets up a fixed 4-letter tutorial board whose only words are BIRD and WIRE. Column 0 holds W
    /// and B, and column 3 holds E and D, for 6 tiles in total.
    /// </summary>
    public void startTutorial() {
        foundWords.Clear();
        puzzleName = string.Empty;
        pLength = 4;
        puzzleMode = PuzzleMode.standard;
        initPuzzleObjects();
        justCheckingPuzzleSolution = false;
        tx_clue_author.text = string.Empty;
        shareButton.SetActive(false);
        puzzleOverShareButton.SetActive(false);
        lexicon = new List<string>();
        lexicon.Add("BIRD");
        lexicon.Add("WIRE");
        
        gameboard.eulerAngles = new Vector3(0, 0, 0);
        updateClueText();
        hintButton.SetActive(false);
        // The back button is hidden during the tutorial. releasePuzzleAnimation adds a menu back
        // step when the tutorial ends.
        backButton.SetActive(false);
        foreach (GameObject g in stars) {
            g.SetActive(false);
        }
        playingTutorial = true;
        tutorialStep = 0;
        tutorialText.text = "Slide columns <#ffffff>up</color> or <#ffffff>down</color>.\nTry to <#ffffff>spell a word in the center row</color>.";
        nTiles = 6;
        solved = false;
        score = 0;
        int xPos = 0;
        Vector3 temp = gameboard.position;
        temp.x = verticalOffset;
        gameboard.position = temp;
        foreach (SafeWordsColumn s in tumblers) {
            if (xPos < pLength) {
                s.gameObject.SetActive(true);
                s.init(xPos);
                s.clearColumn();
                switch (xPos) {
                    case 0:
                        // Usefulness 1000 gives tutorial tiles a fixed value that no real count
                        // would reach.
                        s.addTile('W', 1000);
                        s.addTile('B', 1000);
                        break;
                    case 1:
                        s.addTile('I', 1000);
                        break;
                    case 2:
                        s.addTile('R', 1000);
                        break;
                    case 3:
                        s.addTile('E', 1000);
                        s.addTile('D', 1000);
                        break;
                    default:
                        break;
                }
                s.justDistribute();
            } else {
                s.gameObject.SetActive(false);
            }
            xPos++;
        }
        tumblers[0].animateTriangle(1, true, true);
        // Column 3 starts on E, so sliding column 0 to W spells WIRE and sliding to B spells BIRE
        // until column 3 is moved to D.
        tumblers[3].setToLetter('E', true);
    }
    /// <summary>
    /// Shared reset for every setup path. It hides the shades in cubed mode, clears the stars and
    /// tutorial text, and resets score, solved and nTiles. It then positions the board and camera
    /// from pLength and puzzleMode, so both must be set before it is called.
    /// </summary>
    void initPuzzleObjects() {
        puzzleTopShade.SetActive(!cubed);
        puzzleBotShade.SetActive(!cubed);
        levelOverObject.SetActive(false);
        foreach (GameObject g in stars) {
            g.SetActive(false);
        }
        tutorialText.text = string.Empty;
        updateHintText();
        onWordNow = false;
        manager.palettes.setPaletteColors();
        // The board's x position depends on word length: 4 letters use a fixed offset, 5 letters
        // use half of verticalOffset, and any other length sits at 0.
        if (pLength == 4) {
            Vector3 cTemp = gameboard.position;

            cTemp.x = 1.31f;
            gameboard.position = cTemp;
        } else if (pLength == 5) {
            Vector3 cTemp = gameboard.position;

            cTemp.x = verticalOffset / 2;
            gameboard.position = cTemp;
        } else {
            Vector3 cTemp = gameboard.position;

            cTemp.x = 0f;
            gameboard.position = cTemp;
        }
        score = 0;
        solved = false;
        nTiles = 0;
        // Standard puzzles use a wider view for 7 letters. Clue puzzles shrink the zoom as the
        // grid gets wider (11, 9, 8, 7, otherwise) and shift the camera down, leaving room for the
        // clue list.
        if (puzzleMode == PuzzleMode.standard) {
            if (pLength == 7) {
                puzzleCamera.ZoomFactor = .71f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.x = 1.27f;
                temp.y = 0;
                puzzleCamera.transform.position = temp;
            } else {
                puzzleCamera.ZoomFactor = .82f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.x = .62f;
                temp.y = 0;
                puzzleCamera.transform.position = temp;
            }
        } else if (puzzleMode == PuzzleMode.clue) {
            if (pLength == 11) {
                puzzleCamera.ZoomFactor = .45f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.x = 3.83f;
                temp.y = -3.1f;
                puzzleCamera.transform.position = temp;
            } else if (pLength == 9) {
                puzzleCamera.ZoomFactor = .55f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.x = 2.56f;
                temp.y = -3.1f;
                puzzleCamera.transform.position = temp;
            }  else if (pLength == 8) {
                puzzleCamera.ZoomFactor = .6f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.x = 1.89f;
                temp.y = -1.61f;
                puzzleCamera.transform.position = temp;
            } else if (pLength == 7) {
                puzzleCamera.ZoomFactor = .65f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.y = -3;
                temp.x = 1.27f;
                puzzleCamera.transform.position = temp;
            } else {
                puzzleCamera.ZoomFactor = .65f;
                Vector3 temp = puzzleCamera.transform.position;
                temp.y = -3;
                temp.x = .62f;
                puzzleCamera.transform.position = temp;
            }
        }
    }
    /// <summary>
    /// Opens the definition web view for a tapped word outside clue mode. It pushes a back-stack
    /// entry that hideWordDefinition pops, and updates the favourite heart for that word.
    /// </summary>
    public void showOtherWordDefinition(string word) {
        if (puzzleMode != PuzzleMode.clue) {
            NoodleBackHandler.instance.PushToBackStack(hideWordDefinition);
            // The first lookup records that the lookup tip has been seen. The level-over screen
            // checks that flag before offering the tip.
            if (!ObscuredPrefs.GetBool("seenLookupTutorial", false)) {
                ObscuredPrefs.SetBool("seenLookupTutorial", true);
                manager.tutorial.hide();
                ObscuredPrefs.Save();
            }
            AudioManager.PlayButtonPress();
            setInset();
            curWord = word;
            if (manager.wordlist_favorites.contains(curWord)) {
                // "w" and "x" are icon-font glyphs for the filled and empty heart. favoriteWord
                // toggles between them by reading this text.
                favHeartIcon.text = "w";
            } else {
                favHeartIcon.text = "x";
            }
            manager._webView.Load(MyRandom.getLink(word));
            manager._webView.Show();
            webViewShowing = true;
            hideWebViewButton.SetActive(true);
        }
    }
    /// <summary>
    /// Same web view as showOtherWordDefinition, but for curWord, which checkWord sets to the last
    /// counted word.
    /// </summary>
    public void showWordDefinition() {
        NoodleBackHandler.instance.PushToBackStack(hideWordDefinition);
        setInset();
        manager._webView.Load(MyRandom.getLink(curWord));
        manager._webView.Show();
        webViewShowing = true;
        hideWebViewButton.SetActive(true);
    }
    void setInset() {
        manager._webView.insets.bottom = 155;
    }
    /// <summary>
    /// Undoes both definition entry points. The PopStack matches the PushToBackStack made when the
    /// view was shown.
    /// </summary>
    public void hideWordDefinition() {
        NoodleBackHandler.instance.PopStack();
        hideWebViewButton.SetActive(false);
        manager._webView.Hide();
        hideDefinitionUI();
        webViewShowing = false;
    }
    /// <summary>
    /// Posts a screenshot asking for help. The daily version adds that day's hashtag.
    /// </summary>
    void shareForHelp() {
        if (puzzleName == "daily") {
            screenshotSharer.takeScreenshot("I'm stuck on the #Typeshift Daily! Any ideas? " + MyRandom.getDayHashtag(MyRandom.getDailySeed()));

        } else {
            screenshotSharer.takeScreenshot("I'm stuck on this #Typeshift puzzle! Any ideas? ");
        }
    }
    /// <summary>
    /// Handles the hint button. A daily hint first requires the daily hint tutorial to have been
    /// seen, and then costs time. Clue mode opens the clue help instead. Otherwise, the method
    /// spends one stored hint to move columns towards a core word, or offers a rewarded video when
    /// no hints are left.
    /// </summary>
    void getHint() {
        if (puzzleName == "daily") {
            if (!ObscuredPrefs.GetBool("sawDailyHintTutorial", false)) {
                openDailyHintTutorial();
                return;
            } else if (hints > 0) {
                if (totalTime < 90000f) {
                    totalTime += 90000f;
                }
                totalTime += 600f;
            }
        }
        if (levelOverObject.activeSelf) {
            return;
        }
        if (puzzleMode == PuzzleMode.clue) {
            openClueTutorial();
            return;
        }

        if (hints > 0) {
            KHD.FlurryAnalytics.Instance.LogEventWithParameters("Used Hint", new Dictionary<string, string> { { "level", puzzleName } });
            // The scan is column by column, top to bottom. The core word chosen is the first one
            // whose letter in that column equals that tile's letter.
            Vector2 firstUnsolved = findFirstUnsolvedLetter();
            char letter = tumblers[(int)firstUnsolved.x].tiles[(int)firstUnsolved.y].getLetter()[0];
            string hintWord = string.Empty;
            for (int i = 0; i < theWords.Length; i++) {
                if (theWords[i][(int)firstUnsolved.x] == letter) {
                    hintWord = theWords[i];
                    break;
                }
            }
            // Columns are moved in order, from column 0 up to pLength, until one setToLetter call
            // returns true. The hint then stops there.
            int count = 1;
            int xPos = 0;
            foreach (SafeWordsColumn c in tumblers) {
                if (c.setToLetter(hintWord[xPos])) {
                    count--;
                }
                if (count == 0) {
                    break;
                }
                xPos++;
                if (xPos == pLength) {
                    break;
                }
            }
            // The hint is spent and saved immediately, so a restart does not refund it.
            hints--;
            ObscuredPrefs.SetInt("hints", hints);
            ObscuredPrefs.Save();
            updateHintText();
        } else if (manager.adManager.isRewardedVideoAvailable()) {
            manager.adManager.showRewardedVideo();
        }
    }
    /// <summary>
    /// Returns the (column, tile index) of the first tile not yet solved, or (-1, -1) when every
    /// tile in every column is solved.
    /// </summary>
    Vector2 findFirstUnsolvedLetter() {
        Vector2 letterLocation = new Vector2(-1, -1);
        for (int i = 0; i < tumblers.Length; i++) {
            for (int j = 0; j < tumblers[i].tiles.Count; j++) {
                if (!tumblers[i].tiles[j].solved) {
                    letterLocation.x = i;
                    letterLocation.y = j;
                    return letterLocation;
                }
            }
        }
        return letterLocation;
    }
    /// <summary>
    /// Clears the highlight on the center row, but only when that row currently shows a counted
    /// word.
    /// </summary>
    public void unhilightCenter() {
        if (onWordNow) {
            RaycastHit[] hits = Physics.RaycastAll(checkPosition.position, new Vector3(1f, 0f, 0f), Mathf.Infinity);
            foreach (RaycastHit r in hits) {
                if (r.collider.tag == "Tile") {
                    r.collider.gameObject.GetComponent<SafeWordsTile>().unHilight();
                }
            }
        }
    }
    /// <summary>
    /// Reads the row at the given marker by casting a ray along +x and placing each hit tile's
    /// letter at its colNumber. A column with no tile on the row contributes nothing, which gives a
    /// shorter string.
    /// </summary>
    public string getWord(Transform checkPosition) {
        string[] test = new string[pLength];

        RaycastHit[] hits = Physics.RaycastAll(checkPosition.position, new Vector3(1f, 0f, 0f), Mathf.Infinity);
        foreach (RaycastHit r in hits) {
            if (r.collider.tag == "Tile") {
                test[r.collider.gameObject.GetComponent<SafeWordsTile>().colNumber] = r.collider.gameObject.GetComponent<SafeWordsTile>().getLetter();
            }
        }
        
        string word = string.Empty;
        for (int i = 0; i < pLength; i++) {
            word += test[i];
        }
        return word;
    }
    /// <summary>
    /// Core move handler. It reads the center row and decides whether it is a valid word for the
    /// current mode. If the word is new, it scores the unsolved tiles, updates statistics and pack
    /// progress, runs completion when score reaches nTiles, animates the tiles and saves progress.
    /// </summary>
    public void checkWord() {
        paused = false;
        string[] test = new string[pLength];

        RaycastHit[] hits = Physics.RaycastAll(checkPosition.position, new Vector3(1f, 0f, 0f), Mathf.Infinity);
        // count is the number of tiles in the row that are still unsolved. It becomes the score
        // gain for a new standard word.
        bool extra = false;
        int count = 0;
        foreach (RaycastHit r in hits) {
            if (r.collider.tag == "Tile") {
                test[r.collider.gameObject.GetComponent<SafeWordsTile>().colNumber] = r.collider.gameObject.GetComponent<SafeWordsTile>().getLetter();
                if (!r.collider.gameObject.GetComponent<SafeWordsTile>().solved) {
                    extra = true;
                    count++;
                }
                // Any rock tile on the row cancels the check, with no scoring and no onWordNow
                // change.
                if (r.collider.gameObject.GetComponent<SafeWordsTile>().isRock) {
                    return;
                }
            }
        }
        string word = string.Empty;
        for (int i = 0; i < pLength; i++) {
            word += test[i];
        }
        // extra is reassigned here to mean "word not counted before". Repeating a found word then
        // skips all scoring, saving and animation.
        extra = !foundWords.Contains(word);
        if (playingTutorial) {
            updateTutorial(word);
        }
        bool passed = false;
        // These row patterns are dropped before any mode check, so they never count.
        if (word == "SPIKS") {
            return;
        }
        if (word.Contains("SSS")) {
            return;
        }
        if (puzzleMode == PuzzleMode.standard) {
            // All three rows must each match a core word. When they do, every tile is solved and
            // score is set so that adding the center row's unsolved count below reaches nTiles.
            // For example, with nTiles 15, a 5-letter word and 5 unsolved center tiles, score
            // becomes 10 + 5 = 15.
            if (cubed) {
                int success = 0;
                for (int i = 0; i < theWords.Length; i++) {
                    if (theWords[i] == word) {
                        Debug.Log(theWords[i]);
                        success++;
                        break;
                    }
                }
                string temp1 = getWord(checkPosition2);
                string temp2 = getWord(checkPosition3);
                for (int i = 0; i < theWords.Length; i++) {
                    if (theWords[i] == temp1) {
                        Debug.Log(theWords[i]);
                        success++;
                        break;
                    }
                }
                for (int i = 0; i < theWords.Length; i++) {
                    if (theWords[i] == temp2) {
                        Debug.Log(theWords[i]);
                        success++;
                        break;
                    }
                }
                if (success == 3) {
                    passed = true;
                    foreach (SafeWordsColumn s in tumblers) {
                        foreach (SafeWordsTile st in s.tiles) {
                            st.solve(0, 0, true);
                        }
                    }
                    score = nTiles - word.Length;
                } else {
                    return;
                }
            } else {
                passed = lexicon.Contains(word);
            }
        } else if (puzzleMode == PuzzleMode.clue) {
            // The clue line nearest the touch point and the lines on either side are tried. For
            // example, index 4 checks clues 3, 4 and 5, clamped to the list's bounds.
            int index = TMP_TextUtilities.FindNearestLine(tx_clue, Input.mousePosition, uiCamera.GetComponent<Camera>());
            for (int i = Mathf.Max(index - 1, 0); i < Mathf.Min(index + 2, clues.Count); i++) {
                Debug.Log(clues[i].clueWord.Substring(0, pLength));
                // Clue answers may carry a "~display" suffix, so only the first pLength characters
                // are compared with the row.
                if (clues[i].clueWord.Substring(0, pLength) == word) {
                    if (!clues[i].solved) {
                        PuzzleClueData temp = clues[i];
                        temp.solved = true;
                        clues[i] = temp;
                        updateClueText();
                        passed = true;
                    }
                }
            }
        }
        // solved guards against counting further words after completion.
        if (passed && !solved) {
            curWord = word;
            onWordNow = true;
            foreach (RaycastHit r in hits) {
                if (r.collider.tag == "Tile") {
                    // Highlighting is skipped in the tutorial, and in clue mode whenever tiles
                    // show usefulness counts.
                    if (puzzleMode != PuzzleMode.clue || !tumblers[0].tiles[0].showUsefulness) {
                        if (!playingTutorial) {
                            r.collider.gameObject.GetComponent<SafeWordsTile>().hilight();
                        }
                    }
                }
            }

            if (extra) {
                if (puzzleMode == PuzzleMode.standard) {
                    score += count;
                } else if (puzzleMode == PuzzleMode.clue) {
                    score++;
                    foreach (RaycastHit r in hits) {
                        if (r.collider.tag == "Tile") {
                            // In clue mode each tile in the word loses one remaining use.
                            // savePuzzle stores these counts, and loadPuzzle treats a tile as
                            // solved once its count drops below startingUsefulness.
                            r.collider.gameObject.GetComponent<SafeWordsTile>().usefulness--;
                        }
                    }
                }
                foundWords.Add(word);
                // Completion percentage. For example, 12 of 20 tiles gives 60. Exactly 100 takes
                // the completion branch, and anything lower is stored as a negative progress
                // value.
                float lazyScore = (float)score;
                lazyScore /= nTiles;
                lazyScore *= 100;
                ObscuredBool firstCompletion = false;
                if (!playingTutorial && puzzleName != "daily") {
                    firstCompletion = (packManager.isFirstCompletion());
                }
                if (Mathf.RoundToInt(lazyScore) == 100) {
                    if (puzzleName == "daily") {
                        // A negative stored score means today's daily has no completion time yet,
                        // so the completion statistics are recorded only once.
                        if (dailyHighscores.getScore(MyRandom.getDailySeed()) < 0) {
                            // The time without the hint marker, as the per-day figures store it.
                            int unhintedTime = Mathf.FloorToInt(totalTime < 90000f ? totalTime : totalTime - 90000f);
                            // Overall counters use the hint-free time. The per-weekday totals and
                            // best time below use the same adjustment, indexed by getDayOfWeek() -
                            // 1.
                            ObscuredPrefs.SetInt("TotalDailyPuzzlesSolved", ObscuredPrefs.GetInt("TotalDailyPuzzlesSolved", 0) + 1);
                            ObscuredPrefs.SetInt("TotalDailyTimePlayed", ObscuredPrefs.GetInt("TotalDailyTimePlayed", 0) + unhintedTime);

                            int dayOfWeek = MyRandom.getDayOfWeek() - 1;

                            ObscuredPrefs.SetInt("totalDailySolves_Day_" + dayOfWeek, ObscuredPrefs.GetInt("totalDailySolves_Day_" + dayOfWeek, 0) + 1);
                            if (totalTime < 90000f) {
                                ObscuredPrefs.SetInt("totalDailyTime_Day_" + dayOfWeek, ObscuredPrefs.GetInt("totalDailyTime_Day_" + dayOfWeek, 0) + Mathf.FloorToInt(totalTime));
                            } else {
                                ObscuredPrefs.SetInt("totalDailyTime_Day_" + dayOfWeek, ObscuredPrefs.GetInt("totalDailyTime_Day_" + dayOfWeek, 0) + Mathf.FloorToInt(totalTime - 90000f));
                            }
                            if (unhintedTime < ObscuredPrefs.GetInt("bestDailyTime_Day_" + dayOfWeek, 999999)) {
                                if (totalTime < 90000f) {
                                    ObscuredPrefs.SetInt("bestDailyTime_Day_" + dayOfWeek, Mathf.FloorToInt(totalTime));
                                } else {
                                    ObscuredPrefs.SetInt("bestDailyTime_Day_" + dayOfWeek, Mathf.FloorToInt(totalTime - 90000f));
                                }
                            }

                            // The streak continues only when the previous day's daily (seed offset
                            // 1) has a positive score. Otherwise it restarts at 1. The longest
                            // streak is raised when the current one passes it.
                            int streakCount = 1;
                            if (dailyHighscores.getScore(MyRandom.getDailySeed(1)) > 0) {
                                streakCount = ObscuredPrefs.GetInt("CurrentDailyStreak", 0) + 1;
                            }
                            ObscuredPrefs.SetInt("CurrentDailyStreak", streakCount);
                            if (ObscuredPrefs.GetInt("CurrentDailyStreak", 0) > ObscuredPrefs.GetInt("LongestDailyStreak", 0)) {
                                ObscuredPrefs.SetInt("LongestDailyStreak", streakCount);
                            }
                            // Only hint-free times (under the 90000 marker) go to the local
                            // leaderboard. The daily store receives the raw time, marker included.
                            if (totalTime < 90000f) {
                                leaderboards.submitScore(Mathf.FloorToInt(totalTime), LocalHighscoreListManager.CURRENT_LOCAL_USER, "Daily", currentDailySeed + string.Empty, string.Empty);
                            }
                            dailyHighscores.submitScore(currentDailySeed, Mathf.FloorToInt(totalTime));
                            manager.saveDailyHighscores();
                        }
                    } else {
                        if (!playingTutorial) {
                            if ((bool)firstCompletion) {
                                ObscuredPrefs.SetInt("TotalPuzzlesSolved", ObscuredPrefs.GetInt("TotalPuzzlesSolved", 0) + 1);
                                ObscuredPrefs.SetInt("TotalTimePlayed", ObscuredPrefs.GetInt("TotalTimePlayed", 0) + Mathf.FloorToInt(totalTime));
                                ObscuredPrefs.Save();
                            }
                            // A completed regular puzzle reports its whole seconds to the pack,
                            // while partial progress below reports negative percentages.
                            packManager.updatePackData(Mathf.FloorToInt(totalTime));
                        }
                    }
                } else if (puzzleMode == PuzzleMode.clue) {
                    int solvedCount = 0;
                    foreach (PuzzleClueData pcd in clues) {
                        if (pcd.solved) {
                            solvedCount++;
                        }
                    }
                    // Partial clue progress is reported as a negative percentage of clues solved.
                    // For example, 3 of 8 gives -37.5, which rounds to -38.
                    packManager.updatePackData(Mathf.RoundToInt((float)solvedCount / clues.Count * -100));
                } else if (puzzleMode == PuzzleMode.standard) {
                    if (puzzleName == "daily") {
                        // The first counted word of a day's daily records an attempt, both overall
                        // and for that weekday.
                        if (dailyHighscores.getScore(MyRandom.getDailySeed()) == DailyHighscoreStorage.NULLSCORE) {
                            ObscuredPrefs.SetInt("TotalDailyPuzzlesAttempted", ObscuredPrefs.GetInt("TotalDailyPuzzlesAttempted", 0) + 1);
                            int dayOfWeek = MyRandom.getDayOfWeek() - 1;
                            ObscuredPrefs.SetInt("totalDailyAttempts_Day_" + dayOfWeek, ObscuredPrefs.GetInt("totalDailyAttempts_Day_" + dayOfWeek, 0) + 1);
                            Debug.Log("add daily attempt!");
                        }
                        if (dailyHighscores.getScore(MyRandom.getDailySeed()) < 0) {
                            // Daily partial progress is stored as a negated whole percentage, for
                            // example 60 is stored as -60. This keeps it below zero, so the
                            // completion branch above still fires later.
                            dailyHighscores.submitScore(MyRandom.getDailySeed(), Mathf.FloorToInt(lazyScore) * -1);
                            manager.saveDailyHighscores();
                        }
                    } else {
                        if (!playingTutorial) {
                            packManager.updatePackData(Mathf.FloorToInt(lazyScore) * -1);
                        }
                    }
                }
                updateStars();
                Debug.Log(score + ", " + nTiles);
                // Completion: the next button slides in after a delay, the columns play their
                // solve animation, and then either the tutorial message or the level-over panel
                // appears.
                if (score == nTiles) {
                    AudioManager.PlayPuzzleSuccess();
                    solved = true;
                    LeanTween.moveLocalY(nextButton, -6.42f, 0.3f).setDelay(1.1f).setEase(LeanTweenType.easeOutQuad);
                    for (int i = 0; i < tumblers.Length; i++) {
                        tumblers[i].solveAnimation();
                    }
                    if (playingTutorial) {
                        ObscuredPrefs.SetBool("playedTutorial", true);
                        tutorialText.text = "Great job! Remember:\n<#ffffff>Words must be in the center row.</color>\nTap the arrow below to continue.";
                    } else {
                        populateGameOverText((bool)firstCompletion);
                        if (puzzleMode == PuzzleMode.standard) {
                            manager.wordlist_all.save();
                        }
                        // The panel starts at y 15, drops to 13.38, and after 1 s falls to 0.37.
                        // When it lands, a review request is made.
                        levelOverObject.transform.localPosition = levelOverObject.transform.localPosition.MoveYTo(15);
                        LeanTween.moveLocalY(levelOverObject, 13.38f, .1f).setEase(fallInCurve);
                        LeanTween.moveLocalY(levelOverObject, 0.37f, .4f).setDelay(1f).setEase(fallInCurve).setOnComplete(NoodleReviewRequest.Request);
                        if (puzzleName != "daily" && puzzleMode == PuzzleMode.standard) {
                            if (packManager.currentLevel > 0 || packManager.packName != "Vanilla") {
                                if (!ObscuredPrefs.GetBool("seenCoreWordsTutorial", false)) {
                                    manager.tutorial.show("Finding just the <#62C7C2>Core Words</color>\nis enough to solve the puzzle!", 1.8f, -4.67f);
                                    ObscuredPrefs.SetBool("seenCoreWordsTutorial", true);
                                    ObscuredPrefs.Save();
                                } else if (!ObscuredPrefs.GetBool("seenLookupTutorial", false)) {
                                    manager.tutorial.show("Tap any word here to look it up!", 1.8f, -4.67f);
                                }
                            }
                        }
                        StartCoroutine(launchFunctionIn(1f, "playGameOverInfoInSound"));
                        levelOverObject.SetActive(true);
                        backButton.SetActive(false);
                    }
                    // The current back-stack entry is replaced so that back now leaves the
                    // completed screen.
                    NoodleBackHandler.instance.PopStack();
                    NoodleBackHandler.instance.PushToBackStack(backOutOfCompletedScreen);
                } else {
                    AudioManager.PlayFoundWord();
                }
                float currentDelay = .3f;
                // Hits are sorted by x so that tiles solve left to right, each one 0.025 s after
                // the last.
                List<RaycastHit> list = new List<RaycastHit>(hits);
                list.Sort(delegate (RaycastHit a, RaycastHit b) {
                    return (int)Mathf.Sign(a.transform.position.x - b.transform.position.x);
                });
                foreach (RaycastHit r in list) {
                    if (r.collider.tag == "Tile") {
                        SafeWordsTile s = r.collider.gameObject.GetComponent<SafeWordsTile>();
                        // Clue mode re-runs solve even on solved tiles, passing true for clue
                        // mode.
                        if (!s.solved || puzzleMode == PuzzleMode.clue) {
                            s.solve(0, currentDelay, (puzzleMode == PuzzleMode.clue));
                            currentDelay += 0.025f;
                        }
                    }
                }
                // Tutorial progress is never saved.
                if (!playingTutorial) {
                    savePuzzle();
                }
            }
        } else {
            onWordNow = false;
        }
    }
    /// <summary>
    /// Builds the level-over text: the time (with the daily hint marker removed), the daily streak,
    /// and in standard mode the core words found and missed plus any additional words. Words new to
    /// the all-words list are added to it and shown in yellow. For a first completion, the method
    /// also counts solves with no core words, or else solves with no additional words.
    /// </summary>
    public void populateGameOverText(bool firstCompletion) {
        levelOverInfo.text = "Puzzle complete!\n\n";
        if (puzzleName == "daily") {
            if (totalTime > 90000f) {
                levelOverInfo.text += "Time: " + MyRandom.secsToString(Mathf.FloorToInt(totalTime - 90000f), false);
            } else {
                levelOverInfo.text += "Time: " + MyRandom.secsToString(Mathf.FloorToInt(totalTime), false);
            }
            levelOverInfo.text += "          Streak: " + ObscuredPrefs.GetInt("CurrentDailyStreak", 0) + "\n\n";
        } else {
            levelOverInfo.text += "Time: " + MyRandom.secsToString(Mathf.FloorToInt(totalTime), false) + "\n\n";
        }
        if (puzzleMode == PuzzleMode.standard) {

            List<string> found_core = new List<string>();
            List<string> notfound_core = new List<string>();
            List<string> found_additional = new List<string>();
            int numFoundCore = 0;
            for (int i = 0; i < theWords.Length; i++) {
                if (foundWords.Contains(theWords[i])) {
                    numFoundCore++;
                    found_core.Add(theWords[i]);
                } else {
                    notfound_core.Add(theWords[i]);
                }
            }
            for (int i = 0; i < foundWords.Count; i++) {
                if (!found_core.Contains(foundWords[i])) {
                    found_additional.Add(foundWords[i]);
                }
            }
            levelOverInfo.text += "<u>Core Words</u>\n";
            int newWords = 0;
            foreach (string f in found_core) {
                if (!manager.wordlist_all.contains(f)) {
                    manager.wordlist_all.add(f);
                    newWords++;
                    // The superscript mark tags each found word as a core word.
                    levelOverInfo.text += "<#F8E34F>" + f + "</color><sup><#6AC6C1><b> ‡</b></color></sup>    ";
                } else {
                    levelOverInfo.text += f + "<sup><#6AC6C1><b> ‡</b></color></sup>    ";
                }
            }
            // Core words that were not found are listed with a translucent white colour.
            foreach (string f in notfound_core) {
                levelOverInfo.text += "<#FFFFFF55>" + f + "</color>    ";
            }
            if (puzzleName != "daily") {
                Debug.Log(currentPuzzleTitle);
                Debug.Log(MyRandom.secsToString(Mathf.FloorToInt(totalTime), false));
                Debug.Log(foundWords.Count.ToString());
                Debug.Log(numFoundCore.ToString());

                FlurryAnalytics.Instance.LogEventWithParameters("PuzzleCompleteNew", new Dictionary<string, string> {
                    { "level", currentPuzzleTitle },
                    { "time", MyRandom.secsToString(Mathf.FloorToInt(totalTime), false) },
                    { "found words", foundWords.Count.ToString() },
                    { "found core words", numFoundCore.ToString() }
                });
                if ((bool)firstCompletion) {
                    if (found_core.Count == 0) {
                        ObscuredPrefs.SetInt("solvedWithoutCore", ObscuredPrefs.GetInt("solvedWithoutCore", 0) + 1);
                        ObscuredPrefs.Save();
                    } else if (found_additional.Count == 0) {
                        ObscuredPrefs.SetInt("solvedWithoutExtra", ObscuredPrefs.GetInt("solvedWithoutExtra", 0) + 1);
                        ObscuredPrefs.Save();
                    }
                }
            }
            levelOverInfo.text += "\n\n<u>Additional Found Words</u>\n";
            // nonCore only controls the comma separators between additional words.
            int nonCore = 0;
            foreach (string f in found_additional) {
                if (!manager.wordlist_all.contains(f)) {
                    manager.wordlist_all.add(f);
                    newWords++;
                    if (nonCore == 0) {
                        levelOverInfo.text += "<#F8E34F>" + f + "</color>";
                    } else {
                        levelOverInfo.text += ", <#F8E34F>" + f + "</color>";
                    }

                } else {
                    if (nonCore == 0) {
                        levelOverInfo.text += f;
                    } else {
                        levelOverInfo.text += ", " + f;
                    }
                }
                

                nonCore++;
            }
            if (newWords > 0) {
                if (newWords == 1) {
                    levelOverInfo.text += "\n\n\n <#F8E34F>You found 1 new word!</color>";
                } else {
                    levelOverInfo.text += "\n\n\n <#F8E34F>You found " + newWords + " new words!</color>";
                }
            }
        }
    }
    /// <summary>
    /// Entry point for clue input. It shares all logic with checkWord.
    /// </summary>
    public void checkClue() {
        checkWord();
    }
    /// <summary>
    /// Moves the tutorial guide arrows depending on which of the two words was spelled, and
    /// advances tutorialStep after the first one.
    /// </summary>
    void updateTutorial(string testWord) {
        if (testWord == "BIRD") {
            if (tutorialStep == 0) {
                tumblers[0].animateTriangle(1, false);
                tumblers[0].animateTriangle(0, true);
                tumblers[3].animateTriangle(0, true);
                tutorialStep++;
                tutorialText.text = "<#ffffff>Words turn tiles green.</color>\n Try to turn every tile green.";
            } else {
                tumblers[0].animateTriangle(1, false);
                tumblers[3].animateTriangle(1, false);
            }
        } else if (testWord == "WIRE") {
            if (tutorialStep == 0) {
                tumblers[3].animateTriangle(1, true);
                tumblers[0].animateTriangle(1, true);
                tutorialStep++;
                tutorialText.text = "<#ffffff>Words turn tiles green.</color>\n Try to turn every tile green.";
            } else {
                tumblers[0].animateTriangle(0, false);
                tumblers[3].animateTriangle(0, false);
            }
        }
    }
    // Update is called once per frame
    void Update() {
        // The clock stops while the level-over panel is showing, while the definition view is open
        // and while paused.
        if (!levelOverObject.activeSelf && !webViewShowing && !paused) {
            totalTime += Time.deltaTime;
        }
        // Skipped in solution-view mode, so the "n/n" text set in setupPuzzle stays in place.
        if (!justCheckingPuzzleSolution) {
            tx_score.text = score + "/" + nTiles;
        }
    }
    /// <summary>
    /// Leaves a finished puzzle. When only viewing a solution, the panels slide away and it moves
    /// on at once. Otherwise, tile tweens are cancelled and the board does a punch rotation, and
    /// releasePuzzleAnimation runs when that rotation completes.
    /// </summary>
    void unlockPuzzleAnimation() {
        if (justCheckingPuzzleSolution) {
            LeanTween.moveLocalY(nextButton, -7.58f, 0.5f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(levelOverObject, 15, .5f).setEase(falloutCurve);
            releasePuzzleAnimation();
        } else {
            manager.tutorial.hide();
            for (int i = 0; i < tumblers.Length; i++) {
                LeanTween.cancel(tumblers[i].gameObject);
            }
            // Name-based call through launchFunctionIn. Renaming playUnlockSound would silently
            // stop the sound.
            StartCoroutine(launchFunctionIn(.6f, "playUnlockSound"));
            LeanTween.rotateX(gameboard.gameObject, 45, 1.5f).setDelay(.6f).setEase(LeanTweenType.punch).setOnComplete(releasePuzzleAnimation);
            LeanTween.moveLocalY(nextButton, -7.58f, 0.5f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(levelOverObject, 15, .5f).setEase(falloutCurve);
            AudioManager.PlayGameOverInfoOut();
        }
        
    }
    public void hideSolutionButton() {
        LeanTween.moveLocalY(nextButton, -7.58f, 0.5f).setEase(LeanTweenType.easeOutQuad);
    }
    public void showDefinitionUI() {
        if (manager.options_doubleTapToDefine && puzzleMode != PuzzleMode.clue) {
            definitionUI.SetActive(true);
            if (manager.wordlist_favorites.contains(curWord)) {
                favHeartIcon.text = "w";
            } else {
                favHeartIcon.text = "x";
            }
        }
    }
    void hideDefinitionUI() {
        definitionUI.SetActive(false);
    }
    /// <summary>
    /// Toggles curWord in the favourites list according to the heart glyph currently shown, then
    /// saves the list.
    /// </summary>
    void favoriteWord() {
        if (favHeartIcon.text == "x") {
            manager.wordlist_favorites.add(curWord);
            favHeartIcon.text = "w";
        } else {
            manager.wordlist_favorites.remove(curWord);
            favHeartIcon.text = "x";
        }
        manager.wordlist_favorites.save();
    }
    /// <summary>
    /// Shares curWord with its definition link through the native share sheet.
    /// </summary>
    void shareWord() {
        NativeShare.Share("I just learned the word " + curWord + " in Typeshift! - " + MyRandom.getLink(curWord) + " - http://www.wordpuzzle.example", string.Empty, string.Empty, "TypeShift");
    }
    /// <summary>
    /// Logs and shares the same daily completion message, which includes the time as formatted from
    /// totalTime.
    /// </summary>
    void shareDaily() {
        Debug.Log("I solved the #Typeshift " + MyRandom.getDayOfWeekTitle(0) + " Daily puzzle in " + MyRandom.secsToString(Mathf.FloorToInt(totalTime), false) + "! " + MyRandom.getDayHashtag(MyRandom.getDailySeed()) + " - http://www.wordpuzzle.example");
        NativeShare.Share("I solved the #Typeshift " + MyRandom.getDayOfWeekTitle(0) + " Daily puzzle in " + MyRandom.secsToString(Mathf.FloorToInt(totalTime), false) + "! " + MyRandom.getDayHashtag(MyRandom.getDailySeed()) + " - http://www.wordpuzzle.example", string.Empty, string.Empty, "TypeShift");
    }
    /// <summary>
    /// Finishing the tutorial pushes one menu back step above the completed screen's, so the back
    /// button then walks out through the menus.
    /// </summary>
    void releasePuzzleAnimation() {
        if (playingTutorial) {
            playingTutorial = false;
            NoodleBackHandler.instance.PushToBackStack(menuManager.back);
        }
        // loadNextPuzzle is called by name after a short delay, so renaming it breaks this call.
        StartCoroutine(launchFunctionIn(0.002f, "loadNextPuzzle"));               
    }
    public void loadHints() {
        // Hints are kept in ObscuredPrefs under "hints". getHint writes back every change.
        hints = ObscuredPrefs.GetInt("hints", 10); // start with 10 hints
    }
    /// <summary>
    /// Clue mode shows a help label. Otherwise the label shows the hint count, a video icon when a
    /// rewarded video is ready, or a dimmed "HINT" (alpha "33") when none is available.
    /// </summary>
    public void updateHintText() {
        if (puzzleMode == PuzzleMode.clue) {
            hintText.text = "Help";
            tx_hints.text = "?";
            videoIcon.text = string.Empty;
        } else {
            hintText.text = ("Hint");
            if (hints > 0) {
                tx_hints.text = hints.ToString();
                videoIcon.text = string.Empty;
            } else {
                tx_hints.text = string.Empty;
                if (manager.adManager.isRewardedVideoAvailable()) {
                    videoIcon.color = hintText.color;
                    videoIcon.text = "D";
                } else {
                    videoIcon.text = "<#" + hintText.color.RGBToHex() + "33>D";
                    hintText.text = "<#" + hintText.color.RGBToHex() + "33>HINT";
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the clue list text. Solved clues are struck through in a muted colour and followed
    /// by their answer in the good-tile colour. Unsolved answers are written fully transparent,
    /// which keeps each line's layout the same as after it is revealed.
    /// </summary>
    void updateClueText() {
        string goodHex = manager.palettes.palettes[manager.palettes.curPalette].tileGood.RGBToHex();
        string mutedHex = manager.palettes.palettes[manager.palettes.curPalette].UIClueText.RGBToHex() + "88";
        tx_clue.text = string.Empty;
        tx_clue.gameObject.SetActive(puzzleMode == PuzzleMode.clue);
        hintButton.SetActive(true);
        if (puzzleMode == PuzzleMode.clue) {
            for (int i = 0; i < clues.Count; i++) {
                if (i != 0) {
                    tx_clue.text += "\n";
                }
                if (clues[i].solved) {
                    tx_clue.text += "<#" + mutedHex + "><s>";
                }
                tx_clue.text += (i + 1) + ". ";
                tx_clue.text += clues[i].clue;
                if (clues[i].solved) {
                    // For an answer of the form "letters~display", the display text is shown. Its
                    // characters that occur in the board letters are in the good colour, and the
                    // rest are muted.
                    if (clues[i].clueWord.Contains("~")) {
                        string letters = clues[i].clueWord.Substring(0, clues[i].clueWord.IndexOf("~"));
                        string display = clues[i].clueWord.Substring(clues[i].clueWord.IndexOf("~") + 1);
                        tx_clue.text += "</s></color>: <#" + goodHex + ">";
                        foreach (char c in display) {
                            if (letters.Contains(c + "")) {
                                tx_clue.text += c;
                            } else {
                                tx_clue.text += "<#" + mutedHex + ">" + c + "</color>";
                            }
                        }
                        tx_clue.text += "</color>";
                    } else {
                        tx_clue.text += "</s></color>: <#" + goodHex + ">" + clues[i].clueWord + "</color>";
                    }
                } else {
                    if (clues[i].clueWord.Contains("~")) {
                        tx_clue.text += "<#00000000>: " + clues[i].clueWord.Substring(clues[i].clueWord.IndexOf("~") + 1) + "</color>";
                    } else {
                        tx_clue.text += "<#00000000>: " + clues[i].clueWord + "</color>";
                    }
                }

            }
        }
    }
    /// <summary>
    /// After a daily puzzle, returns to the menu, showing an interstitial ad unless only the saved
    /// solution was being viewed. After a pack puzzle, asks the pack to load its next level with
    /// the elapsed time.
    /// </summary>
    void loadNextPuzzle() {
        if (puzzleName == "daily") {
            if (!justCheckingPuzzleSolution) {
                manager.adManager.ShowInterstitialImmediately();
                menuManager.backNoNewsOverlay();
            } else {
                menuManager.back();
            }
        } else {
            packManager.loadNextLevel(totalTime);
        }
    }
    void updateStars() {
    }
    /// <summary>
    /// Restores saved progress for puzzleName onto the already-built tiles. The file copy takes
    /// priority over the prefs copy. "~" means nothing is saved, and a daily save from a different
    /// day is discarded. The format is "time,tile^tile^..." followed by a separate word list or
    /// clue string.
    /// </summary>
    void loadPuzzle() {
        string data = string.Empty;
        data = ObscuredPrefs.GetString(puzzleName, "~");
        if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName)) {
            Debug.Log("loaded new style");
            data = File.ReadAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName);
            Debug.Log(data);
        } else {
            Debug.Log("loaded old style");
        }
        if (puzzleName == "daily") {
            int lastDailySaved = ObscuredPrefs.GetInt("lastDailySaved", -1);
            if (lastDailySaved != MyRandom.getDailySeed()) {
                data = "~";
            }
            currentDailySeed = MyRandom.getDailySeed();
        }
        int point = 0;
        foundWords.Clear();
        if (data != "~") {
            Debug.Log("style loading");
            string[] loadMe = data.Split(',');
            // Time is parsed with the invariant culture to match savePuzzle, so a saved "12.5"
            // reads back the same in every locale.
            totalTime = float.Parse(loadMe[0], System.Globalization.CultureInfo.InvariantCulture);
            int newScore = 0;
            int xPos = 0;
            string[] tileEntries = loadMe[1].Split('^');
            int savedTileCount = 0, boardTileCount = 0;
            foreach (string s in tileEntries) {
                if (s != string.Empty) {
                    savedTileCount++;
                }
            }
            foreach (SafeWordsColumn s in tumblers) {
                foreach (SafeWordsTile t in s.tiles) {
                    boardTileCount++;
                }
            }
            Debug.Log("style " + savedTileCount + ", " + boardTileCount + ", " + nTiles);
            // Standard progress is applied only when the saved tile count equals this board's
            // nTiles. Clue progress is applied without that check.
            if ((savedTileCount == nTiles && puzzleMode == PuzzleMode.standard) || puzzleMode == PuzzleMode.clue) {
                Debug.Log("style tiles equal");
                foreach (SafeWordsColumn s in tumblers) {
                    if (xPos < pLength) {
                        foreach (SafeWordsTile t in s.tiles) {
                            if (puzzleMode == PuzzleMode.clue) {
                                // In clue mode each entry is a tile's remaining usefulness. A
                                // value below its starting count means some answer used the tile.
                                t.usefulness = int.Parse(tileEntries[point]);
                                if (t.usefulness < t.startingUsefulness) {
                                    t.solve(0, 0, true);
                                }
                                point++;
                            } else {
                                // In standard mode "1" marks a solved tile, and score is rebuilt
                                // as the number of such tiles.
                                if (tileEntries[point] == "1") {
                                    t.solve(0, 0, true);
                                    newScore++;
                                }
                                point++;
                            }
                        }
                    }
                    xPos++;
                }
                score = newScore;
                Debug.Log("style mode " + puzzleMode);
                if (puzzleMode == PuzzleMode.standard) {
                    Debug.Log("style standard");
                    string wordData = string.Empty;
                    if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_words")) {
                        Debug.Log("loaded word new style");
                        wordData = File.ReadAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_words");
                        Debug.Log(wordData);
                    } else {
                        Debug.Log("loaded word old style");
                        wordData = ObscuredPrefs.GetString(puzzleName + "_words", "~");
                    }
                    if (wordData != "~") {
                        // Found words are stored separated by '.' characters.
                        string[] savedWords = wordData.Split('.');
                        for (int x = 0; x < savedWords.Length; x++) {
                            foundWords.Add(savedWords[x]);
                        }
                    }
                } else if (puzzleMode == PuzzleMode.clue) {
                    Debug.Log("style clue");
                    string clueData = string.Empty;
                    if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_clues")) {
                        clueData = File.ReadAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_clues");
                    } else {
                        clueData = ObscuredPrefs.GetString(puzzleName + "_clues", "~");
                    }
                    if (clueData != "~") {
                        for (int i = 0; i < clues.Count; i++) {
                            // One character per clue, in order. A '1' re-marks the clue as solved
                            // and adds one to the score.
                            if (clueData[i] == '1') {
                                PuzzleClueData temp = clues[i];
                                temp.solved = true;
                                clues[i] = temp;
                                score++;
                            }
                        }
                    }
                }
            }
        }
        updateStars();
    }
    /// <summary>
    /// Saves progress while the puzzle is unfinished, and saves the daily puzzle even when
    /// finished. A regular puzzle that is complete has its saved progress removed instead, so it
    /// reopens fresh.
    /// </summary>
    void savePuzzle() {
        if (score != nTiles || puzzleName == "daily") {
            // The format matches loadPuzzle: invariant-culture time, a comma, then one
            // "^"-terminated entry per tile in the active columns.
            string dataToSave = totalTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
            int xPos = 0;
            foreach (SafeWordsColumn s in tumblers) {
                if (xPos < pLength) {
                    foreach (SafeWordsTile t in s.tiles) {
                        if (puzzleMode == PuzzleMode.clue) {
                            dataToSave += t.usefulness + "^";
                        }
                        else if (t.solved) {
                            dataToSave += "1^";
                        } else {
                            dataToSave += "0^";
                        }
                    }
                }
                xPos++;
            }
            if (saveOldStyle) {
                ObscuredPrefs.SetString(puzzleName, dataToSave);
            } else {
                File.WriteAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName, dataToSave);
                Debug.Log("saved new style");
            }
            if (puzzleMode == PuzzleMode.standard) {
                dataToSave = string.Empty;
                foreach (string s in foundWords) {
                    if (dataToSave == string.Empty) {
                        dataToSave += s;
                    } else {
                        dataToSave += "." + s;
                    }
                }
                if (saveOldStyle) {
                    ObscuredPrefs.SetString(puzzleName + "_words", dataToSave);
                } else {
                    Debug.Log("saved new style words");
                    File.WriteAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_words", dataToSave);
                }
            } else if (puzzleMode == PuzzleMode.clue) {
                dataToSave = string.Empty;
                foreach (PuzzleClueData p in clues) {
                    if (p.solved) {
                        dataToSave += "1";
                    } else {
                        dataToSave += "0";
                    }
                }
            }
            if (saveOldStyle) {
                ObscuredPrefs.SetString(puzzleName + "_clues", dataToSave);
            } else {
                Debug.Log("saved new style clues");
                File.WriteAllText(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_clues", dataToSave);
            }
            
            // Stamps the day, so loadPuzzle can discard a daily save that belongs to another day.
            if (puzzleName == "daily") {
                ObscuredPrefs.SetInt("lastDailySaved", MyRandom.getDailySeed());
            }
            // After writing files, the prefs copies are deleted, leaving only the file data for
            // loadPuzzle to read.
            if (!saveOldStyle) {
                ObscuredPrefs.DeleteKey(puzzleName);
                ObscuredPrefs.DeleteKey(puzzleName + "_words");
                ObscuredPrefs.DeleteKey(puzzleName + "_clues");
            }
            ObscuredPrefs.Save();
        } else {
            if (saveOldStyle) {
                ObscuredPrefs.DeleteKey(puzzleName);
                ObscuredPrefs.DeleteKey(puzzleName + "_words");
                ObscuredPrefs.DeleteKey(puzzleName + "_clues");
            } else {
                if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName)) {
                    Debug.Log("deleted new style");
                    File.Delete(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName);
                }
                if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_words")) {
                    Debug.Log("deleted new style words");
                    File.Delete(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_words");
                }
                
                if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_clues")) {
                    Debug.Log("deleted new style clues");
                    File.Delete(Application.persistentDataPath + Path.DirectorySeparatorChar + puzzleName + "_clues");
                }
            }
        }
    }
    /// <summary>
    /// Waits, then calls the named method on this GameObject through SendMessage. The target is
    /// found by its string name at run time.
    /// </summary>
    private IEnumerator launchFunctionIn(float waitTime, string func) {
        yield return new WaitForSeconds(waitTime);
        gameObject.SendMessage(func);
    }
    /// <summary>
    /// Hides the clue help and records it as seen, so setupPuzzle stops opening it automatically.
    /// </summary>
    void closeClueTutorial() {
        clueTutorial.SetActive(false);
        ObscuredPrefs.SetBool("sawClueTutorial", true);
        ObscuredPrefs.Save();
    }
    void openClueTutorial() {
        clueTutorial.SetActive(true);
    }
    /// <summary>
    /// Records that the daily hint tutorial was seen, so getHint spends hints from then on.
    /// </summary>
    void closeDailyHintTutorial() {
        dailyHintTutorial.SetActive(false);
        ObscuredPrefs.SetBool("sawDailyHintTutorial", true);
        ObscuredPrefs.Save();
    }
    void openDailyHintTutorial() {
        dailyHintTutorial.SetActive(true);
    }
    void playGameOverInfoInSound() {
        AudioManager.PlayGameOverInfoIn();
    }
    void playUnlockSound() {
        AudioManager.PlayPuzzleUnlock();
    }
    /// <summary>
    /// When the app is backgrounded, the puzzle is paused unless it is already paused or solved,
    /// the back stack's top entry is already unpause, or the menu backdrop is showing. Delegate
    /// equality compares target and method, so a fresh delegate matches the pushed one. Any open
    /// definition view is also closed.
    /// </summary>
    void OnApplicationPause(bool onpause) {
        if (onpause && !paused && !solved && NoodleBackHandler.instance.PeekBackStack() != new NoodleBackHandler.BackDelegate(unpause) && !menuManager.UIBackdrop.activeSelf) {
            pause();
        }
        if (onpause && hideWebViewButton.activeInHierarchy) {
            hideWordDefinition();
        }
    }
    /// <summary>
    /// Shows the pause screen, stops the clock through paused, and pushes unpause so back resumes
    /// play.
    /// </summary>
    public void pause() {
        pauseScreen.transform.localPosition = pauseScreen.transform.localPosition.MoveYTo(0.37f);
        paused = true;
        resume.buttonEnabled = true;
        NoodleBackHandler.instance.PushToBackStack(unpause);
    }
    public void unpause() {
        // The buttonEnabled guard makes unpause act only once per pause, so it pops the back stack
        // only once.
        if (resume.buttonEnabled) {
            LeanTween.moveLocalY(pauseScreen, 15, .5f).setEase(falloutCurve);
            resume.buttonEnabled = false;
            paused = false;
            NoodleBackHandler.instance.PopStack();
        }
    }
    /// <summary>
    /// Back action pushed when a puzzle completes. It slides the completion panel and next button
    /// away, then returns to the menu.
    /// </summary>
    public void backOutOfCompletedScreen() {
        LeanTween.moveLocalY(nextButton, -7.58f, 0.5f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.moveLocalY(levelOverObject, 15, .5f).setEase(falloutCurve);
        menuManager.back();
    }
}

/*
 * Drives the main menu screen. On start it reads the bundled update notes, decides whether to run
 * the tutorial or show notes for a new version, and fills in the daily puzzle and last-pack
 * panels. refreshData, also reached through SendMessage from MenuManager, re-reads the daily
 * score, loads the day's daily pack, and re-initialises the shared LevelGroup with the last opened
 * pack to show its completion glyph and percentage. startTutorial sets up the menu stack so that
 * leaving the tutorial puzzle lands on the starter pack grid.
 */
using UnityEngine;
using TMPro;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Manages what is displayed in the main menu, routes to the pack menu and the game
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    public TypeShiftManager manager;
    public MenuManager menuManager;
    public TypeShiftPuzzleManager puzzleManager;

    public LevelGroup packManager;

    public GamecenterHandler gamecenterHandler;

    public TextMeshPro dailyDate;
    public TextMeshPro dailyTitle;
    public TextMeshPro dailyTime;
    public PuzzlePack dailyPuzzles;

    public TextMeshPro packName;
    public TextMeshPro packPct;
    public TextMeshPro packPctText;
    public Color packCompleteColor;
    public Color packInProgressColor;
    public LevelGroupDataSaver packData;

    public TextMeshPro hintsRemaining;

    public GameObject updateNotes;
    public TextMeshPro updateNotes_textBox;
    public TextAsset updateNotes_txt;

    void Start()
    {
        // The text asset holds a version number and the notes text, separated by '~'. The initial
        // 3 is always overwritten. int.Parse throws if the part before the first '~' isn't an
        // integer, which stops the rest of Start.
        int VERSION = 3;
        string[] loadIn = updateNotes_txt.text.Split('~');
        VERSION = int.Parse(loadIn[0]);
        updateNotes_textBox.text = loadIn[1];

        // Daily highscores are loaded before refreshData reads today's score from them.
        manager.loadDailyHighscores();
        refreshData();

        // On a first run the current version is stored before the check below, so a fresh install
        // skips the update notes and goes straight into the tutorial.
        if (!ObscuredPrefs.GetBool("playedTutorial", false))
        {
            ObscuredPrefs.SetInt("update_latest", VERSION);
            ObscuredPrefs.SetBool("update_showScrolled", false);
            ObscuredPrefs.SetBool("update_showPacks", false);
            ObscuredPrefs.Save();
            startTutorial();
            manager.newsOverlayManager.hide();
        }

        // Any stored version other than this one, including the default 0, shows the notes and
        // flags the scrolled and packs views as new.
        if (ObscuredPrefs.GetInt("update_latest", 0) != VERSION)
        {
            ObscuredPrefs.SetBool("update_showScrolled", true);
            ObscuredPrefs.SetBool("update_showPacks", true);
            ObscuredPrefs.SetInt("update_latest", VERSION);
            ObscuredPrefs.Save();
            updateNotes.SetActive(true);
        }   
        
        // The packs badge follows the stored flag: a fresh install writes false and a version
        // change writes true.
        if (ObscuredPrefs.GetBool("update_showPacks", true))
        {
            menuManager.tabs.enableNewPacks();
        }
    }

    void refreshData ()
    {
        gamecenterHandler.setupGCShowingButtons();
        
        // Update daily puzzle data
        int previousTime = manager.dailyHighscores.getScore(MyRandom.getDailySeed());

        dailyDate.text = MyRandom.getDayTitle();

        // Past a hard-coded year, no daily pack is loaded and the panel asks for an app update
        // instead.
        if (System.DateTime.Now.Year > 2019)
        {
            dailyTitle.text = "Daily Puzzle - Not Available";
            dailyTime.gameObject.SetActive(true);
            dailyTime.text = "Please check for an app update";
        } else
        {
            // The day's pack is loaded from Resources under the name MyRandom returns;
            // loadDailyPuzzle later indexes it by day.
            dailyPuzzles = PlayerPrefsSerializer.LoadFileES<PuzzlePack>("PuzzlePacks/dailyPuzzles/" + MyRandom.getDailyPackName() +
                ".bytes?encrypt=true&password=YOUR_ES2_PASSWORD&savelocation=Resources") as PuzzlePack;

            dailyTime.gameObject.SetActive(false);

            // If the daily puzzle hasn't been attempted
            dailyTitle.text = "Daily Puzzle";

            // A score of zero or above is a solve time, and above 90000 the time shown has 90000
            // subtracted first. A negative score other than NULLSCORE is shown negated as
            // progress, so -40 reads "40% complete". NULLSCORE hides the line.
            if (previousTime >= 0)
            {
                dailyTime.gameObject.SetActive(true);
                if (previousTime > 90000)
                {
                    dailyTime.text = "Solved in " + MyRandom.secsToString(previousTime - 90000);
                }
                else
                {
                    dailyTime.text = "Solved in " + MyRandom.secsToString(previousTime);
                }
                dailyTitle.text = "<s>Daily Puzzle</s>";
            }
            else if (previousTime != DailyHighscoreStorage.NULLSCORE)
            {
                dailyTime.gameObject.SetActive(true);
                dailyTime.text = ((previousTime * -1) + "% complete");
            }
            else
            {
                dailyTime.gameObject.SetActive(false);
            }

        }

        // Update current puzzle pack display
        bool wasDeactivatedFromParent = !packManager.gameObject.activeSelf;
        // The pack menu's earlier active state is kept so it can be switched back off after init,
        // which lets a hidden pack menu be refreshed without being left shown.
        if (wasDeactivatedFromParent)
        {
            packManager.gameObject.SetActive(true);
        }

        // Opens the last pack recorded by LevelGroup.init, falling back to the starter pack, so
        // the grid is rebuilt every time the main menu refreshes.
        packManager.init(ObscuredPrefs.GetString("lastPack", "Vanilla_55_00_33"), ObscuredPrefs.GetBool("lastPackIsCluePack", false));

        packName.text = packManager.packName.Replace('_', ' ') + " - <#FFFFFF7F>" + packManager.packDescription;

        // New packpercent system
        // Completion glyphs start at character 107
        float rawPct = (float)packManager.levelGroupData.groupCompletion;
        // Completion of 0-100 is remapped to 0-10 and floored to pick a glyph: for a remapped 5.5
        // the character code is 107 + 5 - 1 = 111.
        rawPct = rawPct.RemapClamped(0, 100, 0, 10);

        int ascii = 107 + Mathf.FloorToInt(rawPct) - 1;

        //Show prestige level when reaching 10%
        if (packManager.levelGroupData.groupCompletion >= 10)
        {
            packPct.text = ((char)ascii).ToString();
            if (packManager.levelGroupData.groupCompletion == 100)
            {
                packPct.color = packCompleteColor;
            }
            else
            {
                packPct.color = packInProgressColor;
            }
        }
        else
        {
            packPct.text = string.Empty;
        }

        packPctText.text = packManager.levelGroupData.groupCompletion + "% complete";

        if (wasDeactivatedFromParent)
        {
            packManager.gameObject.SetActive(false);
        }

        // 10 is the default when no hint count has been stored.
        hintsRemaining.text = ObscuredPrefs.GetInt("hints", 10) + " hints remain";
    }

    /// <summary>
    /// Launches the daily puzzle
    /// </summary>
    void loadDailyPuzzle ()
    {
        // MyRandom.getDay() counts from 1, so day 1 plays puzzles[0]. null is passed where pack
        // puzzles pass their LevelGroup. An interstitial is shown at once only when today's stored
        // score is negative but not NULLSCORE, which the panel shows as partial progress.
        puzzleManager.setupPuzzle(dailyPuzzles.puzzles[MyRandom.getDay() - 1], "daily", null);
        menuManager.showGame();
        if (manager.dailyHighscores.getScore(MyRandom.getDailySeed()) != DailyHighscoreStorage.NULLSCORE && manager.dailyHighscores.getScore(MyRandom.getDailySeed()) < 0)
        {
            manager.adManager.ShowInterstitialImmediately();
        }
    }

    /// <summary>
    /// Launches the current puzzle pack
    /// </summary>
    void loadLastPack ()
    {
        // Shows the level menu that refreshData already initialised; the grid is relabelled, not
        // reloaded.
        menuManager.showPack();
    }

    /// <summary>
    /// Starts the tutorial for the game
    /// </summary>
    void startTutorial ()
    {
        // Loads the starter pack into the grid while it is parked above the screen at y 30, which
        // is where MenuManager.back drops a menu in from after the game. Pushing the main menu and
        // then the pack menu means the first back from the tutorial puzzle brings in the pack
        // grid, and the next one brings back the main menu.
        puzzleManager.startTutorial();

        packManager.gameObject.SetActive(true);
        packManager.init("Vanilla_55_00_33", false);

        packManager.transform.position = packManager.transform.position.MoveYTo(30);

        puzzleManager.packManager = this.packManager;
        menuManager.lastMenu.Add(this.gameObject);
        menuManager.lastMenu.Add(packManager.gameObject);
        // The backdrop and tabs are set straight to their in-game state, the state showGame
        // reaches with a tween, and a null currentMenu marks the game as showing.
        menuManager.UIBackdrop.transform.localPosition = menuManager.UIBackdrop.transform.localPosition.MoveYTo(47.22f);
        menuManager.UIBackdrop.SetActive(false);
        menuManager.tabs.hide(true);
        menuManager.currentMenu = null;
        this.transform.position = this.transform.position.MoveXTo(menuManager.leftAnchor.position.x - 4);
        // With currentLevel at -1, a later loadNextLevel call starts its search at puzzle 0.
        this.packManager.currentLevel = -1;

        this.gameObject.SetActive(false);
    }
}

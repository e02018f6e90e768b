/*
 * Builds and drives the level-select grid for one puzzle pack. An init overload loads either a
 * clue pack or a standard pack, spawns one LevelBox per puzzle slot on a page, restores or creates
 * the pack's saved completion data, and then calls setupLevels, which labels every box for the
 * current page and saves. Paging slides the levels container off one side, changes currentPage in
 * the tween's completion callback, relabels the boxes, and slides the container back in from the
 * other side. loadLevel and loadNextLevel hand puzzles to the puzzle manager by absolute puzzle
 * index, and updatePackData records a result for currentLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Manages the puzzle box grid, etc
/// </summary>
public class LevelGroup : MonoBehaviour
{
    public TypeShiftManager manager;
    public MenuManager menuManager;
    
    /// <summary>
    /// Only one of these packs is in use at a time, chosen by isCluePack; setupLevels, loadLevel
    /// and the paging code all branch on that flag.
    /// </summary>
    private CluePuzzlePack packClue;
    private PuzzlePack packStandard;
    private bool isCluePack;

    /// <summary>
    /// One box per slot on a page, in row order from the top-left. Each init rebuilds this list,
    /// and loadNextLevel uses its Count as the page size.
    /// </summary>
    private List<LevelBox> managedLevels;
    public LevelGroupDataSaver levelGroupData;

    public GameObject levels;

    /// <summary>
    /// Absolute puzzle index within the pack, not a slot on the page. loadLevel sets it, and
    /// updatePackData and isFirstCompletion use it to index levelCompletion.
    /// </summary>
    public int currentLevel;

    public string packName, packDescription;
    public TextMeshPro tx_packName, tx_packDescription, tx_pageName;
    public GameObject nextButton, prevButton;

    public TextMeshPro tx_pageNumber;
    public GameObject pagingInfo;
    /// <summary>
    /// Zero-based page index. init restores it from saved data, and the paging callbacks clamp it
    /// to the valid range.
    /// </summary>
    public int currentPage;

    public GameObject packsTutorial;
    
    /// <summary>
    /// Reached through SendMessage("refreshData") from MenuManager when the level menu is shown,
    /// restored or resumed. It relabels the boxes, then shows the level-times hint for packs other
    /// than Vanilla once completion reaches 6% or more. The flag is saved at once, so the hint does
    /// not repeat.
    /// </summary>
    private void refreshData ()
    {
        setupLevels();
        if (packName != "Vanilla" && levelGroupData.groupCompletion >= 6 && !ObscuredPrefs.GetBool("seenLevelTimesTutorial", false))
        {
            manager.tutorial.show("Want to see your level times here? You can turn that on in <#62C7C2>options</color>.", 0.5f, -5.11f);
            ObscuredPrefs.SetBool("seenLevelTimesTutorial", true);
            ObscuredPrefs.Save();
        }
    }
    
    /// <summary>
    /// Returns the number of levels managed by this script
    /// </summary>
    /// <returns>The number of levels managed</returns>
    public int getPageSize ()
    {
        return managedLevels.Count;
    }
    /// <summary>
    /// Records this pack as the last one opened, which the main menu reads back on its next
    /// refresh. It then loads the pack asset from Resources, from the clue or standard folder, and
    /// hands it to the matching typed init.
    /// </summary>
    public void init (string packName, bool isCluePack)
    {
        ObscuredPrefs.SetString("lastPack", packName);
        ObscuredPrefs.SetBool("lastPackIsCluePack", isCluePack);
        ObscuredPrefs.Save();

        this.isCluePack = isCluePack;
        if (isCluePack)
        {
            CluePuzzlePack clues = PlayerPrefsSerializer.LoadFileES<CluePuzzlePack>("PuzzlePacks/cluePuzzles/" + packName + ".bytes?encrypt=true&password=YOUR_ES2_PASSWORD&savelocation=Resources") as CluePuzzlePack;
            init (clues);

        } else
        {
            PuzzlePack packToLoad = PlayerPrefsSerializer.LoadFileES<PuzzlePack>("PuzzlePacks/standardPuzzles/" + packName + ".bytes?encrypt=true&password=YOUR_ES2_PASSWORD&savelocation=Resources") as PuzzlePack;
            init(packToLoad);
        }
    }

    /// <summary>
    /// Prepares the level options for the given PuzzlePack
    /// Should only be called once per object active in the game
    /// </summary>
    public void init (PuzzlePack pack)
    {
        this.isCluePack = false;
        this.packStandard = pack;

        packsTutorial.SetActive(false);

        // Delete old levels if they somehow exist
        if (managedLevels != null)
        {
            // init runs again each time the main menu refreshes or a pack is opened, so the boxes
            // from the previous call are destroyed here; otherwise they would pile up in the
            // container.
            foreach (LevelBox existingLevel in managedLevels)
            {
                Destroy(existingLevel.gameObject);
            }
        }
        managedLevels = new List<LevelBox>();
        
        int numberOfRows = 0;
        int elementsPerRow = 5;

        // Picks the widest row of 5, 4 or 3 that divides the page size evenly; if none does, rows
        // stay 5 wide. A 12-puzzle page gives 4 per row (12 % 5 = 2, 12 % 4 = 0) and therefore 3
        // rows. A 7-puzzle page keeps 5 per row and needs 2 rows, with the last row partly filled.
        for (int x = 5; x >= 3; x --)
        {
            if (pack.nPuzzlesPerPage % x == 0)
            {
                elementsPerRow = x;
                break;
            }
        }
        
        numberOfRows = Mathf.CeilToInt((float) pack.nPuzzlesPerPage / (float) elementsPerRow);

        int counter = 0;
        for (int y = 0; y < numberOfRows; y++)
        {
            for (int x = 0; x < elementsPerRow; x++)
            {
                //Spawn level blocks
                if (counter < pack.puzzles.Count)
                {
                    // Positions are centred on the container in 1.46-unit steps, with row 0 at the
                    // top. For 4 per row, the x offsets are -1.5, -0.5, 0.5 and 1.5 steps; for 3
                    // rows, the y offsets are 1, 0 and -1 steps.
                    Vector3 position = new Vector3(1.46f * (x - (elementsPerRow - 1) / 2.0f), 1.46f * ((numberOfRows - y - 1) - (numberOfRows - 1) / 2.0f), 0);
                    // After parenting, the box is placed by localPosition, so the grid is laid out
                    // relative to the levels container rather than in world space.
                    GameObject level = Instantiate(Resources.Load("LevelBox"), position, Quaternion.identity) as GameObject;
                    level.transform.parent = levels.transform;
                    level.transform.localPosition = position;
                    
                    managedLevels.Add(level.GetComponent<LevelBox>());
                }
                // counter advances for every grid cell, not only for spawned ones, so a pack with
                // fewer puzzles than a page gets only that many boxes and the rest of the grid
                // stays empty.
                counter++;
            }
        }
        // Puts the paging info one step below the bottom row and the page title one step above the
        // top row. With 3 rows, 3 - (3 - 1) / 2 = 2, so they sit at -2.92 and 2.92 while the rows
        // sit at 1.46, 0 and -1.46.
        pagingInfo.transform.localPosition = pagingInfo.transform.localPosition.MoveYTo(-1.46f * (numberOfRows - (numberOfRows - 1) / 2.0f));
        tx_pageName.transform.localPosition = tx_pageName.transform.localPosition.MoveYTo(1.46f * (numberOfRows - (numberOfRows - 1) / 2.0f));

        // Set puzzlepack information
        packName = pack.name;
        packDescription = pack.description;

        // Check puzzle completion data exists
        if (ObscuredPrefs.HasKey(packName + "_data"))
        {
            // Progress is stored under the pack name plus "_data", the same key that savePackData
            // writes.
            levelGroupData = PlayerPrefsSerializer.Load<LevelGroupDataSaver>(packName + "_data") as LevelGroupDataSaver;

            // If the new puzzle pack has a different amount of levels than the stored data
            // reset the data
            if (levelGroupData.levelCompletion.Length != pack.puzzles.Count)
            {
                // A stored array whose length differs from the pack's puzzle count can't be
                // indexed by puzzle number, so all progress for the pack is discarded and started
                // fresh.
                this.levelGroupData = new LevelGroupDataSaver(pack);
            }

            // Show the packs tutorial once the starter pack is complete
            if (packName == "Vanilla" && levelGroupData.groupCompletion == 100)
            {
                packsTutorial.SetActive(true);
            }
        } else
        {
            this.levelGroupData = new LevelGroupDataSaver(pack);
        }
        // Reopening a pack returns to the page it was last on, because setupLevels writes
        // currentPage into this data every time.
        currentPage = levelGroupData.currentPage;

        // setupLevels needs both the pack field and levelGroupData assigned above, so it runs
        // last.
        setupLevels();
    }
    /// <summary>
    /// Builds the grid and restores the data the same way as the standard overload. The only
    /// differences are the isCluePack flag, the packClue field, and the missing Vanilla
    /// packs-tutorial check after loading saved data.
    /// </summary>
    public void init (CluePuzzlePack pack)
    {
        this.isCluePack = true;
        this.packClue = pack;

        packsTutorial.SetActive(false);

        // Delete old levels if they somehow exist
        if (managedLevels != null)
        {
            foreach (LevelBox existingLevel in managedLevels)
            {
                Destroy(existingLevel.gameObject);
            }
        }
        managedLevels = new List<LevelBox>();

        int numberOfRows = 0;
        int elementsPerRow = 5;

        for (int x = 5; x >= 3; x--)
        {
            if (pack.nPuzzlesPerPage % x == 0)
            {
                elementsPerRow = x;
                break;
            }
        }

        numberOfRows = Mathf.CeilToInt((float)pack.nPuzzlesPerPage / (float)elementsPerRow);

        int counter = 0;
        for (int y = 0; y < numberOfRows; y++)
        {
            for (int x = 0; x < elementsPerRow; x++)
            {
                //Spawn level blocks
                if (counter < pack.puzzles.Count)
                {
                    Vector3 position = new Vector3(1.46f * (x - (elementsPerRow - 1) / 2.0f), 1.46f * ((numberOfRows - y - 1) - (numberOfRows - 1) / 2.0f), 0);
                    GameObject level = Instantiate(Resources.Load("LevelBox"), position, Quaternion.identity) as GameObject;
                    level.transform.parent = levels.transform;
                    level.transform.localPosition = position;

                    managedLevels.Add(level.GetComponent<LevelBox>());
                }
                counter++;
            }
        }
        pagingInfo.transform.localPosition = pagingInfo.transform.localPosition.MoveYTo(-1.46f * (numberOfRows - (numberOfRows - 1) / 2.0f));
        tx_pageName.transform.localPosition = tx_pageName.transform.localPosition.MoveYTo(1.46f * (numberOfRows - (numberOfRows - 1) / 2.0f));

        // Set puzzlepack information
        packName = pack.name;
        packDescription = pack.description;

        // Check puzzle completion data exists
        if (ObscuredPrefs.HasKey(packName + "_data"))
        {
            levelGroupData = PlayerPrefsSerializer.Load<LevelGroupDataSaver>(packName + "_data") as LevelGroupDataSaver;

            // If the new puzzle pack has a different amount of levels than the stored data
            // reset the data
            if (levelGroupData.levelCompletion.Length != pack.puzzles.Count)
            {
                this.levelGroupData = new LevelGroupDataSaver(pack);
            }
            
        }
        else {
            this.levelGroupData = new LevelGroupDataSaver(pack);
        }
        currentPage = levelGroupData.currentPage;

        setupLevels();
    }
    
    /// <summary>
    /// Labels the pack header and page title, then gives every box its absolute puzzle index: box i
    /// on page p gets p * nPuzzlesPerPage + i, so with 12 per page, page index 1 covers puzzles 12
    /// to 23. Clue packs pass the clue count where standard packs pass yLen as the box's last
    /// argument.
    /// </summary>
    public void setupLevels()
    {
        if (isCluePack)
        {
            tx_packName.text = packClue.name.Replace('_', ' ');
            tx_packDescription.text = packClue.description;
            tx_pageName.text = packClue.pageNames[currentPage];





            int index = currentPage * packClue.nPuzzlesPerPage;
            foreach (LevelBox lb in managedLevels)
            {
                lb.init(packClue.name, currentPage, index, this,
                    packClue.puzzles[index].xLen, packClue.puzzles[index].clues.Length);

                index++;
            }
        }
        else
        {
            tx_packName.text = packStandard.name.Replace('_', ' ');
            tx_packDescription.text = packStandard.description;
            tx_pageName.text = packStandard.pageNames[currentPage];
            int index = currentPage * packStandard.nPuzzlesPerPage;
            foreach (LevelBox lb in managedLevels)
            {
                lb.init(packStandard.name, currentPage, index, this,
                    packStandard.puzzles[index].xLen, packStandard.puzzles[index].yLen);

                index++;
            }
        }

        int numberOfPages = 1;
        if (isCluePack)
        {
            numberOfPages = packClue.numberOfPages;
        } else
        {
            numberOfPages = packStandard.numberOfPages;
        }

        // A single-page pack shows no page counter. Otherwise the counter is 1-based, so
        // currentPage 1 of 3 pages reads "Page 2 / 3".
        if (numberOfPages == 1) {
            tx_pageNumber.text = string.Empty;
        } else
        {
            tx_pageNumber.text = "<#aaa>Page</color> " + (currentPage + 1) + " / " + (numberOfPages);
        }

        // The arrows hide at the ends: prev on page 0 and next on the last page. The clamping in
        // the paging callbacks backs this up.
        prevButton.SetActive(currentPage != 0);
        nextButton.SetActive(currentPage != (numberOfPages - 1));
        
        // Every relabel persists the current page, so each page turn and each init writes the
        // pack's data to prefs.
        levelGroupData.currentPage = currentPage;
        savePackData();
    }

    /// <summary>
    /// Records pct for currentLevel only while its stored value is zero or below. Once a positive
    /// value is stored it is kept, so replaying a solved level doesn't change it. The group total
    /// is recomputed and saved only when a write happens.
    /// </summary>
    public void updatePackData(int pct)
    {
        // If there's already a completion for this level we don't update
        // NOTE: this assumes the game will be fully rerandomized every 1-app load
        // Otherwise, we have no way to know if the pack is the same or different
        if (levelGroupData.levelCompletion[currentLevel] <= 0)
        {
            levelGroupData.levelCompletion[currentLevel] = pct;
            levelGroupData.updateGroupCompletion();
            savePackData();
        }
    }
    public bool isFirstCompletion ()
    {
        // True only for a stored value below zero. A stored 0 makes this false, yet updatePackData
        // still overwrites it and loadNextLevel does not skip it.
        return levelGroupData.levelCompletion[currentLevel] < 0;
    }

    public void savePackData ()
    {
        // Writes under the same packName + "_data" key that init reads, so changing the key format
        // leaves existing progress unread.
        PlayerPrefsSerializer.Save(packName + "_data", levelGroupData);
    }

    /// <summary>
    /// Takes the box's absolute puzzleNumber as currentLevel, so later updatePackData and
    /// loadNextLevel calls apply to that puzzle. The puzzle gets an id of the pack name, an
    /// underscore and the number, and this group is passed along with it. loadNextLevel passes
    /// showGame false because the game view is already up.
    /// </summary>
    public void loadLevel (LevelBox levelToLoad, bool showGame = true)
    {
        manager.tutorial.hide();
        currentLevel = levelToLoad.puzzleNumber;
        if (isCluePack)
        {
            manager.puzzleManager.setupPuzzle(packClue.puzzles[currentLevel], packClue.name + "_" + levelToLoad.puzzleNumber, this);
        }
        else
        {
            manager.puzzleManager.setupPuzzle(packStandard.puzzles[currentLevel], packStandard.name + "_" + levelToLoad.puzzleNumber, this);
        }
        if (showGame)
        {
            menuManager.showGame();
        }
    }

    public void loadNextLevel (float totalTime)
    {
        // Converts the next absolute index into a slot on this page, then scans forward for a
        // puzzle whose stored completion is not positive. With 12 boxes, currentPage 1 and
        // currentLevel 14, nextLevel 15 maps to slot 15 - 12 = 3. Max keeps the slot at 0 when
        // nextLevel is below this page's first index.
        int nextLevel = currentLevel + 1;

        // Check if there is another unsolved puzzle on the current page
        int levelBoxIndex = Mathf.Max(0, nextLevel - currentPage * managedLevels.Count);
        // Only slots from nextLevel onward are checked, so unsolved puzzles earlier on the page
        // are not revisited.
        while (levelBoxIndex < managedLevels.Count && levelGroupData.levelCompletion[managedLevels[levelBoxIndex].puzzleNumber] > 0)
        {
            levelBoxIndex += 1;
        }

        bool foundNext = true;
        // If we didn't find a new unsolved puzzle, we'll get out of here
        if (levelBoxIndex >= managedLevels.Count)
        {
            foundNext = false;
        }

        // When no slot is left, the page counts as finished even if earlier slots are still
        // unsolved.
        if (foundNext)
        {
            loadLevel(managedLevels[levelBoxIndex], false);
        } else
        {
            // Page finished, go back to the level menu
            if (packName == "Vanilla")
            {
                packsTutorial.SetActive(true);
            }
            // The pack name and page index are logged as a single "packpage" parameter, joined by
            // a comma and a space.
            KHD.FlurryAnalytics.Instance.LogEventWithParameters("Finished Pack Page", new Dictionary<string, string>()
            {
                {
                    "packpage", packName + ", " + currentPage
                }
            });
            // back() leaves the game and brings back the top of the menu stack, which is normally
            // this level grid.
            menuManager.back();
            
        }
        // This runs after both outcomes, so non-Vanilla packs can get an interstitial whether or
        // not another puzzle was loaded. totalTime is passed through to the ad manager.
        if (packName != "Vanilla")
        {
            manager.adManager.ShowInterstitial(totalTime);
        }
    }

    /// <summary>
    /// Moves to the next page, part 1 - move the group offscreen
    /// </summary>
    public void nextPage ()
    {
        // The page index changes only in the completion callback, once the grid is off the left
        // edge, so the boxes are relabelled out of view.
        LeanTween.moveLocalX(levels, UILeftAnchor.localPosition.x - 3, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(nextGroupBackInSlow);
    }
    /// <summary>
    /// Move to the next page, part 2 - move the group back onscreen
    /// </summary>
    void nextGroupBackInSlow ()
    {
        nextGroupBackIn(0.3f);
    }
    /// <summary>
    /// Called by part 2 - move the group back onscreen at a specified speed
    /// </summary>
    void nextGroupBackIn (float speed)
    {
        // Increments, then clamps to the last page if the increment ran past it: with 3 pages, a
        // currentPage of 2 stays 2.
        currentPage++;
        int numberOfPages = 1;
        if (isCluePack)
        {
            numberOfPages = packClue.numberOfPages;
        } else
        {
            numberOfPages = packStandard.numberOfPages;
        }

        if (currentPage == numberOfPages) {
            currentPage = numberOfPages - 1;
        }
        setupLevels();
        // The container is snapped 3 units past the right anchor so it enters from the side
        // opposite the one it left by, then tweens back to local x 0.
        Vector3 newPosition = levels.transform.localPosition;
        newPosition.x = UIRightAnchor.localPosition.x + 3;
        levels.transform.localPosition = newPosition;

        LeanTween.moveLocalX(levels, 0, speed).setEase(LeanTweenType.easeOutCubic);
    }

    /// <summary>
    /// Moves to the previous page, part 1 - move the group offscreen
    /// </summary>
    public void previousPage ()
    {
        // Mirrors nextPage: the grid exits right, then prevGroupBackIn lowers the page, clamped at
        // 0, and brings the grid in from the left.
        LeanTween.moveLocalX(levels, UIRightAnchor.localPosition.x + 3, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(prevGroupBackInSlow);
    }
    /// <summary>
    /// Move to the previous page, part 2 - move the group back onscreen
    /// </summary>
    void prevGroupBackInSlow()
    {
        prevGroupBackIn(0.3f);
    }
    /// <summary>
    /// Called by part 2 - move the group back onscreen at a specified speed
    /// </summary>
    void prevGroupBackIn(float speed)
    {
        currentPage--;
        if (currentPage < 0)
        {
            currentPage = 0;
        }
        setupLevels();
        Vector3 newPosition = levels.transform.localPosition;
        newPosition.x = UILeftAnchor.localPosition.x - 3;
        levels.transform.localPosition = newPosition;

        LeanTween.moveLocalX(levels, 0, speed).setEase(LeanTweenType.easeOutCubic);
    }

    /// <summary>
    /// Returns the English ordinal suffix for a day number. 11, 12 and 13 are caught first because
    /// they take "th" despite ending in 1, 2 and 3. Otherwise the units digit decides: 22 gives
    /// units 2 and "nd", 31 gives "st". day / 10 is integer division, so 27 gives 27 - 20 = 7 and
    /// "th".
    /// </summary>
    private string getEndingForDay (int day)
    {
        if (day == 11 || day == 12 || day == 13)
        {
            return "th";
        } else
        {
            int unitsdigit;
            if (day < 10)
            {
                // Just one digit
                unitsdigit = day;
            } else
            {
                unitsdigit = day - Mathf.FloorToInt(day / 10) * 10;
            }
            if (unitsdigit == 1)
            {
                return "st";
            } else if (unitsdigit == 2)
            {
                return "nd";
            } else if (unitsdigit == 3)
            {
                return "rd";
            } else
            {
                return "th";
            }
        }
    }

    /// <summary>
    /// Screen-edge anchors for the paging tweens; the grid leaves and enters 3 units beyond them.
    /// </summary>
    public Transform UILeftAnchor;
    public Transform UIRightAnchor;
}

/*
 * Builds the scrolling list of puzzle packs from a pack list and a bundle list that are loaded
 * from resource files on first use. refreshData is the entry point. It loads the lists lazily,
 * creates one row per pack when no rows exist, and otherwise re-filters the rows by the current
 * sort mode. Unowned packs that belong to a bundle add their cost, puzzle count and pack count to
 * that bundle's row. A bundle row is shown only when all of its packs were counted, and finished
 * packs can be moved to the end of the list. reset destroys every row so that the next refresh
 * builds them again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class PackListManager : MonoBehaviour
{
    public MenuManager menuManager;
    public TypeShiftManager manager;
    private PackList packList;
    private BundleList bundleList;

    public enum packListSort
    {
        All = 0,
        Clue = 1,
        Standard = 2
    };

    public TextMeshPro sortTitle;
    private packListSort sort;
    public GameObject noAdInfo;
    public GameObject scrollDownNote;
    public GameObject content;

    /// <summary>
    /// Holds the finished-packs-to-bottom option as it was when the rows were built; refreshData
    /// rebuilds the rows whenever the live option differs.
    /// </summary>
    public bool sortPacksToBottomLocal = false;

    public List<PuzzlePackInfo> packObjects;
    public List<BundleInfo> bundleObjects;
    /// <summary>
    /// Set once init has loaded both lists; refreshData checks it to call init only the first time.
    /// </summary>
    private bool inited = false;

    private void init()
    {
        sort = packListSort.All;
        // Both lists are deserialized through PlayerPrefsSerializer. reset then runs with empty
        // row lists, so it only captures the sort-to-bottom option.
        packList = PlayerPrefsSerializer.LoadFileES<PackList>("PuzzlePacks/_packList.bytes?encrypt=true&password=YOUR_PASSWORD_HERE&savelocation=Resources") as PackList;
        bundleList = PlayerPrefsSerializer.LoadFileES<BundleList>("PuzzlePacks/_bundleList.bytes?encrypt=true&password=YOUR_PASSWORD_HERE&savelocation=Resources") as BundleList;
        reset();
        inited = true;
    }

    public void scrollChanged(Vector2 val)
    {
        if (scrollDownNote.activeSelf)
        {
            // A vertical normalized position of 0 is the bottom of a scroll view, so the note is
            // hidden once the list is scrolled within 10% of the end. The stored flag then keeps
            // refreshData from showing it again.
            if (val.y <= 0.1)
            {
                scrollDownNote.SetActive(false);
                ObscuredPrefs.SetBool("update_showScrolled", false);
                ObscuredPrefs.Save();
            }
        }
    }

    public void changeSort()
    {
        // Cycles All, then Clue, then Standard, then back to All, updating the title to match
        // before refreshing.
        if (sort == packListSort.Standard)
        {
            sort = packListSort.All;
        }
        else
        {
            sort++;
        }

        if (sort == packListSort.All)
        {
            sortTitle.text = "All Packs";
        }
        else if (sort == packListSort.Clue)
        {
            sortTitle.text = "Clue Packs";
        }
        else if (sort == packListSort.Standard)
        {
            sortTitle.text = "Standard Packs";
        }

        refreshData();
    }

    public void reset()
    {
        sortPacksToBottomLocal = manager.options_sortFinishedPacksToBottom;
        // Rows are destroyed and the lists replaced, so the next refreshData builds every row
        // again through addAllPacks.
        if (packObjects.Count > 0)
        {
            for (int i = 0; i < packObjects.Count; i++)
            {
                Destroy(packObjects[i].gameObject);
            }

            packObjects = new List<PuzzlePackInfo>();
        }

        if (bundleObjects.Count > 0)
        {
            for (int i = 0; i < bundleObjects.Count; i++)
            {
                Destroy(bundleObjects[i].gameObject);
            }

            bundleObjects = new List<BundleInfo>();

            // Clearing laidOut lets addAllPacks create each bundle row again.
            foreach (BundleItem item in bundleList.bundles)
            {
                item.laidOut = false;
            }
        }
    }

    public void refreshData()
    {
        // The scroll note reappears on every refresh until scrollChanged stores false.
        if (ObscuredPrefs.GetBool("update_showScrolled", true))
        {
            scrollDownNote.SetActive(true);
        }
        if (sortPacksToBottomLocal != manager.options_sortFinishedPacksToBottom)
            reset();
        // Every bundle row is reset and hidden before the packs are counted again below.
        foreach (BundleInfo item in bundleObjects)
        {
            item.reset();
            item.gameObject.SetActive(false);
        }

        if (!inited)
        {
            init();
        }

        // Rows are created when none exist (after init or reset); other modes then filter them.
        if (packObjects.Count > 0)
        {
            foreach (PuzzlePackInfo pack in packObjects)
            {
                pack.updateInfo();
                // Clue mode hides non-clue packs and Standard mode hides clue packs; All shows
                // every row.
                bool dontAdd = false;

                if (sort == packListSort.Clue && !pack.isCluePack)
                {
                    dontAdd = true;
                }
                else if (sort == packListSort.Standard && pack.isCluePack)
                {
                    dontAdd = true;
                }

                if (!dontAdd)
                {
                    pack.gameObject.SetActive(true);

                    // Only unowned, visible packs are added to a bundle row. Packs hidden by the
                    // filter are not counted, so in Clue mode a bundle that mixes clue and
                    // standard packs falls short of its full count.
                    if (!pack.checkOwned())
                    {
                        //do bundle stuff
                        int bundleInd = bundleList.packInBundle(pack.packName);
                        if (bundleInd != -1)
                        {
                            BundleInfo bundle = getBundleForName(bundleList.bundles[bundleInd].bundleName);

                            bundle.totalCost += pack.tier;
                            bundle.totalPuzzles += pack.nPuzzles;
                            bundle.totalPacks++;
                            bundle.updateText();
                            pack.setupInABundle();
                        }
                    }
                }
                else
                {
                    pack.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            addAllPacks();
            // Rows are always built unfiltered, so this second pass takes the non-empty branch and
            // hides the rows the current mode excludes.
            if (sort != packListSort.All)
                refreshData();
        }

        if (ObscuredPrefs.GetBool("noAds"))
        {
            noAdInfo.gameObject.SetActive(false);
        }

        foreach (BundleInfo item in bundleObjects)
        {
            // The bundle row is shown only when every listed pack was counted in this pass. For a
            // three-pack bundle with one pack owned, totalPacks is 2, so the row stays hidden and
            // the two unowned packs return to individual display.
            if (item.totalPacks == item.bundle.bundleItems.Length)
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                foreach (string pack in item.bundle.bundleItems)
                {
                    for (int i = 0; i < packObjects.Count; i++)
                    {
                        if (packObjects[i].packName == pack)
                        {
                            packObjects[i].setupNotInABundle();
                            break;
                        }
                    }
                }
            }
        }

        if (manager.options_sortFinishedPacksToBottom)
        {
            foreach (PuzzlePackInfo pack in packObjects)
            {
                // A pack counts as finished only when its progress text reads exactly "100%
                // complete".
                if (pack.tx_puzzleAmt.text == "100% complete")
                {
                    // Reparenting to this object and then back to content makes the row the last
                    // child of content, so it moves to the end of the list.
                    pack.gameObject.transform.SetParent(transform);
                    pack.gameObject.transform.SetParent(content.transform);
                }
            }
        }

    }

    private void addAllPacks()
    {
        foreach (PackItem pck in packList.packs)
        {
            // Rows are created in the order of packList.packs, each as the newest child of
            // content.
            GameObject packRow = (GameObject)Instantiate(Resources.Load("PuzzlePackInfo"), content.transform);
            PuzzlePackInfo info = packRow.GetComponent<PuzzlePackInfo>();
            info.init(pck.packName, pck.isCluePack, this);
            packObjects.Add(packRow.GetComponent<PuzzlePackInfo>());

            if (!info.checkOwned())
            {
                //do bundle stuff
                int bundleInd = bundleList.packInBundle(info.packName);
                if (bundleInd != -1)
                {
                    // The first unowned pack of a bundle creates that bundle's row, hidden until
                    // refreshData confirms the full count.
                    if (!bundleList.bundles[bundleInd].laidOut)
                    {
                        GameObject bun = (GameObject)Instantiate(Resources.Load("BundleInfo"), content.transform);
                        bundleList.bundles[bundleInd].laidOut = true;
                        bun.SetActive(false);
                        // The bundle row was just appended after this pack's row; moving the row
                        // out and back places it after the bundle row, so the bundle sits above
                        // its first pack.
                        packRow.transform.SetParent(transform);
                        packRow.transform.SetParent(content.transform);
                        BundleInfo bundle = bun.GetComponent<BundleInfo>();
                        // Setting name renames the bundle row's GameObject, which getBundleForName
                        // matches against.
                        bundle.name = bundleList.bundles[bundleInd].bundleName;
                        bundle.bundle = bundleList.bundles[bundleInd];
                        bundle.manager = this;
                        bundleObjects.Add(bundle);
                    }


                    BundleInfo bundleInfo = getBundleForName(bundleList.bundles[bundleInd].bundleName);
                    if (bundleInfo != null)
                    {
                        bundleInfo.totalCost += info.tier;
                        bundleInfo.totalPuzzles += info.nPuzzles;
                        bundleInfo.totalPacks++;
                        bundleInfo.updateText();
                        info.setupInABundle();
                    }
                }

            }
        }
    }

    public BundleInfo getBundleForName(string bundleName)
    {
        for (int i = 0; i < bundleObjects.Count; i++)
        {
            // Matches either the exact row name or the requested name against the row name
            // lowercased with hyphens turned into underscores. A row named "Word-Set" is found by
            // "Word-Set" or by "word_set", but not by "word-set".
            string bName = bundleObjects[i].name.ToLower();
            bName = bName.Replace("-", "_");

            if (bundleObjects[i].name == bundleName || bundleName == bName)
            {
                return bundleObjects[i];
            }
        }

        // Returns null when no row matches; callers that use the result without checking need the
        // bundle's row to exist.
        return null;
    }

    public void loadPack(PuzzlePackInfo pack)
    {
        menuManager.showPack(pack.filename, pack.isCluePack);
    }

    public void buyPack(PuzzlePackInfo pack)
    {
        manager.storekit.buyPack(pack.packName);
    }

    public void deferPackBuy(string pack)
    {
        foreach (PuzzlePackInfo item in packObjects)
        {
            if (item.packName == pack)
            {
                // Only the first row with this pack name gets the waiting text.
                item.tx_saleInfo.text = "Waiting for approval.";
                break;
            }
        }
    }

    public void unlockBundle(string bundle)
    {
        BundleInfo b = getBundleForName(bundle);
        if (b != null)
        {
            // Buying a bundle also sets noAds and marks every pack in it as owned.
            ObscuredPrefs.SetBool("noAds", true);

            foreach (var item in b.bundle.bundleItems)
            {
                ObscuredPrefs.SetBool("ownPack_" + item, true);
            }
        }
        // Prefs are saved, ads re-initialised and the list refreshed even when no bundle row
        // matched.
        ObscuredPrefs.Save();
        manager.adManager.reInitShowAds();
        refreshData();
    }

    public void deferBundleBuy(string bundle)
    {
        BundleInfo b = getBundleForName(bundle);
        if (b != null)
        {
            b.discountAmt.text = "Waiting for approval.";
        }
    }
}

/*
 * Fills one bundle offer row from the bundle's display name, from totals set by outside code, and
 * from storekit tier and price lookups under the key "bundle_" plus name. Clicking buys under the
 * same key, and reset zeroes the totals and hides the row.
 */
using UnityEngine;
using TMPro;
using AUDIO;

public class BundleInfo : MonoBehaviour
{
    public TextMeshProUGUI bundleName;
    public TextMeshProUGUI puzzleAmt;
    public TextMeshProUGUI discountAmt;
    public TextMeshProUGUI cost;
    public BundleItem bundle;
    public PackListManager manager;
    public string name;

    public int totalCost;
    public int totalPuzzles;
    public int totalPacks;
    // Use this for initialization
    public BundleInfo()
    {
        totalCost = 0;
        totalPuzzles = 0;
        totalPacks = 0;
    }

    public void reset()
    {
        totalCost = 0;
        totalPuzzles = 0;
        totalPacks = 0;
        gameObject.SetActive(false);
    }

    public void updateText()
    {
        bundleName.text = bundle.getDisplayName();
        puzzleAmt.text = totalPuzzles + " puzzles";
        int costB4Bundling = (int)manager.manager.storekit.getProductTier("bundle_" + name) + 1;
        // Example: a tier of 5 gives 6; with totalCost 9, 6/9*100 floors to 66, so pct is 34,
        // which the next line turns into 33.
        int pct = 100 - Mathf.FloorToInt((float)costB4Bundling / (float)totalCost * 100);
        if (pct == 34) pct = 33;
        discountAmt.text = pct + "% less than\nbuying individually";
        cost.text = manager.manager.storekit.getProductPrice("bundle_" + name);
    }

    public void clickBundle()
    {
        AudioManager.PlayButtonPress();
        manager.manager.storekit.buyBundle("bundle_" + name);
    }
}

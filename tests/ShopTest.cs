/*
 * Checks the pack shop: its listing, the three-way sort, purchases that fail or succeed through
 * the store test doubles, a sale price, and ownership under either key spelling. Shop rows are
 * addressed by the clone index that follows the Row prefix. The doubles' price and purchase tables
 * and the payment manager's product tiers are static, so each test restores them in a finally
 * block.
 */
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using Prime31;
using SA.IOSNative.StoreKit;
using Xunit;

public class ShopTest
{
    /// <summary>
    /// The path prefix of a shop row; the row number and the child object's name follow it.
    /// </summary>
    const string Row = "PackListManager/content/PuzzlePackInfo(Clone)#";

    [Fact]
    public void ShopListsSortsOpensOwnedPacksAndRefusesUnpaidPurchases()
    {
        GoogleIAB.testPrices["mango"] = "$2.99";
        try
        {
            string all = Play.Game(Play.Returning(), "wait 1", "tap packs", "wait 1", "screen");
            // Row 1, Vanilla, has no cost line; row 4's product has no price and shows a bare $,
            // and row 5 shows the $2.99 set above.
            foreach (string line in new[] { "1/tx_packTitle (100, 0): Vanilla - <#FFFFFF7F>Learn the ropes", "2/tx_packTitle (100, 0): <#F8E34F>§</color> Cinnamon",
                "3/tx_puzzleAmt (100, 0): 5 puzzles", "4/tx_packCost (100, 0): $\n", "5/tx_packCost (100, 0): $2.99" })
            {
                Assert.Contains(Row + line, all);
            }
            // The bundle row names its two packs and their 8 puzzles together.
            Assert.Contains("BundleInfo(Clone)/bundleName (100, 0): Starter Bundle: Lemon, Lime\nPackListManager/content/BundleInfo(Clone)/puzzleAmt (100, 0): 8 puzzles", all);
            Assert.DoesNotContain(Row + "1/tx_packCost", all);

            // changeSort cycles through All, Clue and Standard, so the third tap comes back to all
            // five pack rows.
            string clue = Play.More("tap changeSort", "wait 1", "screen");
            string standard = Play.More("tap changeSort", "wait 1", "screen");
            Assert.Contains("sortTitle (100, 0): Clue Packs", clue);
            Assert.Matches("Cinnamon(.|\n)*Mango", clue);
            Assert.DoesNotMatch("Vanilla|Lemon|Starter", clue);
            Assert.Contains("sortTitle (100, 0): Standard Packs", standard);
            Assert.Matches("Vanilla(.|\n)*Lemon(.|\n)*Starter(.|\n)*Lime", standard);
            Assert.DoesNotMatch("Cinnamon|Mango", standard);
            Assert.Equal(5, Regex.Matches(Play.More("tap changeSort", "wait 1", "screen"), "tx_packTitle").Count);

            // Three purchases are tried with nothing marked as bought: a pack, the bundle and 25
            // hints. Each one fails, and restoring purchases then queries the store successfully.
            string log = Play.More("tap PuzzlePackInfo(Clone) 3", "tap BundleInfo(Clone)", "wait 1", "screen",
                "tap showHintsMenu", "wait 1", "tap buy25Hints", "tap options", "wait 1", "tap restorePurchases", "wait 1");
            Assert.Equal(3, Regex.Matches(log, "Purchase failed").Count);
            Assert.Contains("Query success", log);
            Assert.Contains(Row + "3/tx_packCost (100, 0): $\n", log);
            // No failed purchase may grant anything: ads stay on, no ownership key is written and
            // hints stay at 10.
            Assert.False(ObscuredPrefs.GetBool("noAds") || ObscuredPrefs.HasKey("ownPack_lemon") || ObscuredPrefs.HasKey("ownPack_starter"));
            Assert.Equal(10, ObscuredPrefs.GetInt("hints", 10));

            // Row 2, Cinnamon, needs no purchase and opens straight into its level group.
            Assert.Contains("LevelGroup/tx_packName (100, 0): Cinnamon", Play.More("tap packs", "wait 1", "tap PuzzlePackInfo(Clone) 2", "wait 1", "screen"));
        }
        finally
        {
            GoogleIAB.testPrices.Clear();
        }
    }

    [Fact]
    public void ChangingTheSortFinishedOptionKeepsTheFilteredList()
    {
        Play.Game(Play.Returning(), "wait 1", "tap packs", "wait 1", "tap changeSort", "wait 1");
        // Toggling the sort-finished option must not reset the shop from the clue filter back to
        // all packs.
        string clue = Play.More("tap options", "wait 1", "tap sortPacks", "tap packs", "wait 1", "screen");
        Assert.Matches("Clue Packs(.|\n)*Cinnamon(.|\n)*Mango", clue);
        Assert.DoesNotMatch("tx_packTitle.*(Vanilla|Lemon|Lime)|BundleInfo", clue);
    }

    [Fact]
    public void MarkedPurchasesUnlockThePackOrBothBundlePacksAndRemoveAds()
    {
        Play.Game(Play.Returning(), "wait 1", "tap packs", "wait 1");
        try
        {
            GoogleIAB.testPurchased.Add("mango");
            // With mango marked as bought, tapping its row completes the purchase: its cost line
            // goes and ads are removed too.
            string mango = Play.More("tap PuzzlePackInfo(Clone) 5", "wait 1", "screen");
            Assert.DoesNotContain(Row + "5/tx_packCost", mango);
            Assert.True(ObscuredPrefs.GetBool("noAds"));

            GoogleIAB.testPurchased.Add("bundle_starter");
            // Buying the bundle grants both Lemon and Lime, and the bundle row and every
            // puzzle-count line leave the list.
            string bundle = Play.More("tap BundleInfo(Clone)", "wait 1", "screen");
            Assert.DoesNotContain("BundleInfo", bundle);
            Assert.DoesNotContain("tx_puzzleAmt", bundle);
            Assert.True(ObscuredPrefs.GetBool("ownPack_Lemon") && ObscuredPrefs.GetBool("ownPack_Lime"));
        }
        finally
        {
            GoogleIAB.testPurchased.Clear();
        }
    }

    [Fact]
    public void OneTierBelowThePackPriceShowsAThirdOff()
    {
        Play.Game(Play.Returning(), "wait 1", "tap packs", "wait 1");
        try
        {
            // Offering Mango one tier below the Tier3 that the finally block restores makes its
            // row show a third off, while row 3 shows no sale.
            PaymentManager.I.AddProduct("Mango", PriceTier.Tier2);
            // Three sort taps bring the list back round to all packs.
            string sale = Play.More("tap changeSort", "tap changeSort", "tap changeSort", "wait 1", "screen");
            Assert.Contains(Row + "5/tx_saleInfo (100, 0): 33% off SALE!", sale);
            Assert.Contains(Row + "5/tx_saleBox (100, 0): I", sale);
            Assert.DoesNotContain(Row + "3/tx_saleInfo", sale);
        }
        finally
        {
            PaymentManager.I.AddProduct("Mango", PriceTier.Tier3);
        }
    }

    [Fact]
    public void EitherOwnershipNameCountsAndAPartlyOwnedBundleSplits()
    {
        string shop = Play.Game(Play.Returning(() =>
        {
            // One key is capitalised and the other is lower case, and both must count as owned.
            ObscuredPrefs.SetBool("ownPack_Lemon", true);
            ObscuredPrefs.SetBool("ownPack_mango", true);
        }), "wait 1", "tap packs", "wait 1", "screen");
        // With Lemon owned, the bundle is split up and Lime, in row 4, is sold on its own with its
        // 3 puzzles.
        Assert.DoesNotContain(Row + "3/tx_packCost", shop);
        Assert.DoesNotContain(Row + "5/tx_packCost", shop);
        Assert.DoesNotContain("BundleInfo", shop);
        Assert.Contains(Row + "4/tx_contentBox (100, 0): U", shop);
        Assert.Contains(Row + "4/tx_puzzleAmt (100, 0): 3 puzzles", shop);
    }
}

/*
 * One row in the pack list. The public init loads an encrypted pack file from Resources as either
 * a clue or a standard pack, and the matching private init stores it, sets isCluePack and calls
 * updateInfo. updateInfo fills the row: owned packs show completion text and a progress glyph,
 * while unowned ones show puzzle count, store price and any sale percentage. isCluePack decides
 * whether packClue or packStandard is read, so checkOwned and updateInfo need init to have run.
 * clickPack hands the row to PackListManager to load or buy.
 */
using UnityEngine;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class PuzzlePackInfo : MonoBehaviour
{
    [HideInInspector]
    public PackListManager manager;

    public TextMeshProUGUI tx_contentBox;
    public TextMeshProUGUI tx_packTitle;
    public TextMeshProUGUI tx_puzzleAmt;
    public TextMeshProUGUI tx_saleInfo;
    public TextMeshProUGUI tx_saleBox;
    public TextMeshProUGUI tx_packCost;
    public TextMeshProUGUI tx_packCompletionPct;
    public GameObject saleBits;
    public UnityEngine.UI.Button button;

    public Color saleColor;
    public Color saleTextColor;
    public Color normalColor;
    public Color normalTextColor;
    public Color buttonColor;
    public Color buttonBundleColor;

    public Color packInProgressColor;
    public Color packCompleteColor;

    /// <summary>
    /// Only the field matching isCluePack is set; the other stays null.
    /// </summary>
    private CluePuzzlePack packClue;
    private PuzzlePack packStandard;

    public bool isCluePack;

    /// <summary>
    /// filename is the name passed to init. packName is the name stored inside the loaded pack and
    /// is the one used for store lookups.
    /// </summary>
    public string filename;
    public string packName;

    /// <summary>
    /// Set by updateInfo only for unowned packs.
    /// </summary>
    public int tier;
    public int nPuzzles;

    public void init(string packName,bool isCluePack,PackListManager manager)
    {
        this.filename = packName;
        this.manager = manager;
        this.isCluePack = isCluePack;
        if(isCluePack == true){
            // The path names the clue or standard folder and carries options for an encrypted load
            // from Resources.
            CluePuzzlePack pack = PlayerPrefsSerializer.LoadFileES<CluePuzzlePack>("PuzzlePacks/cluePuzzles/" + packName + ".bytes?encrypt=true&password=PUZZLE_PACK_PASSWORD&savelocation=Resources") as CluePuzzlePack;
            this.packName = pack.name;
            init(pack);
        }else{
            PuzzlePack pack = PlayerPrefsSerializer.LoadFileES<PuzzlePack>("PuzzlePacks/standardPuzzles/" + packName + ".bytes?encrypt=true&password=PUZZLE_PACK_PASSWORD&savelocation=Resources") as PuzzlePack;
            this.packName = pack.name;
            init(pack);
        }

    }

    private void init(PuzzlePack pack){
        isCluePack = false;
        packStandard = pack;
        updateInfo();
    }

    private void init(CluePuzzlePack pack){
        isCluePack = true;
        packClue = pack;
        updateInfo();
    }

    public void setupInABundle(){
        tx_contentBox.text = "W";
        saleBits.transform.localPosition = saleBits.transform.localPosition.MoveXTo(-505f);
        // ColorBlock is a struct, so it is copied, edited and assigned back for the change to
        // reach the button.
        UnityEngine.UI.ColorBlock temp = button.colors;
        temp.normalColor = buttonBundleColor;
        button.colors = temp;

    }

    public void setupNotInABundle(){
        tx_contentBox.text = "U";
        saleBits.transform.localPosition = saleBits.transform.localPosition.MoveXTo(-571.3997f);
        UnityEngine.UI.ColorBlock temp = button.colors;
        temp.normalColor = buttonColor;
        button.colors = temp;
    }

    public void updateInfo(){
        // Every update resets the bundle styling, so setupInABundle must be called after
        // updateInfo for it to stick.
        setupNotInABundle();
        //**** LINES WITH '§' ARE CLUE PACKS!!! *****//
        if(this.isCluePack == true){
            tx_packTitle.text = "<#F8E34F>§</color> " + packClue.name.Replace('_',' ') + " - <#FFFFFF7F>" + packClue.description;
            if(checkOwned() == true){
                LevelGroupDataSaver data;
                // Progress comes from the saved name_data entry, or from a fresh saver built from
                // the pack when none exists.
                if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(packClue.name + "_data")){
                    data = PlayerPrefsSerializer.Load<LevelGroupDataSaver>(packClue.name + "_data") as LevelGroupDataSaver;
                }else{
                    data = new LevelGroupDataSaver(packClue);
                }
                // The completion text shows only above 0%.
                if(data.groupCompletion >0){
                    tx_puzzleAmt.text = data.groupCompletion + "% complete";
                }else{
                    tx_puzzleAmt.text = string.Empty;
                }
                tx_saleInfo.text = string.Empty;
                tx_saleBox.text = string.Empty;
                tx_packCost.text = string.Empty;

                // Completion 0–100 maps to 0–10 and picks a character code from 107 upward. For
                // example, 45% gives 4.5, then 4, then code 110, and 100% gives code 116. Below
                // 10% no glyph is shown, and exactly 100 uses the complete color.
                float puzzlesCompletion = data.groupCompletion;
                puzzlesCompletion = puzzlesCompletion.RemapClamped(0f,100f,0f,10f);
                int whichSymbol = 107 + Mathf.FloorToInt(puzzlesCompletion) - 1;
                if(data.groupCompletion >= 10){
                    tx_packCompletionPct.text = ((char) (whichSymbol)).ToString();
                    if(data.groupCompletion == 100){
                        tx_packCompletionPct.color = this.packCompleteColor;
                    }else{
                        tx_packCompletionPct.color = this.packInProgressColor;
                    }
                }else{
                    tx_packCompletionPct.text = string.Empty;
                }
            }else{
                bool onSale = false;

                tx_packCompletionPct.text = string.Empty;
                tx_saleInfo.text = string.Empty;
                tx_puzzleAmt.text = (packClue.numberOfPages * packClue.nPuzzlesPerPage) + " puzzles";
                tx_saleBox.text = string.Empty;
                // The store tier is offset by 1 and compared with the pack's priceTier. With
                // priceTier 3, store tier 0 gives 1/3, floor 33, so 67% off; store tier 2 gives
                // 3/3, so 0% and no sale.
                int currentTier = this.manager.manager.storekit.getProductTier(this.packName) + 1;
                int currentTierPercent = 100 - Mathf.FloorToInt((float)currentTier / (float)packClue.priceTier * 100F);
                // Store tier 1 with priceTier 3 gives 100 − 66 = 34, which is shown as 33 instead.
                if(currentTierPercent == 34){
                    currentTierPercent = 33;
                }
                if(currentTierPercent != 0){
                    onSale = true;
                }
                if(onSale == true){
                    tx_packCost.color = this.normalTextColor;
                    tx_saleInfo.text = currentTierPercent.ToString() + "% off SALE!";
                    tx_saleBox.text = "I";
                }else{
                    tx_packCost.color = this.normalColor;
                }

                this.tier = currentTier;
                this.nPuzzles = packClue.numberOfPages * packClue.nPuzzlesPerPage;
                // The price is looked up by the pack's internal name, not by filename.
                tx_packCost.text = manager.manager.storekit.getProductPrice(packName,false);
            }
        }else{
            tx_packTitle.text = packStandard.name.Replace('_',' ') + " - <#FFFFFF7F>" + packStandard.description;
            if(checkOwned() == true){
                LevelGroupDataSaver data;
                if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(packStandard.name + "_data")){
                    data = PlayerPrefsSerializer.Load<LevelGroupDataSaver>(packStandard.name + "_data") as LevelGroupDataSaver;
                }else{
                    data = new LevelGroupDataSaver(packStandard);
                }
                if(data.groupCompletion >0){
                    tx_puzzleAmt.text = data.groupCompletion + "% complete";
                }else{
                    tx_puzzleAmt.text = string.Empty;
                }
                tx_saleInfo.text = string.Empty;
                tx_saleBox.text = string.Empty;
                tx_packCost.text = string.Empty;

                float puzzlesCompletion = data.groupCompletion;
                puzzlesCompletion = puzzlesCompletion.RemapClamped(0f,100f,0f,10f);
                int whichSymbol = 107 + Mathf.FloorToInt(puzzlesCompletion) - 1;
                if(data.groupCompletion >= 10){
                    if(data.groupCompletion == 100){
                        tx_packCompletionPct.color = this.packCompleteColor;
                    }else{
                        tx_packCompletionPct.color = this.packInProgressColor;
                    }
                    tx_packCompletionPct.text = ((char) whichSymbol).ToString();
                }else{
                    tx_packCompletionPct.text = string.Empty;
                }
            }else{
                bool onSale = false;

                tx_packCompletionPct.text = string.Empty;
                tx_saleInfo.text = string.Empty;
                tx_saleBox.text = string.Empty;
                tx_puzzleAmt.text = (packStandard.numberOfPages * packStandard.nPuzzlesPerPage) + " puzzles";
                // Same tier and sale arithmetic as the clue branch.
                int currentTier = this.manager.manager.storekit.getProductTier(this.packName) + 1;
                int currentTierPercent = 100 - Mathf.FloorToInt((float)currentTier / (float)packStandard.priceTier * 100F);
                if(currentTierPercent == 34){
                    currentTierPercent = 33;
                }
                if(currentTierPercent != 0){
                    onSale = true;
                }
                if(onSale == true){
                    tx_packCost.color = this.normalTextColor;
                    tx_saleInfo.text = currentTierPercent.ToString() + "% off SALE!";
                    tx_saleBox.text = "I";
                }else{
                    tx_packCost.color = this.normalColor;
                }

                this.tier = currentTier;
                this.nPuzzles = packStandard.numberOfPages * packStandard.nPuzzlesPerPage;
                tx_packCost.text = manager.manager.storekit.getProductPrice(packName,false);
            }
        }
    }

    /// <summary>
    /// A pack with priceTier 0 is free and counts as owned. Otherwise it is owned if either
    /// ownPack_ key is set: the exact name, or the name lowercased with hyphens as underscores. For
    /// example, Word-Mix checks ownPack_Word-Mix and ownPack_word_mix.
    /// </summary>
    public bool checkOwned()
    {
        if(isCluePack == true){
            if(packClue.priceTier == 0){
                return true;
            }
            string altName = packClue.name.ToLower();
            altName = altName.Replace('-','_');
            return ObscuredPrefs.GetBool("ownPack_" + packClue.name,false) || ObscuredPrefs.GetBool("ownPack_" + altName,false);
        }else{
            if(packStandard.priceTier == 0){
                return true;
            }
            string altName = packStandard.name.ToLower();
            altName = altName.Replace('-','_');
            return ObscuredPrefs.GetBool("ownPack_" + packStandard.name,false) || ObscuredPrefs.GetBool("ownPack_" + altName,false);
        }
    }

    /// <summary>
    /// Owned packs open via loadPack; others go to the purchase flow via buyPack.
    /// </summary>
    public void clickPack()
    {
        AUDIO.AudioManager.PlayButtonPress();
        if(checkOwned() == true){
            manager.loadPack(this);
        }else{
            manager.buyPack(this);
        }
    }
}

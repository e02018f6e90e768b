/*
 * Drives the hint shop panel. refreshData writes the remaining-hint count, the three price labels
 * and the rewarded-ad button state, and the buy methods start store purchases. Each purchase sets
 * the canvas raycaster so 3D objects block UI clicks. Only refreshData sets it back to None.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
public class HintPurchaser : MonoBehaviour
{
    public GraphicRaycaster hintCanvas;
    public StoreKitManager storeKit;
    public AdManager adManager;
    public TextMeshPro hintInfo;
    public TextMeshProUGUI hint25;
    public TextMeshProUGUI hint100;
    public TextMeshProUGUI hint300;
    public Button adButton;
    public GameObject loadingText;

    public void refreshData()
    {
        hintCanvas.blockingObjects = GraphicRaycaster.BlockingObjects.None;
        // The hint count is read straight from prefs, with 10 when nothing is stored, matching the
        // default used when rewards are added.
        hintInfo.text = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("hints",10) + " hints remain";
        // The label suffix depends on store state. A store loaded by either handler gives a bare
        // price; otherwise a note says the store is not loaded or purchases are disabled. The
        // price is fetched in every case.
        if(storeKit.storeLoaded() || NoodleIAPHandler.instance.isInitialized())
        {
            hint25.text = "Buy <#59CDC6>25 Hints</color> for " + storeKit.getProductPrice("25Hints",true);
            hint100.text = "Buy <#59CDC6>100 Hints</color> for " + storeKit.getProductPrice("100Hints",true);
            hint300.text = "Buy <#59CDC6>300 Hints</color> for " + storeKit.getProductPrice("300Hints",true);
        }else if(storeKit.inAppPurchasesAvailable()){
            hint25.text = "Buy <#59CDC6>25 Hints</color> for " + storeKit.getProductPrice("25Hints",true) + " <#FFFFFF66>// store not loaded";
            hint100.text = "Buy <#59CDC6>100 Hints</color> for " + storeKit.getProductPrice("100Hints",true) + " <#FFFFFF66>// store not loaded";
            hint300.text = "Buy <#59CDC6>300 Hints</color> for " + storeKit.getProductPrice("300Hints",true) + " <#FFFFFF66>// store not loaded";
        }else{
            hint25.text = "Buy <#59CDC6>25 Hints</color> for " + storeKit.getProductPrice("25Hints",true) + " <#FFFFFF66>// In app purchases disabled";
            hint100.text = "Buy <#59CDC6>100 Hints</color> for " + storeKit.getProductPrice("100Hints",true) + " <#FFFFFF66>// In app purchases disabled";
            hint300.text = "Buy <#59CDC6>300 Hints</color> for " + storeKit.getProductPrice("300Hints",true) + " <#FFFFFF66>// In app purchases disabled";
        }

        // isRewardedVideoAvailable also starts a fetch when it returns false. The loading text
        // shows exactly when the button is disabled.
        if(adManager.isRewardedVideoAvailable()){
            adButton.interactable = true;
        }else{
            adButton.interactable = false;
        }

        this.loadingText.SetActive(!adButton.interactable);
    }

    public void watchAdForHints()
    {
        adManager.showRewardedVideo();
    }

    public void buy25Hints()  //buy 25 hints
    {
        hintCanvas.blockingObjects = GraphicRaycaster.BlockingObjects.ThreeD;
        storeKit.buyHints("25Hints");
    }

    public void buy100Hints()  //buy 100 hints
    {
        hintCanvas.blockingObjects = GraphicRaycaster.BlockingObjects.ThreeD;
        storeKit.buyHints("100Hints");
    }

    public void buy300Hints()  //buy 300 hints
    {
        hintCanvas.blockingObjects = GraphicRaycaster.BlockingObjects.ThreeD;
        storeKit.buyHints("300Hints");
    }
}

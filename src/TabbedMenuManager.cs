/*
 * Switches between the main menu screens from a row of tabs and slides the tab bar in and out. A
 * Tab calls tabClicked with its name; it clears the back stack, deselects all tabs and opens the
 * matching menu. select highlights a tab by index without opening anything.
 */
using UnityEngine;

public class TabbedMenuManager : MonoBehaviour
{
    public Tab[] tabs;
    public MenuManager menuManager;

    public GameObject newPacks;

    // Use this for initialization
    void Start () {
    }

    public void tabClicked(string name){
        NoodleBackHandler.instance.ClearStack();
        for(int i = 0; i < this.tabs.Length; i++){
            this.tabs[i].deselect();
        }

        // A name other than these four opens no menu, though every tab is still deselected.
        if(name == "home"){
            this.menuManager.showMainMenu();
        }else if(name == "packs"){
            this.menuManager.showPacksMenu();
            // Opening packs clears the new-packs badge and saves update_showPacks as false.
            if(this.newPacks.activeSelf == true){
                this.newPacks.SetActive(false);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("update_showPacks",false);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
            }
        }else if(name == "stats"){
            this.menuManager.showStatsMenu();
        }else if(name == "options"){
            this.menuManager.showOptionsMenu();
        }
    }

    public void enableNewPacks(){
        this.newPacks.SetActive(true);
    }

    /// <summary>
    /// The bar is hidden at local y -5.5 and shown at -4.55.
    /// </summary>
    public void hide(bool instant = false){
        if(instant == true){
            this.gameObject.transform.localPosition = this.gameObject.transform.localPosition.MoveYTo(-5.5f);
        }else{
            LeanTween.moveLocalY(this.gameObject,-5.5F,0.3f).setEase(LeanTweenType.linear);
        }
    }

    public void show(){
        LeanTween.moveLocalY(this.gameObject,-4.55F,0.3f).setEase(LeanTweenType.linear);
    }

    public void select(int whichTab){
        for(int i = 0; i < tabs.Length; i++){
            tabs[i].deselect();
        }
        tabs[whichTab].selectNoAction();
    }
}

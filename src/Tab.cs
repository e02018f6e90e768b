/*
 * A menu tab that turns its highlight objects on when selected and off when deselected;
 * selectNoAction highlights without notifying the manager.
 */
using UnityEngine;

public class Tab : MonoBehaviour
{
    public GameObject selectedBG;
    public GameObject selectedArrow;
    public string name;
    public bool selected;
    TWButton button;
    public TabbedMenuManager manager;

    // Use this for initialization
    void Start () {
        this.button = this.gameObject.GetComponent<TWButton>();
    }

    /// <summary>
    /// tabClicked deselects every tab, this one included, so selected and the highlight must be set
    /// after the call.
    /// </summary>
    public void select(){
        this.manager.tabClicked(name);
        selected = true;
        this.selectedBG.SetActive(true);
        this.selectedArrow.SetActive(true);
    }

    public void selectNoAction(){
        selected = true;
        this.selectedBG.SetActive(true);
        this.selectedArrow.SetActive(true);
    }

    public void deselect(){
        this.button.buttonEnabled = true;
        this.selectedBG.SetActive(false);
        this.selectedArrow.SetActive(false);
        selected = false;
    }
}

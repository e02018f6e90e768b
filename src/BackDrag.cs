/*
 * Lets the user drag the current menu sideways to uncover the previous one, then either finishes a
 * back step or snaps both menus back. Pressing stores each menu's offset from the pointer and
 * wakes the top entry of menus.lastMenu. Dragging moves both menus' x with the pointer, and
 * releasing tweens them to their final places. Every handler indexes the last element of
 * menus.lastMenu, so that list must hold at least one menu whenever this object can be clicked.
 */
using AUDIO;
using UnityEngine;

public class BackDrag : MonoBehaviour
{
    public MenuManager menus;
    public Camera camera;
    private Vector3 screenSpace;
    private Vector3 mainOffset;
    private Vector3 otherOffset;

    // Use this for initialization
    void Start()
    {
        // The object's screen-space depth is captured once and used as the z of every
        // pointer-to-world conversion, so the pointer maps onto the plane the object started on.
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);
    }

    private void OnMouseDown()
    {
        Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 target = Camera.main.ScreenToWorldPoint(v3);
        // Adding this offset back during the drag keeps the menu from jumping so that its position
        // matches the cursor.
        mainOffset = menus.currentMenu.transform.position - target;
        otherOffset = menus.lastMenu[menus.lastMenu.Count - 1].transform.position - target;
        menus.lastMenu[menus.lastMenu.Count - 1].SetActive(true);
        menus.lastMenu[menus.lastMenu.Count - 1].SendMessage("refreshData");
    }

    private void OnMouseUp()
    {
        Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 target = Camera.main.ScreenToWorldPoint(v3);

        if (transform.position.x > 98.5f) {
            NoodleBackHandler.instance.PopStack();
            // The tween length depends on how far the menu still has to travel. Example: with a
            // right anchor at 110 the exit point is 114, so a menu at 107 passes 7 to Remap,
            // against a full range of 14 and an output range of 0 to transitionTime.
            float time = ExtensionMethods.Remap(menus.rightAnchor.position.x + 4f - menus.currentMenu.transform.position.x, 0, menus.rightAnchor.position.x + 4f - 100, 0, menus.transitionTime);
            LeanTween.moveX(menus.currentMenu, menus.rightAnchor.position.x + 4f, time).setEase(LeanTweenType.easeInOutSine).setOnComplete ( () => {
                
            });
            // This tween ends 0.01 seconds after the other one. Its callback is where the stack
            // changes: the old menu is hidden, the popped entry becomes current, and that entry is
            // removed from lastMenu.
            LeanTween.moveX(menus.lastMenu[menus.lastMenu.Count - 1], 100, time + 0.01f).setEase(LeanTweenType.easeInOutSine).setOnComplete( () => {
                menus.currentMenu.SetActive(false);
                menus.currentMenu = menus.lastMenu[menus.lastMenu.Count - 1];
                menus.lastMenu.RemoveAt(menus.lastMenu.Count - 1);
                
                if (menus.currentMenu == menus.mainMenu) {
                    menus.manager.newsOverlayManager.show();
                }
            });
           
        } else {
            float time = 0.1f;
            LeanTween.moveX(menus.currentMenu, 100, time).setEase(LeanTweenType.easeInOutSine).setOnComplete( () => {
            });
            LeanTween.moveX(menus.lastMenu[menus.lastMenu.Count - 1], menus.leftAnchor.position.x - 4f, time + 0.01f).setEase(LeanTweenType.easeInOutSine).setOnComplete( () => {
                menus.lastMenu[menus.lastMenu.Count - 1].SetActive(false);
            });
        }

    }

    void OnMouseDrag()
    {
        Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
        Vector3 target = Camera.main.ScreenToWorldPoint(v3);
        menus.currentMenu.transform.position = ExtensionMethods.MoveXTo(menus.currentMenu.transform.position, (target + mainOffset).x);
        menus.lastMenu[menus.lastMenu.Count - 1].transform.position = ExtensionMethods.MoveXTo(menus.lastMenu[menus.lastMenu.Count - 1].transform.position, (target + otherOffset).x);
    }
}

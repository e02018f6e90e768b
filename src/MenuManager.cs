/*
 * Runs the menu stack and the sliding transitions between menus and the game. Opening a menu
 * pushes the current one onto lastMenu (null when the game is showing), slides it out, slides the
 * new menu to x 100, and sets currentMenu only when that tween finishes. Showing the game lifts
 * the current menu and the backdrop off the top. back and backNoNewsOverlay slide the current
 * screen away and pop lastMenu to bring the previous one back. Menus are refreshed through
 * SendMessage("refreshData"), so each menu object is expected to carry a component with that
 * method.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Manages what source should be displayed, routes to the corresponding menus/managers
/// </summary>
public class MenuManager : MonoBehaviour
{
    public Transform leftAnchor;
    public Transform rightAnchor;

    /// <summary>
    /// Show tweens take this long; hide tweens take 0.1 s less, so they finish first.
    /// </summary>
    public float transitionTime = 0.5f;
    public TypeShiftManager manager;

    public GameLeaderboardObject leaderboards;
    public GameObject mainMenu;
    public GameObject levelMenu;
    public GameObject packMenu;
    public GameObject statsMenu;
    public GameObject optionsMenu;
    public GameObject favoritedWords;
    public GameObject buyHints;
    public TabbedMenuManager tabs;

    public GameObject UIBackdrop;
    
    /// <summary>
    /// The stack of screens to return to, with its top as the last element; a null entry stands for
    /// the game view.
    /// </summary>
    public List<GameObject> lastMenu;
    /// <summary>
    /// Null while the game is showing. It is assigned only when a show tween finishes, so during a
    /// transition it still names the menu being left.
    /// </summary>
    public GameObject currentMenu;
    
    [HideInInspector]
    public LevelGroup levelMenuGroup;

    void Start ()
    {
        HapticFeedbackIOS.initSelectionFeedback();
        HapticFeedbackIOS.initImpactFeedback(1);
        HapticFeedbackIOS.initNotificationFeedback();
        currentMenu = mainMenu;

        manager.newsOverlayManager.show();

        lastMenu = new List<GameObject>();
    }

    void OnApplicationPause (bool pauseStatus)
    {
        // On resume (pauseStatus false) the visible menu re-reads its data; nothing is refreshed
        // while the game is showing.
        if (!pauseStatus && currentMenu != null)
        {
            currentMenu.SendMessage("refreshData");
        }
    }

    public void showHighscores ()
    {
        leaderboards.show();
    }

    public void showMainMenu ()
    {
        manager.tutorial.hide();
        manager.newsOverlayManager.show();

        hideCurrentAndUpdateLast();
        mainMenu.SetActive(true);
        UIBackdrop.SetActive(true);
        // Every menu enters from 4 units right of the right anchor and tweens to world x 100, the
        // resting x that every show uses.
        mainMenu.transform.position = rightAnchor.position.AddXTo(4);
        mainMenu.SendMessage("refreshData");

        // Moves in the next menu
        LeanTween.cancel(mainMenu);
        // The cancel just before this stops any half-finished tween on the menu, so the two don't
        // fight over its position.
        LeanTween.moveX(mainMenu, 100, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            currentMenu = mainMenu;
        });

    }

    public void showPacksMenu ()
    {
        showMenu(packMenu);
    }

    public void showStatsMenu ()
    {
        showMenu(statsMenu);
    }

    public void showOptionsMenu ()
    {
        showMenu(optionsMenu);
    }

    /// <summary>
    /// Like the hints menu, and unlike the packs, stats and options menus, this one registers back
    /// with the Android back stack, so the hardware button closes it.
    /// </summary>
    public void showFavoritedWords ()
    {
        // Android back button support
        NoodleBackHandler.instance.PushToBackStack(this.back);

        showMenu(favoritedWords);
    }

    public void showHintsMenu()
    {
        // Android back button support
        NoodleBackHandler.instance.PushToBackStack(this.back);

        showMenu(buyHints);
    }

    /// <summary>
    /// The shared path for the plain menus: hide and push the current screen, then slide the target
    /// in. Its starting y and z come from packMenu's position, not from its own.
    /// </summary>
    void showMenu (GameObject menu)
    {
        manager.tutorial.hide();
        hideCurrentAndUpdateLast();
        menu.SetActive(true);
        UIBackdrop.SetActive(true);
        menu.transform.position = packMenu.transform.position.MoveXTo(rightAnchor.position.x + 4);
        menu.SendMessage("refreshData");

        LeanTween.cancel(menu);
        LeanTween.moveX(menu, 100, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            currentMenu = menu;
        });
    }

    /// <summary>
    /// Lifts the current menu up out of view instead of sliding it left, pushes it for back, and
    /// slides the backdrop to local y 47.22 before switching it off. currentMenu becomes null only
    /// when that finishes.
    /// </summary>
    public void showGame ()
    {
        // Android back button support
        NoodleBackHandler.instance.PushToBackStack(this.back);

        hideCurrentAndUpdateLast(true);

        // Bye backdrop
        LeanTween.cancel(UIBackdrop);
        LeanTween.moveLocalY(UIBackdrop, 47.22f, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            UIBackdrop.SetActive(false);
            currentMenu = null;
        });
        tabs.hide(false);
    }

    /// <summary>
    /// Reopens the level menu with its current pack; refreshData relabels it instead of
    /// initialising it again.
    /// </summary>
    public void showPack ()
    {
        // Android's back button support
        NoodleBackHandler.instance.PushToBackStack(this.back);

        hideCurrentAndUpdateLast();
        levelMenu.transform.position = rightAnchor.position.AddXTo(4);
        levelMenu.SetActive(true);
        levelMenu.SendMessage("refreshData");
        UIBackdrop.SetActive(true);

        LeanTween.cancel(levelMenu);
        LeanTween.moveX(levelMenu, 100, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            currentMenu = levelMenu;
        });
    }

    /// <summary>
    /// Uses the same slide-in, but loads the given pack through LevelGroup.init, which also records
    /// it as the last pack for the main menu.
    /// </summary>
    public void showPack (string packToLoad, bool isCluePack)
    {
        // Android's back button support
        NoodleBackHandler.instance.PushToBackStack(this.back);


        hideCurrentAndUpdateLast();
        levelMenu.transform.position = rightAnchor.position.AddXTo(4);
        levelMenu.SetActive(true);
        UIBackdrop.SetActive(true);
        levelMenu.GetComponent<LevelGroup>().init(packToLoad, isCluePack);

        LeanTween.cancel(levelMenu);
        LeanTween.moveX(levelMenu, 100, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            currentMenu = levelMenu;
        });
    }

    /// <summary>
    /// First undoes the current screen. A menu slides out right and is deactivated through a
    /// captured reference, so a later change to currentMenu can't redirect the callback; from the
    /// game, the backdrop returns to local y 33.3 and the tabs reappear. Then the top of lastMenu
    /// comes back: from the game it drops from y 30, from a menu it slides in from the left, and it
    /// is popped and made current when the tween ends.
    /// </summary>
    public void back ()
    {
        // Android back button support
        NoodleBackHandler.instance.PopStack();

        manager.tutorial.hide();
        if (currentMenu != null)
        {
            GameObject leaving = currentMenu;
            LeanTween.cancel(currentMenu);
            LeanTween.moveX(currentMenu, rightAnchor.position.x + 4, transitionTime - 0.1f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {
                leaving.SetActive(false);
            });
        }
        else
        {
            UIBackdrop.SetActive(true);
            LeanTween.cancel(UIBackdrop);
            LeanTween.moveLocalY(UIBackdrop, 33.3f, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {

            });
            tabs.show();
        }

        if (lastMenu.Count > 0 && lastMenu[lastMenu.Count - 1] == null)
        {
            // The menu was opened over the game: back returns to the game.
            lastMenu.RemoveAt(lastMenu.Count - 1);
            currentMenu = null;
            // The game view was never hidden, so nothing is animated in; only the backdrop is
            // switched off.
            UIBackdrop.SetActive(false);
        }
        else if (lastMenu.Count > 0)
        {
            lastMenu[lastMenu.Count - 1].SetActive(true);
            lastMenu[lastMenu.Count - 1].SendMessage("refreshData");

            if (currentMenu == null)
            {
                lastMenu[lastMenu.Count - 1].transform.position = new Vector3(100, 30, 0);
                LeanTween.cancel(lastMenu[lastMenu.Count - 1]);
                LeanTween.moveY(lastMenu[lastMenu.Count - 1], 0, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    currentMenu = lastMenu[lastMenu.Count - 1];
                    lastMenu.RemoveAt(lastMenu.Count - 1);

                    // The news overlay returns only when the restored screen is the main menu.
                    if (currentMenu == mainMenu)
                    {
                        manager.newsOverlayManager.show();
                    }
                });
            }
            else
            {
                lastMenu[lastMenu.Count - 1].transform.position = lastMenu[lastMenu.Count - 1].transform.position.MoveXTo(
                    leftAnchor.position.x - 4);
                LeanTween.cancel(lastMenu[lastMenu.Count - 1]);
                LeanTween.moveX(lastMenu[lastMenu.Count - 1], 100, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    currentMenu = lastMenu[lastMenu.Count - 1];
                    lastMenu.RemoveAt(lastMenu.Count - 1);

                    if (currentMenu == mainMenu)
                    {
                        manager.newsOverlayManager.show();
                    }
                });
            }
        }
    }


    /// <summary>
    /// Works in the same two steps as back, except that it doesn't pop the Android back stack and
    /// never shows the news overlay. Its slide-out callback reads currentMenu when it fires;
    /// because the hide tween is 0.1 s shorter, that still happens before the restored menu becomes
    /// current.
    /// </summary>
    public void backNoNewsOverlay()
    {
        manager.tutorial.hide();
        if (currentMenu != null)
        {
            LeanTween.cancel(currentMenu);
            LeanTween.moveX(currentMenu, rightAnchor.position.x + 4, transitionTime - 0.1f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {
                currentMenu.SetActive(false);
            });
        }
        else
        {
            UIBackdrop.SetActive(true);
            LeanTween.cancel(UIBackdrop);
            LeanTween.moveLocalY(UIBackdrop, 33.3f, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {

            });
            tabs.show();
        }

        if (lastMenu.Count > 0)
        {
            lastMenu[lastMenu.Count - 1].SetActive(true);
            lastMenu[lastMenu.Count - 1].SendMessage("refreshData");

            if (currentMenu == null)
            {
                lastMenu[lastMenu.Count - 1].transform.position = new Vector3(100, 30, 0);
                LeanTween.cancel(lastMenu[lastMenu.Count - 1]);
                LeanTween.moveY(lastMenu[lastMenu.Count - 1], 0, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    currentMenu = lastMenu[lastMenu.Count - 1];
                    lastMenu.RemoveAt(lastMenu.Count - 1);
                });
            }
            else
            {
                lastMenu[lastMenu.Count - 1].transform.position = lastMenu[lastMenu.Count - 1].transform.position.MoveXTo(
                    leftAnchor.position.x - 4);
                LeanTween.cancel(lastMenu[lastMenu.Count - 1]);
                LeanTween.moveX(lastMenu[lastMenu.Count - 1], 100, transitionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    currentMenu = lastMenu[lastMenu.Count - 1];
                    lastMenu.RemoveAt(lastMenu.Count - 1);
                });
            }
        }
    }

    /// <summary>
    /// Sends the current menu up to y 30 for the game, or left past the left anchor for another
    /// menu, and deactivates it at the end. The callback reads currentMenu when it fires, which is
    /// still the old menu because the show tweens that reassign it run 0.1 s longer. The news
    /// overlay belongs only to the main menu, so it is hidden when leaving it.
    /// </summary>
    public void hideCurrentAndUpdateLast(bool up = false)
    {
        if (currentMenu == mainMenu)
        {
            manager.newsOverlayManager.hide();
        }
        if (currentMenu != null)
        {
            if (up)
            {
                LeanTween.cancel(currentMenu);
                LeanTween.moveY(currentMenu, 30, transitionTime - 0.1f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    currentMenu.SetActive(false);
                });
            }
            else
            {
                LeanTween.cancel(currentMenu);
                LeanTween.moveX(currentMenu, leftAnchor.position.x - 4, transitionTime - 0.1f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    currentMenu.SetActive(false);
                });
            }
        }

        // Pushes even when currentMenu is null: the null entry stands for the game, and back
        // returns to it.
        lastMenu.Add(currentMenu);
    }
}

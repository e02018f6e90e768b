/*
 * Builds the whole game scene in code. Each group of types in roots becomes one GameObject, and
 * every component added is recorded in a type-keyed map that Get reads and Wire uses to point
 * manager-typed fields at the shared instance. Build first sets fields by hand: cameras, board,
 * options, tabs, hint buttons, palettes, tap buttons and leaderboard. Only then does it run Wire
 * over every manager. Wire skips fields that are already non-null, so the hand-made parts survive
 * it. The menu placement and hiding steps that follow rely on objects Wire has just created. The
 * map is static and lasts until Clear, and OpenOnLevelMenu expects Build to have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AUDIO;
using SA.IOSNative.StoreKit;

/// <summary>
/// Builds the game scene that Unity would load: every manager and menu, wired as an inspector
/// would wire their fields, the board, the cameras, the buttons and the prefabs.
/// Fields are wired by rule: a field of a manager type points at that manager; a GameObject,
/// Transform or other component field gets a child object named after the field; fields marked
/// [HideInInspector] are left to the code; strings, arrays and lists start empty, as Unity
/// deserializes them. The rest is set by hand below.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Number of SafeWordsColumn objects BuildBoard makes. They are 1.1 apart, so the last one
    /// (index 10) sits at local x 11.
    /// </summary>
    public const int Columns = 11;

    /// <summary>
    /// Keyed by exact type, so a field declared as a base type of a manager gets no match in Wire.
    /// Because Build assigns through the indexer, a second Build without Clear overwrites entries
    /// rather than throwing.
    /// </summary>
    static readonly Dictionary<Type, Component> managers = new Dictionary<Type, Component>();

    /// <summary>
    /// Each inner array becomes one GameObject named after its first type and carrying all of its
    /// types. For example, AudioSource and AudioManager share one object, and the first group puts
    /// ten managers on one object. Children that Wire makes for those managers all land under that
    /// shared transform.
    /// </summary>
    static readonly Type[][] roots =
    {
        new[] { typeof(TypeShiftManager), typeof(ColorPalette), typeof(AdManager), typeof(NotificationManager), typeof(ServerSettingsManager), typeof(StoreKitManager), typeof(NoodleIAPHandler), typeof(NoodleGPGSHandler), typeof(NoodleNewsHandler), typeof(NewsOverlayManager) },
        new[] { typeof(AudioSource), typeof(AudioManager) },
        new[] { typeof(NoodleBackHandler) },
        new[] { typeof(UniWebView) },
        new[] { typeof(TypeShiftPuzzleManager) },
        new[] { typeof(MenuManager) },
        new[] { typeof(TabbedMenuManager) },
        new[] { typeof(MainMenuManager) },
        new[] { typeof(LevelGroup) },
        new[] { typeof(PackListManager) },
        new[] { typeof(StatsManager) },
        new[] { typeof(OptionsManager) },
        new[] { typeof(FavoritesListManager) },
        new[] { typeof(HintsMenu), typeof(HintPurchaser) },
        new[] { typeof(GameLeaderboardObject) },
        new[] { typeof(GamecenterHandler) },
        new[] { typeof(LocalHighscoreListManager), typeof(LeaderboardsManager) },
        new[] { typeof(TutorialBox) },
        new[] { typeof(PurchasingBlock) },
        new[] { typeof(waitingAnimator) },
        new[] { typeof(MoreGamesButton) },
        new[] { typeof(NoodleTestSuiteButton) },
    };

    /// <summary>Buttons a player taps: name (= the message sent), the receiver, and the field that holds the button, if any.</summary>
    static readonly string[,] buttons =
    {
        { "showHighscores", "MenuManager", "" },
        { "showFavoritedWords", "MenuManager", "" },
        { "showHintsMenu", "MenuManager", "" },
        { "back", "MenuManager", "" },
        { "loadDailyPuzzle", "MainMenuManager", "" },
        { "loadLastPack", "MainMenuManager", "" },
        { "nextPage", "LevelGroup", "nextButton" },
        { "previousPage", "LevelGroup", "prevButton" },
        { "changeSort", "PackListManager", "" },
        { "unlockPuzzleAnimation", "TypeShiftPuzzleManager", "nextButton" },
        { "back", "TypeShiftPuzzleManager", "backButton" },
        { "getHint", "TypeShiftPuzzleManager", "hintButton" },
        { "shareForHelp", "TypeShiftPuzzleManager", "shareButton" },
        { "shareDaily", "TypeShiftPuzzleManager", "puzzleOverShareButton" },
        { "hideWordDefinition", "TypeShiftPuzzleManager", "hideWebViewButton" },
        { "unpause", "TypeShiftPuzzleManager", "resume" },
        { "showWordDefinition", "TypeShiftPuzzleManager", "" },
        { "hideDefinitionUI", "TypeShiftPuzzleManager", "" },
        { "favoriteWord", "TypeShiftPuzzleManager", "" },
        { "shareWord", "TypeShiftPuzzleManager", "" },
        { "closeClueTutorial", "TypeShiftPuzzleManager", "" },
        { "closeDailyHintTutorial", "TypeShiftPuzzleManager", "" },
        { "togglePalette", "OptionsManager", "paletteButton" },
        { "followTwitter", "OptionsManager", "" },
        { "supportEmail", "OptionsManager", "" },
        { "replayTutorial", "OptionsManager", "" },
        { "restorePurchases", "OptionsManager", "" },
        { "clearData", "OptionsManager", "" },
        { "googlePlay", "OptionsManager", "" },
        { "shareWord", "FavoritesListManager", "" },
        { "hideDefinitionUI", "FavoritesListManager", "" },
        { "watchAdForHints", "HintPurchaser", "" },
        { "prevDay", "GameLeaderboardObject", "" },
        { "nextDay", "GameLeaderboardObject", "" },
        { "prevPage", "GameLeaderboardObject", "prevPageButton" },
        { "nextPage", "GameLeaderboardObject", "nextPageButton" },
        { "toggle", "GameLeaderboardObject", "" },
        { "quit", "GameLeaderboardObject", "" },
        { "moreGames", "MoreGamesButton", "" },
        { "tap", "NoodleTestSuiteButton", "" },
    };

    /// <summary>The store settings: a StoreKit product and its price tier for each paid pack and bundle.</summary>
    static readonly (string id, PriceTier tier)[] products =
    {
        ("Lemon", PriceTier.Tier3), ("Lime", PriceTier.Tier3), ("Mango", PriceTier.Tier3), ("bundle_Starter", PriceTier.Tier4),
    };

    /// <summary>
    /// Only empties the map; it destroys no GameObject. After it, Get throws until Build runs
    /// again.
    /// </summary>
    public static void Clear()
    {
        managers.Clear();
    }

    public static void Build()
    {
        // Both cameras are made before the roots so their Camera and tk2dCamera components can be
        // handed to the managers. Only the puzzle camera is tagged MainCamera.
        GameObject puzzleCamera = Camera("PuzzleCamera", true);
        GameObject uiCamera = Camera("UICamera", false);
        foreach (Type[] types in roots)
        {
            // With the map reused across groups, a type listed twice would keep only its last
            // instance.
            GameObject go = new GameObject(types[0].Name);
            foreach (Type t in types)
            {
                managers[t] = go.AddComponent(t);
            }
        }
        // These fields are set by hand before Wire runs, and Wire skips non-null fields, so it
        // leaves them alone.
        Get<TypeShiftPuzzleManager>().puzzleCamera = puzzleCamera.GetComponent<tk2dCamera>();
        Get<TypeShiftPuzzleManager>().uiCamera = uiCamera.GetComponent<tk2dCamera>();
        Get<TypeShiftPuzzleManager>().screenshotSharer = puzzleCamera.AddComponent<TweetAScreenshot>();
        // The sharer is not in the map, and Wire at the end only visits map entries. It has to be
        // wired here or its inspector fields would stay empty.
        Wire(Get<TypeShiftPuzzleManager>().screenshotSharer);

        // Each of these fills fields before the final Wire pass, so Wire does not replace them
        // with bare children named after the fields.
        BuildBoard(Get<TypeShiftPuzzleManager>(), puzzleCamera);
        BuildOptions(Get<OptionsManager>());
        BuildTabs(Get<TabbedMenuManager>());
        BuildHintButtons(Get<HintPurchaser>());
        BuildPalettes(Get<ColorPalette>(), puzzleCamera, uiCamera);
        // Three rows, each holding seven day texts made by Row.
        Get<StatsManager>().dailyR1 = Row("dailyR1", Get<StatsManager>().transform);
        Get<StatsManager>().dailyR2 = Row("dailyR2", Get<StatsManager>().transform);
        Get<StatsManager>().dailyR3 = Row("dailyR3", Get<StatsManager>().transform);
        // Four children all named "column". Host's path printing tells them apart as column#1 to
        // column#4.
        Get<waitingAnimator>().columns = Enumerable.Range(0, 4).Select(i => Child(Get<waitingAnimator>().transform, "column")).ToArray();
        // Set before Wire, so Wire's rule of giving a null list an empty list does not apply to
        // this field.
        Get<LocalHighscoreListManager>().defaultConfigs = new List<LocalHighscoreListPrefixConfig>
        {
            new LocalHighscoreListPrefixConfig { prefix = "Daily", maxScores = 0, higherIsBetter = false }
        };
        // If the resource is missing or is not a TextAsset, the field stays null. Wire ignores
        // TextAsset fields, so nothing fills it later.
        Get<MainMenuManager>().updateNotes_txt = Resources.Load("updateNotes") as TextAsset;
        Get<MainMenuManager>().updateNotes = Child(Get<MainMenuManager>().transform, "updateNotes");
        // The close button targets the notes object itself, so its "close" message goes to the
        // closeMessage added here.
        Get<MainMenuManager>().updateNotes.AddComponent<closeMessage>();
        Button("close", Get<MainMenuManager>().updateNotes.transform, Get<MainMenuManager>().updateNotes);
        Get<MainMenuManager>().updateNotes_textBox = Child(Get<MainMenuManager>().updateNotes.transform, "updateNotes_textBox").AddComponent<TextMeshPro>();

        // For each table row, this makes a child named after the message under the receiver and
        // targets the receiver with it. For example, {"nextPage", "LevelGroup", "nextButton"}
        // makes LevelGroup/nextPage and stores it in LevelGroup.nextButton. Names repeat under
        // different parents, such as the two "back" buttons.
        for (int i = 0; i < buttons.GetLength(0); i++)
        {
            // The receiver is matched by the simple type name. A name that matches no manager
            // makes First throw.
            Component target = managers.First(m => m.Key.Name == buttons[i, 1]).Value;
            // GetField with no flags finds public instance fields only. A named field that is not
            // public gives null, and the button is then made but stored nowhere.
            FieldInfo field = buttons[i, 2].Length > 0 ? target.GetType().GetField(buttons[i, 2]) : null;
            GameObject button = Button(buttons[i, 0], target.transform, target.gameObject);
            if (field != null)
            {
                // A GameObject field gets the button object; any other field type gets its
                // TWButton component.
                field.SetValue(target, field.FieldType == typeof(GameObject) ? (object)button : button.GetComponent<TWButton>());
            }
        }
        // The leaderboard button shows by the sign-in rule of GamecenterHandler.setupGCShowingButtons.
        Get<GamecenterHandler>().gcButton = Get<MenuManager>().transform.Find("showHighscores").gameObject;
        // The puzzle's back button walks back through the menus: MenuManager receives its "back".
        Get<TypeShiftPuzzleManager>().backButton.GetComponent<TWButton>().target = Get<MenuManager>().gameObject;
        // Must follow the button loop: BuildLeaderboard moves every existing child of the
        // leaderboard, including the buttons just made, into its stuff object.
        BuildLeaderboard(Get<GameLeaderboardObject>(), Get<GamecenterHandler>());
        // Every field still null now gets its default. For example, MenuManager.leftAnchor and
        // rightAnchor are Transform fields, so Wire gives them children, which are positioned just
        // below.
        foreach (Component c in managers.Values.ToList())
        {
            Wire(c);
        }
        MenuManager menus = Get<MenuManager>();
        // These point the menu fields at the managers' own objects, replacing whatever Wire put in
        // them.
        menus.mainMenu = Get<MainMenuManager>().gameObject;
        menus.levelMenu = Get<LevelGroup>().gameObject;
        menus.packMenu = Get<PackListManager>().gameObject;
        menus.statsMenu = Get<StatsManager>().gameObject;
        menus.optionsMenu = Get<OptionsManager>().gameObject;
        menus.favoritedWords = Get<FavoritesListManager>().gameObject;
        menus.buyHints = Get<HintsMenu>().gameObject;
        // The visible menu sits at x 100 (see mainMenu below), with the anchors 10 units to either
        // side.
        menus.leftAnchor.position = new Vector3(90, 0, 0);
        menus.rightAnchor.position = new Vector3(110, 0, 0);
        // Only the main menu starts active.
        foreach (GameObject menu in new[] { menus.levelMenu, menus.packMenu, menus.statsMenu, menus.optionsMenu, menus.favoritedWords, menus.buyHints })
        {
            menu.SetActive(false);
        }
        menus.mainMenu.transform.position = new Vector3(100, 0, 0);
        // The drag-back strip sits on the left edge of each menu that is opened from another.
        foreach (GameObject menu in new[] { menus.levelMenu, menus.favoritedWords, menus.buyHints })
        {
            // Each strip gets a collider so it can receive touches. It sits 3 units left of its
            // menu's origin and shares the menu manager and UI camera.
            BackDrag drag = Child(menu.transform, "BackDrag").AddComponent<BackDrag>();
            drag.gameObject.AddComponent<BoxCollider>();
            drag.transform.localPosition = new Vector3(-3, 0, 0);
            drag.menus = menus;
            drag.camera = uiCamera.GetComponent<Camera>();
        }
        Get<PackListManager>().sortTitle.text = "All Packs";
        // Several of these fields were created by Wire, such as the tutorials, so this step must
        // come after Wire. A field still null here would make SetActive throw.
        foreach (GameObject hidden in new[] { Get<TypeShiftPuzzleManager>().definitionUI, Get<TypeShiftPuzzleManager>().levelOverObject,
            Get<TypeShiftPuzzleManager>().clueTutorial, Get<TypeShiftPuzzleManager>().dailyHintTutorial, Get<TypeShiftPuzzleManager>().hideWebViewButton,
            Get<MainMenuManager>().updateNotes, Get<FavoritesListManager>().FavListDefinitionUI, Get<PurchasingBlock>().block,
            Get<waitingAnimator>().stuff, Get<GameLeaderboardObject>().stuff, Get<LevelGroup>().packsTutorial })
        {
            hidden.SetActive(false);
        }
        // The tip box's text sits in its content, so hiding the content hides the tip.
        Get<TutorialBox>().tutorialText.transform.SetParent(Get<TutorialBox>().content.transform, false);
        Get<TutorialBox>().content.SetActive(false);
        // The pause screen sits 15 units above the puzzle manager's origin.
        Get<TypeShiftPuzzleManager>().pauseScreen.transform.localPosition = new Vector3(0, 15, 0);
        Child(Get<TypeShiftPuzzleManager>().pauseScreen.transform, "pausedText").AddComponent<TextMeshPro>().text = "Paused";
        // The resume button came from the table loop. Moving it under the pause screen makes it
        // show and hide with that screen.
        Get<TypeShiftPuzzleManager>().resume.transform.SetParent(Get<TypeShiftPuzzleManager>().pauseScreen.transform, false);
        // The clue help's close button is on the help panel, and the word buttons on their definition
        // bars, so each shows only while its panel is open.
        Get<TypeShiftPuzzleManager>().transform.Find("closeClueTutorial").SetParent(Get<TypeShiftPuzzleManager>().clueTutorial.transform, false);
        // Transform.Find looks up a direct child by name, here the buttons made by the table loop.
        // Reparenting does not change a button's target, so these still message the puzzle
        // manager.
        foreach (string name in new[] { "showWordDefinition", "hideDefinitionUI", "favoriteWord", "shareWord" })
        {
            Get<TypeShiftPuzzleManager>().transform.Find(name).SetParent(Get<TypeShiftPuzzleManager>().definitionUI.transform, false);
        }
        // These are the favorites list's own buttons, separate objects from the puzzle manager's
        // buttons of the same names.
        foreach (string name in new[] { "shareWord", "hideDefinitionUI" })
        {
            Get<FavoritesListManager>().transform.Find(name).SetParent(Get<FavoritesListManager>().FavListDefinitionUI.transform, false);
        }
        // Each paid pack and bundle id is registered with its price tier.
        foreach (var p in products)
        {
            PaymentManager.I.AddProduct(p.id, p.tier);
        }
        Prefabs.Register();
    }

    /// <summary>The standalone clue-pack scene has no main menu: its level menu stands in that place, on screen.</summary>
    public static void OpenOnLevelMenu()
    {
        // Must run after Build. From here on the mainMenu field points at the level menu, so code
        // going through that field reaches it. The old main menu is hidden, and the level menu is
        // moved to x 100, where Build put the main menu.
        MenuManager menus = Get<MenuManager>();
        menus.mainMenu.SetActive(false);
        menus.mainMenu = menus.levelMenu;
        menus.levelMenu.transform.position = new Vector3(100, 0, 0);
    }

    static T Get<T>() where T : Component
    {
        // An unregistered type throws KeyNotFoundException.
        return (T)managers[typeof(T)];
    }

    static GameObject Camera(string name, bool main)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Camera>();
        go.AddComponent<tk2dCamera>();
        if (main)
        {
            // Only the camera built with main set to true gets the tag, here the puzzle camera.
            go.tag = "MainCamera";
        }
        return go;
    }

    public static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the child takes its local position relative to the
        // parent, starting at the parent's origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Button(string message, Transform parent, GameObject target)
    {
        // The object is named after its message, which is how the table loop's buttons are later
        // found with Transform.Find. A null target is allowed, and BuildTabs relies on this.
        GameObject go = Child(parent, message);
        go.AddComponent<BoxCollider>();
        TWButton button = go.AddComponent<TWButton>();
        button.target = target;
        button.message = message;
        return go;
    }

    static DataRow Row(string name, Transform parent)
    {
        DataRow row = Child(parent, name).AddComponent<DataRow>();
        // The texts are named day1 to day7, in order.
        row.data = Enumerable.Range(1, 7).Select(i => Child(row.transform, "day" + i).AddComponent<TextMeshProUGUI>()).ToArray();
        return row;
    }

    /// <summary>Whether the inspector shows f: public or [SerializeField], not [HideInInspector], not the engine's own.</summary>
    public static bool Inspected(FieldInfo f)
    {
        // The namespace test leaves out fields declared by engine classes, so Wire never writes to
        // them.
        return (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetCustomAttribute<HideInInspector>() == null
            && f.DeclaringType.Namespace != "UnityEngine";
    }

    /// <summary>The inspector: fills each unset scene field of a behaviour by the rules above.</summary>
    public static void Wire(Component c)
    {
        // NonPublic is included so that private [SerializeField] fields are wired as well.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Value-type fields box to a non-null value, so ints, floats, bools and structs are
            // never changed here. Any reference field set before Wire is kept.
            if (!Inspected(f) || f.GetValue(c) != null)
            {
                continue;
            }
            Type t = f.FieldType;
            // A manager type is tested first, so such a field gets the shared manager rather than
            // a new child. Types no branch matches, such as assets, stay null.
            if (managers.TryGetValue(t, out Component manager))
            {
                f.SetValue(c, manager);
            }
            else if (t == typeof(GameObject))
            {
                f.SetValue(c, Child(c.transform, f.Name));
            }
            else if (t == typeof(Transform))
            {
                f.SetValue(c, Child(c.transform, f.Name).transform);
            }
            else if (t == typeof(string))
            {
                f.SetValue(c, string.Empty);
            }
            else if (t.IsArray)
            {
                // A zero-length array of the field's element type.
                f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                f.SetValue(c, Activator.CreateInstance(t));
            }
            else if (t == typeof(AnimationCurve))
            {
                f.SetValue(c, new AnimationCurve());
            }
            else if (typeof(Component).IsAssignableFrom(t))
            {
                // Any other component gets a child named after the field carrying that component.
                // The new component is then wired too, so its own fields get children in turn.
                Component made = Child(c.transform, f.Name).AddComponent(t);
                f.SetValue(c, made);
                Wire(made);
            }
        }
    }

    static void BuildBoard(TypeShiftPuzzleManager pm, GameObject camera)
    {
        pm.gameboard = Child(pm.transform, "gameboard").transform;
        pm.checkPosition = Child(pm.gameboard, "checkPosition").transform;
        // Three check points 10 units left of the board: one on the middle row, and one a column
        // step (1.1) above and below it.
        pm.checkPosition.localPosition = new Vector3(-10, 0, 0);
        pm.checkPosition2 = Child(pm.gameboard, "checkPosition2").transform;
        pm.checkPosition2.localPosition = new Vector3(-10, 1.1f, 0);
        pm.checkPosition3 = Child(pm.gameboard, "checkPosition3").transform;
        pm.checkPosition3.localPosition = new Vector3(-10, -1.1f, 0);
        pm.tumblers = new SafeWordsColumn[Columns];
        // One tile prefab, shared by every column.
        GameObject tile = Prefabs.Tile();
        for (int i = 0; i < Columns; i++)
        {
            GameObject col = Child(pm.gameboard, "column" + i);
            // Column i sits at x = i × 1.1, so column 3 is at 3.3.
            col.transform.localPosition = new Vector3(i * 1.1f, 0, 0);
            SafeWordsColumn column = col.AddComponent<SafeWordsColumn>();
            column.manager = pm;
            column.tilePrefab = tile;
            column.upTriangle = Child(col.transform, "upTriangle");
            column.downTriangle = Child(col.transform, "downTriangle");
            pm.tumblers[i] = column;
        }
        pm.stars = Enumerable.Range(0, 3).Select(i => Child(pm.transform, "star")).ToArray();
        GameObject levelOver = Child(pm.transform, "levelOverObject");
        pm.levelOverObject = levelOver;
        // The result text gets a ResultsWordLookup that reads this same text through the puzzle
        // camera. It also gets a collider so mouse messages sent to the object, as Host's tapword
        // sends, have something to hit.
        pm.levelOverInfo = Child(levelOver.transform, "levelOverInfo").AddComponent<TextMeshPro>();
        ResultsWordLookup lookup = pm.levelOverInfo.gameObject.AddComponent<ResultsWordLookup>();
        lookup.text = pm.levelOverInfo;
        lookup.manager = pm;
        lookup.cam = camera.GetComponent<Camera>();
        pm.levelOverInfo.gameObject.AddComponent<BoxCollider>();
        pm.definitionUI = Child(pm.transform, "definitionUI");
        pm.favHeartIcon = Child(pm.definitionUI.transform, "favHeartIcon").AddComponent<TextMeshPro>();
        pm.tx_clue = Child(pm.transform, "tx_clue").AddComponent<TextMeshPro>();
        // The clue text sits up and to the left of the board origin.
        pm.tx_clue.transform.localPosition = new Vector3(-4, 8, 0);
    }

    static void BuildOptions(OptionsManager om)
    {
        om.volumeSlider = Child(om.transform, "volumeSlider").AddComponent<Slider>();
        // Setting the slider's value, as Host's slider command does, fires this listener.
        om.volumeSlider.onValueChanged.AddListener(om.volumeChange);
        om.sortPacks = Toggle(om, "sortPacks", om.changePackSort);
        om.conserveBattery = Toggle(om, "conserveBattery", om.changeBattery);
        om.doubleTapDefine = Toggle(om, "doubleTapDefine", om.changeDoubleTapToDefine);
        om.completedLevelTimes = Toggle(om, "completedLevelTimes", om.changeLevelTimes);
        om.notifyDaily = Toggle(om, "notifyDaily", om.changeNotify);
        // Three toggles, in order: none, some, lots.
        om.haptics = new[] { Toggle(om, "noHaptics", om.noHaptics), Toggle(om, "someHaptics", om.someHaptics), Toggle(om, "lotsOfHaptics", om.lotsOfHaptics) };
        Child(om.transform, "signIn").AddComponent<TextMeshProUGUI>().gameObject.AddComponent<NoodleSignedInTextSwitcher>();
    }

    static Toggle Toggle(OptionsManager om, string name, UnityEngine.Events.UnityAction<bool> handler)
    {
        Toggle toggle = Child(om.transform, name).AddComponent<Toggle>();
        // The listener fires when the toggle's isOn changes, which is what Host's tap does.
        toggle.onValueChanged.AddListener(handler);
        return toggle;
    }

    static void BuildTabs(TabbedMenuManager tm)
    {
        tm.tabs = new[] { "home", "packs", "stats", "options" }.Select(name =>
        {
            // The button is made before the tab exists, with a null target. It is then renamed to
            // the tab's name and targeted at its own object, so its "select" message reaches the
            // Tab component added on that object.
            GameObject go = Button("select", tm.transform, null);
            go.name = name;
            go.GetComponent<TWButton>().target = go;
            Tab tab = go.AddComponent<Tab>();
            tab.name = name;
            tab.manager = tm;
            tab.selectedBG = Child(go.transform, "selectedBG");
            tab.selectedArrow = Child(go.transform, "selectedArrow");
            return tab;
        }).ToArray();
    }

    static void BuildHintButtons(HintPurchaser hp)
    {
        // Each purchase button is a UI Button whose onClick calls the purchase method. Its text
        // component is what gets stored in the hint field.
        hp.hint25 = HintButton(hp, "buy25Hints", hp.buy25Hints);
        hp.hint100 = HintButton(hp, "buy100Hints", hp.buy100Hints);
        hp.hint300 = HintButton(hp, "buy300Hints", hp.buy300Hints);
        // This UI button and the table's "watchAdForHints" TWButton both lead to the same method.
        hp.adButton = Child(hp.transform, "adButton").AddComponent<Button>();
        hp.adButton.onClick.AddListener(hp.watchAdForHints);
        hp.loadingText = Child(hp.transform, "loadingText");
        hp.loadingText.AddComponent<TextMeshProUGUI>().text = "Loading video...";
        // The raycaster sits on the purchaser's own object.
        hp.hintCanvas = hp.gameObject.AddComponent<GraphicRaycaster>();
    }

    static TextMeshProUGUI HintButton(HintPurchaser hp, string name, UnityEngine.Events.UnityAction handler)
    {
        GameObject go = Child(hp.transform, name);
        go.AddComponent<Button>().onClick.AddListener(handler);
        return go.AddComponent<TextMeshProUGUI>();
    }

    /// <summary>The daily leaderboard: its buttons and texts inside stuff, so they show and hide with it;
    /// the cloud handler writes the same names and scores texts.</summary>
    static void BuildLeaderboard(GameLeaderboardObject lb, GamecenterHandler gc)
    {
        lb.stuff = Child(lb.transform, "stuff");
        // Children are snapshotted with ToList before moving, because SetParent changes childCount
        // and sibling indices while the loop runs. stuff itself is left out of the snapshot.
        foreach (Transform button in Enumerable.Range(0, lb.transform.childCount).Select(i => lb.transform.GetChild(i)).Where(t => t != lb.stuff.transform).ToList())
        {
            button.SetParent(lb.stuff.transform, false);
        }
        lb.title = Child(lb.stuff.transform, "title").AddComponent<TextMeshPro>();
        lb.ranks = Child(lb.stuff.transform, "ranks").AddComponent<TextMeshPro>();
        lb.friendsToggle = Child(lb.stuff.transform, "friendsToggle").AddComponent<TextMeshPro>();
        // One text object is shared by the handler and the leaderboard, so both write to the same
        // names and scores texts.
        gc.namesDisplay = lb.names = Child(lb.stuff.transform, "names").AddComponent<TextMeshPro>();
        gc.scoresDisplay = lb.scores = Child(lb.stuff.transform, "scores").AddComponent<TextMeshPro>();
    }

    static void BuildPalettes(ColorPalette cp, GameObject puzzleCamera, GameObject uiCamera)
    {
        cp.cameras = new[] { puzzleCamera.GetComponent<Camera>(), uiCamera.GetComponent<Camera>() };
        cp.puzzleManager = Get<TypeShiftPuzzleManager>();
        // Two palettes: index 0 has dark backgrounds with white text, and index 1 has light
        // backgrounds with black text.
        cp.palettes = new[]
        {
            new Palette { tile = new Color(0.2f, 0.2f, 0.25f), tileGood = new Color(0.35f, 0.8f, 0.78f), text = Color.white, bgDark = new Color(0.1f, 0.1f, 0.12f), bgLight = new Color(0.16f, 0.16f, 0.2f), UIClueText = Color.white },
            new Palette { tile = new Color(0.93f, 0.9f, 0.84f), tileGood = new Color(0.55f, 0.8f, 0.4f), text = Color.black, bgDark = new Color(0.98f, 0.96f, 0.9f), bgLight = Color.white, UIClueText = Color.black },
        };
    }
}

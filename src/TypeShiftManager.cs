/*
 * Loads persisted player options and game state at startup and applies them: notification
 * scheduling, frame rate, word lists, daily highscores, the daily streak and the colour palette.
 * Daily highscores are loaded into one DailyHighscoreStorage shared with the puzzle manager. The
 * streak check reads it, so loading must come first, and the highscoresLoaded flag keeps resume
 * handling from running before that.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TypeShiftManager : MonoBehaviour {
    public StoredWordList wordlist_favorites;
    public StoredWordList wordlist_all;

    public ColorPalette palettes;

    public TypeShiftPuzzleManager puzzleManager;

    public DailyHighscoreStorage dailyHighscores;

    public GamecenterHandler gamecenter;

    public NotificationManager notificationScheduler;

    public AdManager adManager;

    public HintPurchaser hintsMenu;

    public ServerSettingsManager serverSettings;

    public StoreKitManager storekit;

    public UniWebView _webView;

    public NewsOverlayManager newsOverlayManager;

    public TutorialBox tutorial;

    public bool options_sortFinishedPacksToBottom;
    public bool options_conserveBattery;
    public bool options_doubleTapToDefine;

    public bool options_notify;
    public bool options_showCompletedLevelTimes;

    bool highscoresLoaded = false;

	// Use this for initialization
	void Start () {
        // Every option defaults to false when no stored value exists.
        options_sortFinishedPacksToBottom = ObscuredPrefs.GetBool("options_sortFinishedPacksToBottom", false);
        options_conserveBattery = ObscuredPrefs.GetBool("options_conserveBattery", false);
        options_doubleTapToDefine = ObscuredPrefs.GetBool("options_doubleTapToDefine", false);
        options_notify = ObscuredPrefs.GetBool("options_notify", false);
        options_showCompletedLevelTimes = ObscuredPrefs.GetBool("options_showCompletedLevelTimes", false);

        if(options_notify) {
            notificationScheduler.updateSchedule();
        }

        // Battery saving caps the frame rate at 30 instead of 60.
        if(options_conserveBattery) {
            Application.targetFrameRate = 30;
        } else {
            Application.targetFrameRate = 60;
        }

        wordlist_favorites = new StoredWordList("favorites");
        wordlist_all = new StoredWordList("all");

        // Must run before updateStreak, which reads dailyHighscores.
        loadDailyHighscores();

        updateStreak();

        palettes.curPalette = ObscuredPrefs.GetInt("colorPalette", 0);
        palettes.setPaletteColors();

        if(NoodleGPGSHandler.ShouldAutoLogin()) {
            NoodleGPGSHandler.OpenGooglePlaySignIn();
        }
    }

    void OnApplicationPause(bool paused) {
        if(!paused && highscoresLoaded) {
            updateStreak();
        }
    }

    public void updateStreak() {
        Debug.Log("update streak");
        // A negative score counts as no score. The streak changes only when seed 1 has no score:
        // it resets to 0 if seed 0 has none either, and otherwise becomes 1. When seed 1 has a
        // score, the stored streak is kept.
        if(dailyHighscores.getScore(MyRandom.getDailySeed(1)) < 0) {
            if(dailyHighscores.getScore(MyRandom.getDailySeed(0)) < 0) {
                ObscuredPrefs.SetInt("CurrentDailyStreak", 0);
            } else {
                ObscuredPrefs.SetInt("CurrentDailyStreak", 1);
            }
            ObscuredPrefs.Save();
        }
    }

    public void nextPalette() {
        palettes.nextPalette();
        palettes.setPaletteColors();
    }

    public void loadDailyHighscores() {
        if(ObscuredPrefs.HasKey("dailyHighscores")) {
            // The loaded object replaces the field; the as-cast yields null if the stored data is
            // not a DailyHighscoreStorage.
            dailyHighscores = PlayerPrefsSerializer.Load<DailyHighscoreStorage>("dailyHighscores") as DailyHighscoreStorage;
        } else {
            dailyHighscores = new DailyHighscoreStorage();
        }
        // The puzzle manager gets the same object, so the scores it records are what
        // saveDailyHighscores writes.
        puzzleManager.dailyHighscores = dailyHighscores;

        highscoresLoaded = true;
    }

    public void saveDailyHighscores() {
        PlayerPrefsSerializer.Save("dailyHighscores", dailyHighscores);
    }
}

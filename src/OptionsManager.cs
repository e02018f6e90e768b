/*
 * Drives the options screen. refreshData copies the TypeShiftManager option flags and the audio
 * and haptics settings into the slider and toggles. Each toggle callback writes the new value back
 * to the matching manager field and to ObscuredPrefs, and saves at once, so a change survives a
 * restart without any later save. The palette, haptics, tutorial, support, purchase-restore and
 * data-wipe actions also play the button sound before doing their work.
 */
using UnityEngine;
using AUDIO;
using UnityEngine.UI;
using Prime31;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class OptionsManager : MonoBehaviour
{
    public TypeShiftManager manager;
    public TypeShiftPuzzleManager puzzleManager;
    public MenuManager menuManager;
    public LevelGroup packManager;
    public ColorPalette paletteManager;
    public Slider volumeSlider;
    public Toggle sortPacks;
    public Toggle conserveBattery;
    public Toggle doubleTapDefine;
    public Toggle completedLevelTimes;
    public Toggle notifyDaily;
    public Toggle[] haptics;
    public GameObject paletteButton;
    public TextMeshProUGUI bgSwatch;
    public TextMeshProUGUI ctrSwatch;
    public TextMeshProUGUI normwatch;
    public TextMeshProUGUI solvedSwatch;
    /// <summary>
    /// volumeChange clears this on its first callback, so at most one slider change is kept silent.
    /// </summary>
    bool ignoreVolChange = false;

    /// <summary>
    /// ignoreVolChange makes the slider's change callback, fired by setting its value here, skip
    /// the test sound; it is cleared after, as the value may be unchanged and fire no callback.
    /// </summary>
    private void refreshData() {
        ignoreVolChange = true;
        volumeSlider.value = AudioManager.GetVolume();
        ignoreVolChange = false;
        sortPacks.Set(manager.options_sortFinishedPacksToBottom);
        conserveBattery.Set(manager.options_conserveBattery);
        doubleTapDefine.Set(manager.options_doubleTapToDefine);
        notifyDaily.Set(manager.options_notify);
        completedLevelTimes.Set(manager.options_showCompletedLevelTimes);
        // The three haptics toggles act as one radio group whose index equals the stored haptics
        // amount; with an amount of 1, only haptics[1] is turned on.
        for (int i = 0; i < 3; i++) {
            haptics[i].Set(i == AudioManager.GetHapticsAmt());
        }

        // The palette button is shown only when the noAds flag is set.
        paletteButton.SetActive(ObscuredPrefs.GetBool("noAds"));

		updateSwatches();
    }

	public void updateSwatches(){
        // All four swatches read the entry at curPalette, so curPalette must be a valid index into
        // palettes.
        bgSwatch.color = paletteManager.palettes[paletteManager.curPalette].bgDark;
        ctrSwatch.color = paletteManager.palettes[paletteManager.curPalette].bgLight;
		normwatch.color = paletteManager.palettes[paletteManager.curPalette].tile;
		solvedSwatch.color = paletteManager.palettes[paletteManager.curPalette].tileGood;
	}

	public void togglePalette(){
		AudioManager.PlayButtonPress();
		// The palette is advanced and applied before the swatches are redrawn, so they show the
		// new colours, and only then is its index stored under colorPalette.
		paletteManager.nextPalette();
		paletteManager.setPaletteColors();
		updateSwatches();
		ObscuredPrefs.SetInt("colorPalette", paletteManager.curPalette);
		ObscuredPrefs.Save();
	}

    public void volumeChange(float newVol)
    {
        // The new volume is applied even while ignoring the change; only the test sound is
        // skipped.
        AudioManager.SetVolume(newVol);
        if (ignoreVolChange)
        {
            ignoreVolChange = false;
            return;
        }
        AudioManager.PlaySoundUp();
    }

    public void changePackSort(bool change)
    {
        AudioManager.PlayButtonPress();
        manager.options_sortFinishedPacksToBottom = change;

        ObscuredPrefs.SetBool("options_sortFinishedPacksToBottom", change);
        ObscuredPrefs.Save();
    }

    public void changeDoubleTapToDefine(bool change)
    {
        AudioManager.PlayButtonPress();
        manager.options_doubleTapToDefine = change;

        ObscuredPrefs.SetBool("options_doubleTapToDefine", change);
        ObscuredPrefs.Save();
    }

    public void changeBattery(bool change)
    {
        AudioManager.PlayButtonPress();
        manager.options_conserveBattery = change;

        ObscuredPrefs.SetBool("options_conserveBattery", change);
        ObscuredPrefs.Save();
        // The frame-rate cap takes effect immediately: 30 fps while conserving battery, otherwise
        // 60.
        if (change)
            Application.targetFrameRate = 30;
        else
            Application.targetFrameRate = 60;
    }

    public void changeNotify(bool change)
    {
        AudioManager.PlayButtonPress();
        manager.options_notify = change;

        ObscuredPrefs.SetBool("options_notify", change);
        ObscuredPrefs.Save();

        // Turning notifications on reschedules the reminder, which also clears any pending one;
        // turning them off cancels all notifications.
        if (change)
        {
            manager.notificationScheduler.updateSchedule();
        }
        else
        {
            manager.notificationScheduler.clearSchedule();
        }

    }

    public void changeLevelTimes(bool change)
    {
        AudioManager.PlayButtonPress();
        manager.options_showCompletedLevelTimes = change;

        ObscuredPrefs.SetBool("options_showCompletedLevelTimes", change);
        ObscuredPrefs.Save();
    }

    public void noHaptics(bool change)
    {
        // The haptics amount is stored whatever the toggle state is. If the pressed toggle was
        // turned off, it is switched back on so that one option stays selected. The other two
        // toggles are then cleared.
        AudioManager.SetHapticsAmt(0);
        AudioManager.PlayButtonPress();
        if (!change)
            haptics[0].isOn = true;
        haptics[1].Set(false);
        haptics[2].Set(false);
    }

    public void someHaptics(bool change)
    {
        AudioManager.SetHapticsAmt(1);
        AudioManager.PlayButtonPress();
        if (!change)
            haptics[1].isOn = true;
        haptics[0].Set(false);
        haptics[2].Set(false);
    }

    public void lotsOfHaptics(bool change)
    {
        AudioManager.SetHapticsAmt(2);
        AudioManager.PlayButtonPress();
        if (!change)
            haptics[2].isOn = true;
        haptics[0].Set(false);
        haptics[1].Set(false);
    }

    public void followTwitter()
    {
        AudioManager.PlayButtonPress();
        KHD.FlurryAnalytics.Instance.LogEvent("Clicked Twitter Link");
        Application.OpenURL("http://www.twitter.com/ExampleWordGame");

    }

    public void supportEmail()
    {
        AudioManager.PlayButtonPress();
        // Builds the email body from the device model, OS, memory in MB, graphics API and maximum
        // texture size, followed by a prompt line for the user's description.
        string mes = "Device Info\nModel: " + SystemInfo.deviceModel + "\nOperating System: " + SystemInfo.operatingSystem + "\nSystem Memory: " + SystemInfo.systemMemorySize + "MB\nGraphics: " + SystemInfo.graphicsDeviceVersion + "\nMax Texture Size: " + SystemInfo.maxTextureSize + "\n\nDescribe your problem below this line\n\n";
        // The subject line carries the app version and, in brackets, the support identifier.
        EtceteraAndroid.showEmailComposer("support@puzzlestudio.example", ("TypeShift " + Application.version) + " [" + NoodleNewsClient.GetSupportIdentifier() + "]", mes, false);
    }

    public void replayTutorial()
    {
        AudioManager.PlayButtonPress();
        // Starts the tutorial on a fixed pack: the pack group is enabled, loaded with that pack,
        // placed at y 30 and handed to the puzzle manager.
        puzzleManager.startTutorial();
        packManager.gameObject.SetActive(true);
        packManager.init("Vanilla_55_00_33", false);
        packManager.transform.position = packManager.transform.position.MoveYTo(30f);
        puzzleManager.packManager = packManager;
        // The options screen and then the pack group are pushed onto lastMenu, so back navigation
        // returns through them in reverse order.
        menuManager.lastMenu.Add(this.gameObject);
        menuManager.lastMenu.Add(packManager.gameObject);
        menuManager.UIBackdrop.transform.localPosition = menuManager.UIBackdrop.transform.localPosition.MoveYTo(47.22f);
        menuManager.UIBackdrop.SetActive(false);
        menuManager.tabs.hide(true);
        menuManager.currentMenu = null;
        // Moves the options screen 4 units left of the left anchor before hiding it; the backdrop
        // and tabs are hidden as well and currentMenu is cleared.
        this.transform.position = this.transform.position.MoveXTo(menuManager.leftAnchor.position.x - 4f);
        packManager.currentLevel = -1;
        this.gameObject.SetActive(false);
    }

    public void restorePurchases()
    {
        AudioManager.PlayButtonPress();
        // Restoring is delegated entirely to the manager's store component.
        manager.storekit.restorePurchases();
    }

    public void clearData()
    {
        AudioManager.PlayButtonPress();
        // ObscuredPrefs keys are stored in PlayerPrefs under the same names, so this wipes them
        // too, along with everything PlayerPrefsSerializer saved.
        PlayerPrefs.DeleteAll();
    }

    public void googlePlay()
    {
        NoodleGPGSHandler.OpenGooglePlaySignIn();
    }
}

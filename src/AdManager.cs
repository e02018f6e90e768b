/*
 * Decides when to show interstitial and rewarded ads and reacts to their display events. Start
 * reads the noAds pref and the saved counters, starts the Heyzap SDK, registers the display
 * listeners and prefetches ads. ShowInterstitial adds the given time to the played-time counter
 * and shows an interstitial only when both the puzzle-count and play-time thresholds are met. It
 * saves both counters after every call. The rewarded listener grants hints when a video completes
 * and refreshes the hint UI. The interstitial listener pauses the puzzle while an ad is on screen
 * and retries a pending immediate request when an ad loads.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;
using KHD;

public class AdManager : MonoBehaviour
{
    public TypeShiftManager manager;
    public HintPurchaser hintsManager;

    /// <summary>
    /// False when the noAds pref is set. It gates every interstitial path but not rewarded video.
    /// </summary>
    ObscuredBool showAds;

    ObscuredFloat timePlayedSinceLastAd;  //value of how long the player has played since the last ad was shown
    ObscuredInt puzzlesSinceLastAd;       //value of how many puzzles the player has solved sinced last ad shown

    /// <summary>
    /// Set by ShowInterstitialImmediately and cleared only when it actually shows an ad, so the
    /// interstitial "available" event can retry the request.
    /// </summary>
    ObscuredBool waitingToShowInterstitialImmediately;

    public bool autoFetchVideos;

    void Start(){
        showAds = !CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("noAds",false);

        // On first run, the defaults of 60 seconds and 4 puzzles let the first call with a
        // positive time meet both thresholds under the default server settings.
        timePlayedSinceLastAd = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("timePlayedSinceLastAd",60f);
        puzzlesSinceLastAd = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("puzzlesSinceLastAd",4);

        // Only the ad-enabled branch registers the interstitial listener and prefetches. The two
        // Start calls differ only in their numeric argument.
        if(showAds == true){
            Heyzap.HeyzapAds.Start("HEYZAP_PUBLISHER_ID", 16);
            setupInterstitialListener();
            HZInterstitialAd.Fetch();

        }else{
            Heyzap.HeyzapAds.Start("HEYZAP_PUBLISHER_ID", 17);
        }

        // Rewarded video is set up whether or not noAds is set.
        setupIncentivizedListener();
        if(autoFetchVideos){
            Debug.Log("ad autofetched");
            HZIncentivizedAd.Fetch();
        }

        waitingToShowInterstitialImmediately = false;

    }

    /// <summary>
    /// Re-reads only the noAds flag; nothing else set up in Start is redone.
    /// </summary>
    public void reInitShowAds(){
        showAds = !CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("noAds",false);
    }

    public void showTestSuite(){
        manager.newsOverlayManager.hide();
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }

    public void ShowInterstitialImmediately(){
        waitingToShowInterstitialImmediately = true;

        if((bool)showAds && HZInterstitialAd.IsAvailable()){
            HZInterstitialAd.Show();
            waitingToShowInterstitialImmediately = false;
        }
    }

    /// <summary>
    /// Example with server defaults minPuzzles 4, minWait 60 and maxWait 120: with counters at 4
    /// puzzles and 50 s, a call with 15 makes the time 65. That is above 60 with a nonzero prior
    /// time, so a loaded ad shows and both counters reset. Below the puzzle threshold the count is
    /// incremented instead; the time always accumulates.
    /// </summary>
    public void ShowInterstitial(ObscuredFloat time){

        // Total before this call. When it is 0, as just after an ad, only the maxWait rule can
        // trigger.
        float tempTimePlayedBeforeLastAd = timePlayedSinceLastAd;

        timePlayedSinceLastAd += time;

        if((bool)showAds){
            if((int)puzzlesSinceLastAd >= manager.serverSettings.getInt("minPuzzles",4)){  //if puzzles played since last ad is greater than or equal to 4
                if((timePlayedSinceLastAd > manager.serverSettings.getInt("minWait",60) && tempTimePlayedBeforeLastAd != 0) || timePlayedSinceLastAd >= manager.serverSettings.getInt("maxWait",120)){   //if time played since last ad is greater than 60 seconds or time played since last ad is greater than or equal to 120 seconds

                    if(HZInterstitialAd.IsAvailable()){   //if ad is available
                        HZInterstitialAd.Show();
                        // The next interstitial is fetched right after one is shown.
                        HZInterstitialAd.Fetch();
                        puzzlesSinceLastAd = 0;
                        timePlayedSinceLastAd = 0;
                    }else if(!HZInterstitialAd.IsAvailable()){
                        HZInterstitialAd.Fetch();   //try to fetch new video
                    }
                }
            }else{
                // The puzzle count rises only while it is under the threshold, so once reached it
                // stays put until an ad resets it.
                puzzlesSinceLastAd++;
            }
        }

        //resave prefs
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("puzzlesSinceLastAd", (int)puzzlesSinceLastAd);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("timePlayedSinceLastAd", (float)timePlayedSinceLastAd);
        // Flushing here saves both counters on every call, even with ads disabled.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }
    
    /// <summary>
    /// Besides reporting, it starts a fetch when no video is ready, so polling it, as
    /// HintPurchaser.refreshData does, keeps a request going.
    /// </summary>
    public bool isRewardedVideoAvailable()
    {
        if(HZIncentivizedAd.IsAvailable()){
            return true;
        }else{
            HZIncentivizedAd.Fetch();
            return false;
        }
    }

    /// <summary>
    /// Does nothing when no video is loaded.
    /// </summary>
    public void showRewardedVideo()
    {
        if(HZIncentivizedAd.IsAvailable()){
            HZIncentivizedAd.Show();
        }
    }

    private void setupInterstitialListener()
    {
        HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if(adState.Equals("show")){
                // The puzzle stays paused from the show event until the hide event.
                manager.puzzleManager.paused = true;
                Debug.Log("static ad showing");
                KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEvent("Show Interstitial");
            }
            if(adState.Equals("hide")){
                manager.puzzleManager.paused = false;
                Debug.Log("static ad hidden");
            }
            if(adState.Equals("failed")){

            }
            if(adState.Equals("available")){
                Debug.Log("static ad loaded");
                // Re-entering ShowInterstitialImmediately shows the newly loaded ad and clears the
                // flag.
                if(waitingToShowInterstitialImmediately){
                    ShowInterstitialImmediately();
                }
            }
            if(adState.Equals("fetch_failed")){
                // A failed fetch immediately triggers another fetch.
                HZInterstitialAd.Fetch();
            }
            if(adState.Equals("audio_starting")){

            }
            if(adState.Equals("audio_finished")){

            }
        };
        HZInterstitialAd.SetDisplayListener(listener);
    }

    private void setupIncentivizedListener()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if(adState.Equals("show")){
                manager.newsOverlayManager.hide();
                Debug.Log("ad showing");
                KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEvent("Show Incentivized");
            }
            if(adState.Equals("hide")){

            }
            if(adState.Equals("failed")){
                
            }
            if(adState.Equals("available")){
                // refreshData re-polls availability, which now returns true and enables the ad
                // button.
                hintsManager.refreshData();
                manager.puzzleManager.updateHintText();
                Debug.Log("ad available");
            }
            if(adState.Equals("fetch_failed")){
                HZIncentivizedAd.Fetch();
            }
            if(adState.Equals("audio_starting")){

            }
            if(adState.Equals("audio_finished")){

            }
            if(adState.Equals("incentivized_result_complete")){
                KHD.SingletonCrossSceneAutoCreate<KHD.FlurryAnalytics>.Instance.LogEvent("Incentivized Completed");
                Debug.Log("ad result complete");
                // The reward adds 5 to the stored hint count (10 if none is stored) and saves
                // before the puzzle manager reloads hints from prefs.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("hints",CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("hints",10) + 5);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
                manager.puzzleManager.loadHints();
                manager.puzzleManager.updateHintText();
                manager.hintsMenu.refreshData();
                // Queues the next rewarded video so the button can be enabled again.
                HZIncentivizedAd.Fetch();
            }
            if(adState.Equals("incentivized_result_incomplete")){

            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }

}

/*
 * Tracks whether the news overlay is open through the NewsOpened and NewsClosed callbacks, and
 * logs an analytics event on each open; Awake reads the stored newsCrashes count into crashes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewsOverlayManager : MonoBehaviour
{
	public bool showing;
	public int crashes;
   
   void Awake(){
		showing = false;
		crashes = PlayerPrefs.GetInt("newsCrashes", 0);
   }

   public void show(){
	   // Writes 1 and then 0 to newsCrashes, saving after each write, so the stored value always
	   // ends at 0.
	   PlayerPrefs.SetInt("newsCrashes", 1);
	   PlayerPrefs.Save();
	   PlayerPrefs.SetInt("newsCrashes", 0);
	   PlayerPrefs.Save();
   }

   public void hide(){

   }

   public void NewsOpened()
	{
		KHD.FlurryAnalytics.Instance.LogEvent("opened news overlay");
		showing = true;
	}

	public void NewsClosed()
	{
		showing = false;
	}
}

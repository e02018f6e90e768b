/*
 * Shows the player's favorited words as a list of prefab rows, plus a definition panel.
 * refreshData shows the tutorial when the favorites list is empty and rebuilds the rows, one
 * FavoritedWord per entry, each pointing back to this manager. Going to the background hides the
 * definition panel and the web view.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FavoritesListManager : MonoBehaviour
{
    public GameObject FavListDefinitionUI;
    
    public TypeShiftManager manager;
    public GameObject content;
    public GameObject tutorial;

    public List<FavoritedWord> words;

    public string curWord;

    void refreshData()
    {
        if(manager.wordlist_favorites.getCount() == 0){
            this.tutorial.SetActive(true);
        }else{
            this.tutorial.SetActive(false);
        }

        // Old rows are destroyed before rebuilding so repeated refreshes do not stack duplicates.
        if(words.Count > 0){
            for(int i = 0; i < words.Count; i++){
                Destroy(words[i].gameObject);
            }
            words = new List<FavoritedWord>();
        }
        foreach(string word in manager.wordlist_favorites.list){
            var wordEntry = Instantiate(Resources.Load("FavoritedWord"),content.transform) as GameObject;
            FavoritedWord wordInfo = wordEntry.GetComponent<FavoritedWord>();
            wordInfo.word.text = word;
            wordInfo.manager = this;

            words.Add(wordInfo);
        }
    }

    public void showDefinitionUI()
    {
        FavListDefinitionUI.SetActive(true);
    }

    void hideDefinitionUI()
    {
        FavListDefinitionUI.SetActive(false);
        manager._webView.Hide();
    }

    void shareWord()
    {
        // The message is built from curWord, which must be set before sharing.
        NativeShare.Share("I just learned the word " + curWord + " in Typeshift! - " + MyRandom.getLink(curWord) + " - http://www.letterpuzzle.example",string.Empty,string.Empty,"TypeShift");
    }

    void OnApplicationPause(bool onpause)
    {
        if(onpause){
            if(this.FavListDefinitionUI.activeInHierarchy){
                hideDefinitionUI();
            }
        }
    }
}

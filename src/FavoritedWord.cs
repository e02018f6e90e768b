/*
 * Backs one row of the favorites list. Tapping the word opens its definition page in the shared
 * web view. The toggle adds or removes the word in the stored favorites and swaps the icon
 * character.
 */
using AUDIO;
using UnityEngine;

public class FavoritedWord : MonoBehaviour
{
    public TMPro.TextMeshProUGUI word;
    public TMPro.TextMeshProUGUI icon;
    public FavoritesListManager manager;

    public void lookupWord()
    {
        manager.curWord = word.text;
        AudioManager.PlayButtonPress();
        manager.showDefinitionUI();
        manager.manager._webView.insets.bottom = 155;
        manager.manager._webView.url = MyRandom.getLink(word.text);
        manager.manager._webView.Load();
        manager.manager._webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
    }


    public void toggleFav()
    {
        AudioManager.PlayButtonPress();
        if (manager.manager.wordlist_favorites.contains(word.text)) {
            icon.text = "x";
            manager.manager.wordlist_favorites.remove(word.text);
            // add and remove change only the in-memory set, so each branch saves right away.
            manager.manager.wordlist_favorites.save();
        } else {
            icon.text = "w";
            manager.manager.wordlist_favorites.add(word.text);
            manager.manager.wordlist_favorites.save();
        }
    }
}

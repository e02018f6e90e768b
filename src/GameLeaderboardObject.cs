/*
 * Drives an on-screen daily leaderboard panel. show resets to today's board (seedBack 0) and page
 * 0, and the day, page and friends/global controls all lead into displayCurrentLeaderboard. That
 * method picks the daily seed from seedBack and asks game.gamecenter for 10 entries, either a
 * friends page or a global page. It then refreshes the page buttons and the rank column. Fetching
 * happens only while LocalHighscoreListManager.loggedIntoService is set; otherwise the name and
 * score texts are just cleared.
 */
using UnityEngine;

public class GameLeaderboardObject : MonoBehaviour {

	public GameObject stuff;

	public TMPro.TextMeshPro names;
	public TMPro.TextMeshPro scores;
	public TMPro.TextMeshPro title;
	public TMPro.TextMeshPro ranks;

	public GameObject prevPageButton;
	public GameObject nextPageButton;
	
	public TypeShiftManager game;

	public waitingAnimator idler;

	/// <summary>
	/// Days back from today, used for the seed and the title; prevDay keeps it at most 7 and
	/// nextDay keeps it at least 0.
	/// </summary>
	public int seedBack;
	public int curPage;
	
	public bool friendsOnly = false;
	public TMPro.TextMeshPro friendsToggle;
	
	public void quit()
	{
		stuff.SetActive(false);
	}

	public void hide()
	{
		idler.hide();
		stuff.SetActive(false);
	}

	public void show()
	{
		stuff.SetActive(true);
		names.text = string.Empty;
        scores.text = string.Empty;
		seedBack = 0;
		displayCurrentLeaderboard(-1);
        setupPage();
		setToggleInfo();
	}
	
	public void toggle(){
		friendsOnly = !friendsOnly;
		setToggleInfo();
		if (friendsOnly)
		   showFriends();
		else
		   showGlobal();
	}
	
	public void setToggleInfo()
	{
		if (friendsOnly)
			friendsToggle.text = "- Friends Only -";
		else
			friendsToggle.text = "- Global -";
	}

	public void nextPage()
	{
		displayCurrentLeaderboard(curPage+1);
        setupPage();
	}

	public void prevPage()
	{
		displayCurrentLeaderboard(curPage-1);
        setupPage();
	}

    public void setupPage()
    {
		ranks.text = string.Empty;
        // Builds ten rank labels for the current page, zero-padded to three digits inside a color
        // tag; for curPage 2 the first is numb 21, giving one padding "0" in the tag and then
        // "21.".
        for (int i = 0; i < 10; i++)
        {
            int numb = i+1+(curPage*10);

			ranks.text += "<#00000022>";
            if (numb < 100) ranks.text += "0"; 
            if (numb < 10) ranks.text += "0"; 
            ranks.text += "</color>";
            ranks.text += numb;
            ranks.text += ".\n";
        }
    }

	public void prevDay()
	{
		if (seedBack < 7)
		{
			seedBack ++;
		    displayCurrentLeaderboard(-1);
		}
	}

	public void nextDay()
	{
		seedBack --;
		if (seedBack < 0)
			seedBack = 0;
		else
		    displayCurrentLeaderboard(-1);
	}
	
	public void displayCurrentLeaderboard(int page){
		bool sync = false;
		// -1 asks for page 0 and, in friends-only mode, a get-and-sync rather than a read of an
		// already fetched local page.
		if (page == -1)
		{
			page = 0;
			sync = true;
		}
		
		curPage = page;
		
		names.text = string.Empty;
		scores.text = string.Empty;
		
		string searchSeed = string.Empty;
		searchSeed = MyRandom.getDailySeed(seedBack).ToString();
		title.text = MyRandom.getDayTitle(seedBack);
		
		if (LocalHighscoreListManager.loggedIntoService)
		{
			if (friendsOnly)
			{
				if (sync){game.gamecenter.getAndSyncLeaderboard("Daily", searchSeed, "62C7C2", 10);}
				else{game.gamecenter.getLocalPage("Daily", searchSeed, "62C7C2", page, 10);}
				
			}
			else
				game.gamecenter.getAndDisplayLeaderboard("Daily", searchSeed, "62C7C2", page, 10);
		   
		}else{
			//not logged in
		}
		
		updatePageButtonsActive();
		setupPage();
	}
	
	public void updatePageButtonsActive()
	{
		prevPageButton.SetActive(curPage > 0);
		// The next button follows morePages as set by the gamecenter object, so it reflects that
		// object's state at this moment.
		nextPageButton.SetActive(game.gamecenter.morePages);
	}
	
	public void showFriends(){
		displayCurrentLeaderboard(-1);
	}
	
	public void showGlobal(){
		displayCurrentLeaderboard(-1);
	}
}

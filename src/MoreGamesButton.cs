/*
 * Button handler that forwards to NoodleNewsHandler to show more games.
 */
using UnityEngine;

public class MoreGamesButton : MonoBehaviour {
	public void moreGames(){
		NoodleNewsHandler.moreGames ();
	}
}

/*
 * Loads a local folder of puzzle files into a single clue pack and opens it in the level menu.
 * Start clears all PlayerPrefs, scans every subfolder of working_puzzles two levels above the data
 * path, skips hidden and .meta files, and registers the level group with the menu manager.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class StandalonePuzzleManager : MonoBehaviour
{

	CluePuzzlePack pack;
	public LevelGroup levels;
	public MenuManager menuManager;

	void Start ()
	{
		string s = "/../../";
		PlayerPrefs.DeleteAll ();
		DirectoryInfo dir = new DirectoryInfo (Application.dataPath + s + "working_puzzles/");
		FileInfo[] info = dir.GetFiles ("*.*", SearchOption.AllDirectories);
		Debug.Log (dir.ToString ());
		List<CompressedCluePuzzle> puzzles = new List<CompressedCluePuzzle> ();
		foreach (FileInfo f in info) {
			// Names starting with '.' and names ending in ".meta" are skipped; every other file is
			// loaded as a puzzle.
			if (f.Name [0] != '.') {
				if (!f.Name.EndsWith (".meta")) {
					Debug.Log (f.Name);
					puzzles.Add (new CompressedCluePuzzle (f.FullName, true));
				}
			}
		}
		// The pack is sized from the number of loaded puzzles before they are added in file-scan
		// order.
		pack = new CluePuzzlePack (1, "sample", string.Empty, puzzles.Count, 0);
		pack.pageNames [0] = string.Empty;
		for (int i = 0; i < puzzles.Count; i++) {
			pack.AddPuzzle (puzzles [i]);
		}

		levels.init (pack);
		levels.gameObject.SetActive (true);
		menuManager.lastMenu.Add (levels.gameObject);
		// The group is pushed onto lastMenu and set as the level menu group, so back navigation
		// and level handling use it.
		menuManager.levelMenuGroup = levels;
	}
}

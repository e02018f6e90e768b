/*
 * Keeps a serializable map from user names to display names and answers lookups and listings from
 * it. Adding an existing user name overwrites its display name instead of adding a duplicate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FriendRealNameList {
	public Dictionary<string, string> names;

	public FriendRealNameList() {
		names = new Dictionary<string, string>();
	}

	public void addDisplayName(string userName, string displayName) {
		if (names.ContainsKey(userName)) {
			Debug.Log("updated existing name");
			names[userName] = displayName;
		} else {
			Debug.Log("added new name: " + userName + " / " + displayName);
			names.Add(userName, displayName);
		}
	}

	public string getDisplayName(string userName) {
		string o = userName;
		if (names.ContainsKey(userName)) {
			o = names[userName];
		}
		// Unknown users fall back to the user name itself. Anything over 15 characters is cut to
		// 15 and given "...", so a 20-character name comes back as 18 characters.
		if (o.Length > 15) {
			o = o.Substring (0,15) + "...";
		}
		return o;
	}

	public string[] getFriendsList() {
		string[] output = new string[names.Count];
		int i = 0;
		// The keys come out in the dictionary's enumeration order.
		foreach (KeyValuePair<string, string> pair in names) {
			output[i] = pair.Key;
			i++;
		}
		return output;
	}
}

/*
 * Alphabet holds a letter set with a score, frequency, starting count and string tags per letter,
 * kept in parallel arrays indexed by the letter's position. A case-insensitive dictionary maps
 * each letter to that index, and SetTag, GetTags and GetScore(char) find their slot through
 * IndexOf. GetObjectData writes versioned named fields, flattening all tags into consecutively
 * numbered entries. The deserializing constructor reads them back, rebuilding the lookup before
 * re-adding tags through SetTag, and falls back to a fixed start table for version 1 data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable()]
public class Alphabet : ISerializable
{
	public readonly char[] letters;
	
	private Dictionary<char,int> letterLookup;
	
	public int[] scoreValue;
	public int[] startWith;
	public readonly float[] frequency;
	
	public Dictionary<string, string>[] tags;
	
	public int version = 2;
	
	public Alphabet (char[] _letters, int[] _scoreValue, float[] _frequency)
	{
		letters = _letters;
		CreateLookupTable();
		
		scoreValue = _scoreValue;
		frequency = _frequency;
		startWith = new int[letters.Length];
		
		for (int i = 0; i < letters.Length; i++)
		{
			// Start count is the frequency times 100, rounded up; for example, a frequency of
			// 0.084 gives ceil(8.4) = 9.
			startWith[i] = Mathf.CeilToInt(frequency[i] * 100f);
		}
		
		tags = new Dictionary<string, string>[letters.Length];
	}
	
	public Alphabet (SerializationInfo info, StreamingContext ctxt)
	{	
		int fileVersion = (int)info.GetValue("Alphabet-Version", typeof(int));
		if (fileVersion < 1 || fileVersion > 2)
		{
			Debug.LogError("Unknown fileversion for Alphabet");
			// Returning here leaves every array null, so Length reports 0.
			return;
		}
		letters = (char[])info.GetValue("Alphabet-Letters", typeof(char[]));
		// The lookup must exist before the tag loop below, because SetTag resolves letters through
		// IndexOf.
		CreateLookupTable();
		scoreValue = (int[])info.GetValue("Alphabet-ScoreValue", typeof(int[]));
		frequency = (float[])info.GetValue("Alphabet-Frequency", typeof(float[]));
		int tagCount = (int)info.GetValue("Alphabet-TagCount", typeof(int));
		tags = new Dictionary<string, string>[letters.Length];
		for (int i = 0; i < tagCount; i++)
		{
			string letterKey = "Tag"+i+"Letter";
			string tagKey = "Tag"+i+"Key";
			string valueKey = "Tag"+i+"Value";
			char letter = (char)info.GetValue(letterKey, typeof(char));
			string localKey = (string)info.GetValue(tagKey, typeof(string));
			string localVal = (string)info.GetValue(valueKey, typeof(string));
			SetTag(letter, localKey, localVal);
		}

		if (fileVersion == 1)
		{
			startWith = new int[] 
			{ 
				9, 2, 2, 4, 12, 2, 3, 2, 9, 1,
				1, 4, 2, 6, 8, 2, 1, 6, 5, 6,
				4, 2, 2, 1, 2, 1, 
			};
		} 
		else if (fileVersion > 1)
		{
			startWith = (int[]) info.GetValue("Alphabet-StartWith", typeof(int[]));
		} 
	}
	
	protected void CreateLookupTable()
	{
		letterLookup = new Dictionary<char, int>();
		
		int i = 0;
		foreach (char ch in letters)
		{
			// Keys are uppercased so lookups ignore case; two letters with the same uppercase form
			// make Add throw.
			char capitalCh = ch.ToString().ToUpper()[0];
			letterLookup.Add( capitalCh, i );
			i++;
		}
	}
	
	public int Length
	{
		get
		{
			return letters != null ? letters.Length : 0;
		}
	}
	
	public Dictionary<string, string> GetTags(char letter)
	{
		// IndexOf gives -1 for an unknown letter, so the array access throws; a known letter with
		// no tags returns null.
		return tags[IndexOf(letter)];
	}
	
	public void SetTag(char letter, string key, string val)
	{
		int letterIndex = IndexOf(letter);
		// Tag dictionaries are created lazily, so a slot stays null until its first tag is set.
		if (tags[letterIndex] == null)
		{
			tags[letterIndex] = new Dictionary<string, string>();
		}
		
		if (tags[letterIndex].ContainsKey(key))
		{ 
			tags[letterIndex][key] = val;
		}
		else
		{
			tags[letterIndex].Add(key, val);
		}
	}
	
	public void RemoveTag(char letter, string key)
	{
		int letterIndex = IndexOf(letter);
		if (tags[letterIndex] != null)
		{
			tags[letterIndex].Remove(key);
		}
	}
	
	// get score of one letter
	public int GetScore(char letter)
	{
		return scoreValue[IndexOf(letter)];
	}
	
	// get score for a whole word
	public int GetScore(string word)
	{	 
		string wordCaps = word.ToUpper();
		int score = 0;
		for (int i = 0; i < wordCaps.Length; i++)
		{
			// The index is the character's code distance from the first letter rather than a
			// lookup result; with letters[0] = 'A', "cab" becomes indices 2, 0 and 1. Any
			// character whose offset falls outside scoreValue, such as a space, adds nothing.
			int index = ((int)wordCaps[i]) - ((int)letters[0]);
			if (index >= 0 && index < scoreValue.Length)
			{
				score += scoreValue[index];
			}
		}
		return score;
	}
	
	public int IndexOf(char letter)
	{
		char capitalLetter = letter.ToString().ToUpper()[0];
		return letterLookup.ContainsKey(capitalLetter) ? letterLookup[capitalLetter] : -1;
	}
	
	public char Letter(int index)
	{
		return letters[index];
	}
	
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("Alphabet-Version", version );
		info.AddValue("Alphabet-Letters", letters);
		info.AddValue("Alphabet-ScoreValue", scoreValue);
		info.AddValue("Alphabet-Frequency", frequency);
		// The total is written first so the reader knows how many numbered Tag entries to read.
		int count = 0;
		if (tags != null)
		{
			for (int i = 0; i < letters.Length; i++)
			{
				if (tags[i] != null)
				{
					count += tags[i].Count;
				}
			}
		}		
		info.AddValue("Alphabet-TagCount", count);
		// The counter restarts and runs across all letters, so keys run Tag0 through TagN-1 with
		// no gaps.
		count = 0;
		for (int i = 0; i < letters.Length; i++)
		{
			if (tags[i] != null)
			{
				char letter = Letter(i);
				foreach (KeyValuePair<string,string> pair in tags[i])
				{
					string letterKey = "Tag"+count+"Letter";
					string tagKey = "Tag"+count+"Key";
					string valueKey = "Tag"+count+"Value";
					info.AddValue(letterKey, letter);
					info.AddValue(tagKey, pair.Key);
					info.AddValue(valueKey, pair.Value);
					count++;
				}
			}
		}
		// StartWith is read back only when the stored version is above 1.
		info.AddValue("Alphabet-StartWith", startWith);
	}
	
	public string Glyphs()
	{
		string glyphs = string.Empty;
		foreach (char letter in letters)
		{
			glyphs += letter.ToString();
		}
		return glyphs;
	}
}

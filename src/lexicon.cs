/*
 * Stores a word list as a compact byte trie, rebuilt from a Unity resource through .NET binary
 * serialization, and answers membership checks, full enumeration and random picks by word length.
 * ReadNode decodes the node whose address is on top of the shared Stack into per-letter jump and
 * valid-word arrays, and the traversal methods drive it by pushing and popping addresses on that
 * Stack. CheckWord searches depth first and also tries accented variants listed in the alphabet's
 * tags, the enumerator walks the whole trie, and Verify fills Statistics. They all share Stack and
 * the decoded node arrays, so their calls must not interleave.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

[Serializable()]
public class Lexicon :  ISerializable, IEnumerable<string>
    {
		/// <summary>
		/// Written as "Version"; the deserialization constructor rejects any other value.
		/// </summary>
		private int version = 1;
        /// <summary>
        /// Node layout: a header byte whose top two bits hold the address width minus one and whose
        /// low six bits hold the entry count, then for each entry one byte with bit 7 as the
        /// valid-word flag and bits 0-6 as the letter index, followed by a big-endian relative jump
        /// of that width.
        /// </summary>
        byte[] LexiconData;
		public Alphabet alphabet;
		uint invalid = 0;
		uint node_character_count = 0;
		uint node_address_lengths = 0;
		
		/// <summary>
		/// Indexed by letter index and overwritten by each ReadNode; zero means the letter has no
		/// child node.
		/// </summary>
		uint[] node_jump_offsets;
		bool[] node_valid_word;
		uint current_node_loc = 0;
		
		/// <summary>
		/// Node addresses from the root at 0 down to the current node; ReadNode decodes the last
		/// entry.
		/// </summary>
		List<uint> Stack = new List<uint>();

		public Statistics stats;
			  
        //Deserialization constructor.
        public Lexicon (SerializationInfo info, StreamingContext ctxt) {
			  int SerializedVersion = (int)info.GetValue("Version", typeof(int));
			  // On a mismatch LexiconData and both node arrays stay null, so traversal methods
			  // cannot run on this object.
			  if (SerializedVersion != version) {
				Debug.Log("Unknown file version in Lexicon file!");
				return;
			  }
			  alphabet = new Alphabet(info, ctxt);
              LexiconData = (byte[])info.GetValue("LexiconData", typeof(byte[]));
			  node_jump_offsets = new uint[alphabet.Length];
			  node_valid_word = new bool[alphabet.Length];
		}
		
		public Lexicon(byte[] _lexiconData, Alphabet _alphabet) {
		  LexiconData =_lexiconData; alphabet = _alphabet;
		  node_jump_offsets = new uint[alphabet.Length];
		  node_valid_word = new bool[alphabet.Length];
		}

		public static Lexicon LoadLexicon(string dictionaryName)
		{
			// The resource must exist as a TextAsset under the lower-cased name; otherwise
			// binAsset is null and reading its bytes throws.
			TextAsset binAsset = Resources.Load(dictionaryName.ToLower()) as TextAsset;
			Debug.Log("Lexicon used: " + dictionaryName);
			MemoryStream stream = new MemoryStream(binAsset.bytes);
			BinaryFormatter decoder = new BinaryFormatter();
			return (Lexicon) decoder.Deserialize(stream);
		}
			 
        //Serialization function.
 
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("Version",version);
			// Alphabet adds its own entries to the same SerializationInfo, and the deserialization
			// constructor reads them back through new Alphabet(info, ctxt).
			alphabet.GetObjectData(info,ctxt);
            info.AddValue("LexiconData", LexiconData);
        }
		
		private void ReadNode()
		{
			string readTrace = string.Empty;
			if (invalid == 0)
			{
				current_node_loc = Stack[Stack.Count-1];
				uint loc = current_node_loc;
				uint next = LexiconData[loc++];
				next &= 0xFF;
				// Example: header 0x43 gives width ((0x43 >> 6) & 3) + 1 = 2 bytes and 0x43 & 0x3F
				// = 3 entries.
				node_address_lengths = ((next >> 6) & 0x3)+1;
				node_character_count = (next & 0x3F);
				
				for (uint i = 0; i < alphabet.Length; i++)
				{
					node_jump_offsets[i] = 0;
					node_valid_word[i] = false;
				}
				for (uint j = 0; j < node_character_count; j++)
				{
					next = LexiconData[loc++];
					uint letter_index = (next & 0x7F);
					bool isValidWord = !((next & 0x80) == 0);
					if (isValidWord) readTrace += "   VALID WORD!";
					for (int a = 0; a < node_address_lengths; a++)
					{
						uint address = LexiconData[loc++];
						node_jump_offsets[letter_index] = (node_jump_offsets[letter_index] << 8) | address & 0xFF;							
					}
					// Jumps are measured from the end of the entry table, header byte not counted:
					// a node at 10 with 3 entries of width 1 has skip 6, so a stored offset 4
					// becomes 10 + 4 + 6 = 20.
					uint skip = node_character_count * (node_address_lengths + 1);
					if (letter_index < alphabet.Length && letter_index >= 0)
					{
						node_valid_word[letter_index] = isValidWord;					
						if (node_jump_offsets[letter_index] != 0)
						{
							node_jump_offsets[letter_index] = current_node_loc + node_jump_offsets[letter_index] + skip;
						}
					}
				}
			}
		}
		
		private void DebugCurrentStack()
		{
			string debugStr = string.Empty;
			for (int i = 0; i < Stack.Count(); i++)
			{
				debugStr = debugStr + Stack[i] + " ";
			}
			Debug.Log(debugStr);
		}

		string LastMatch = string.Empty;
		public string GetLastMatch()
		{
			return LastMatch;
		}
		public bool CheckWord(string word)
		{
			// Depth-first search over AlternateLetter forks, where each fork is one candidate
			// letter for one position of the word.
			if (word == string.Empty) return false;

			word = word.ToUpper();
			ForkStack.Clear();
			Stack.Clear();
			Stack.Add(0);

			int start = alphabet.IndexOf(word[0]);
			char startChar = word[0];
			string checked_suffix = string.Empty;
			
			Dictionary<string,string> tags = alphabet.GetTags(word[0]);

			bool forkedAlready = false;
			if (tags != null && tags.ContainsKey("accents")) 
			{

				string accents = tags["accents"];
				foreach (char c in accents)
				{
					ForkStack.Add(new AlternateLetter(Stack.Count()-1, c, 0));
				}
			}
			// Added after the accented variants, so the letter as typed is popped and tried first.
			ForkStack.Add(new AlternateLetter(Stack.Count()-1, word[0], 0));


			while (ForkStack.Count() > 0) 
			{

				AlternateLetter fork = ForkStack.Last();
				ForkStack.RemoveAt(ForkStack.Count()-1);
				// Cuts Stack back to the node holding this fork's letter, discarding nodes pushed
				// by a branch that failed.
				Stack.RemoveRange(fork.stackPosition+1, Stack.Count() - fork.stackPosition - 1);
				
				ReadNode();

				// At the last position the match depends on the valid-word flag, not on a jump.
				if (fork.letterCount == word.Count() - 1)
				{
					int forkIndex = alphabet.IndexOf(fork.alternateLetter);

					if (node_valid_word[forkIndex])
					{
						LastMatch = fork.alternateLetter.ToString();
						// Walks the prior-letter chain backwards to rebuild the letters that
						// matched, accents included.
						while (fork.priorLetter != null)
						{
							fork = fork.priorLetter;
							LastMatch = fork.alternateLetter + LastMatch;
						}	

						return true;
					}
				}
				else 
				{
					int index = alphabet.IndexOf(fork.alternateLetter);
					uint next_jump = node_jump_offsets[index];

					// No jump means this branch ends here and the loop moves on to the next
					// pending fork.
					if (next_jump != 0) {
						Stack.Add(next_jump);
						tags = alphabet.GetTags(word[fork.letterCount + 1]);
						if (tags != null && tags.ContainsKey("accents") ) 
						{
							
							string accents = tags["accents"];
							foreach (char c in accents)
							{
								ForkStack.Add(new AlternateLetter(Stack.Count()-1, c, fork.letterCount + 1, fork));
							}
						}
						ForkStack.Add(new AlternateLetter(Stack.Count()-1, word[fork.letterCount + 1], fork.letterCount + 1, fork));
					}
				}
			}

			return false;
		}

		List<AlternateLetter> ForkStack = new List<AlternateLetter>();
		List<int> forkPositions = new List<int>();
		/// <summary>
		/// Follows one path letter by letter without trying accents, returning the valid-word flag
		/// of the last letter in the last node read.
		/// </summary>
		public bool CheckWordOld(string word)
		{
			if (word == string.Empty) return false;
			word = word.ToUpper();

			ForkStack.Clear();
			forkPositions.Clear();

			Stack.Add(0);
			ReadNode();
			uint next_jump;
			int index = alphabet.IndexOf(word[0]);
			char c = word[0];
			
			string checked_suffix = string.Empty;
			while (word.Length > 1) {

				next_jump = node_jump_offsets[index];
				
				Debug.Log("testing letter: " + c);
				Dictionary<string,string> tags = alphabet.GetTags(word[0]);
				bool test = false;
				if (tags != null && tags.ContainsKey("accents") && !forkPositions.Contains(checked_suffix.Count()) ) 
				{
					forkPositions.Add(checked_suffix.Count());
					string accents = tags["accents"];
					foreach (char nextc in accents)
					{
						Debug.Log("adding to forks: " + nextc);
					}
				}

				if (next_jump == 0)
				{
					if (ForkStack.Count > 0)
					{
						AlternateLetter fork = ForkStack.Last();
						Debug.Log("checking fork stack: " + fork.alternateLetter + " " + fork.stackPosition + " : " + (Stack.Count - fork.stackPosition));
						Stack.RemoveRange(fork.stackPosition, Stack.Count - fork.stackPosition);
						ReadNode();
						index = alphabet.IndexOf(fork.alternateLetter);
						c = fork.alternateLetter;
						next_jump = node_jump_offsets[index];

						ForkStack.RemoveAt(ForkStack.Count);
					}
					else 
					{
						Debug.Log("couldn't find jump");
						return false;
					}
				}
				else
				{
					checked_suffix += c;
					Debug.Log(checked_suffix);
					Stack.Add(next_jump);
					ReadNode();
					word = word.Substring(1);	
					c = word[0];
					index = alphabet.IndexOf(word[0]);
				}
				
			}

			Debug.Log("ran out of word to check: " + checked_suffix);
			return node_valid_word[index];
		}	  

		public bool PopLetter()
		{
			Debug.LogError("Not implemented.");
			return false;
		}


		public bool PushLetter()
		{
			Debug.LogError("Not implemented.");
			return false;
		}

		/// <summary>
		/// Visits every node reachable from the root; a node reached through more than one jump is
		/// read and counted once per jump, and the result is true in every case.
		/// </summary>
		public bool Verify()
		{
			stats = new Statistics();
			stats.size = LexiconData.Length;
			Stack.Clear();
			Stack.Add(0);
			while (Stack.Count > 0) 
			{
				stats.nodes++;
				ReadNode();
				Stack.RemoveAt(Stack.Count-1);
				
				if (node_address_lengths > 1)
				{
					if (node_address_lengths == 2) stats.jumpTableSizeCounts[1]++;
					else if (node_address_lengths == 3) stats.jumpTableSizeCounts[2]++;
					else stats.jumpTableSizeCounts[3]++;
				} else stats.jumpTableSizeCounts[0]++;	
				for (int i = 0; i < node_jump_offsets.Length; i++)
				{
					uint jump = node_jump_offsets[i];
					if (node_valid_word[i]) stats.validWords++;
					// Jumps past the end of the data are counted and not followed, so the walk
					// never reads outside LexiconData.
					if (jump >= stats.size) 
					{
						stats.invalidJumps++;
					}
					else if (jump != 0)
					{
						 Stack.Add(jump);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Iterative depth-first walk yielding words in alphabet index order, each prefix word
		/// before the longer words that extend it.
		/// </summary>
		public IEnumerator<string> GetEnumerator()
		{
			Stack.Clear();
			Stack.Add(0);
			List<Char> LetterStack = new List<char>();
			List<Int32> JumpStack = new List<int>();

			// A space sentinel for the root, skipped when words are built, keeps the three stacks
			// the same depth.
			LetterStack.Add(' ');
			JumpStack.Add(0);
			
			while (Stack.Count > 0)
			{
				// The node is decoded again each pass because reading a child overwrote the shared
				// node arrays.
				ReadNode();
				int i = JumpStack[JumpStack.Count-1];
				while (i < node_jump_offsets.Length)
				{
					if (node_valid_word[i])
					{
						string word = string.Empty;

						foreach (char c in LetterStack)
						{
							if (c != ' ') 
								word += c;
						}

						word += alphabet.Letter(i);
						yield return word;
					}
					uint nextJump = node_jump_offsets[i];
					if (nextJump != 0)
					{
						Stack.Add(nextJump);
						LetterStack.Add(alphabet.Letter(i));
						// Saves where to resume in this node once the child's subtree is done.
						JumpStack[JumpStack.Count-1] = i+1;
						JumpStack.Add(0);
						break; 
					}
					i++;
					
				}
				
				
				//dead end
				if (i == node_jump_offsets.Length)
				{
					// All letters of this node are done, so the node and its letter leave the
					// stacks and the parent resumes.
					Stack.RemoveAt(Stack.Count-1);
					JumpStack.RemoveAt(JumpStack.Count-1);
					LetterStack.RemoveAt(LetterStack.Count-1);
				}
				
			}
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		
		
		public List<string> ChooseWords(int minLength, int maxLength)
		{
			// Bounds are inclusive, and each call enumerates the whole trie.
			return this.Where(s => s.Length >= minLength && s.Length <= maxLength).ToList();
		}
		
		public List<string> ChooseWordsOfSize(int size)
		{
			return this.Where(s => s.Length == size).ToList();
		}
		
		
		public string ChooseWordOfSize(int size)
		{
			var wordsList = ChooseWordsOfSize(size);

			// Needs at least one word of the given size; Random.Range with ints excludes its upper
			// bound, so the index lies in 0 to Count-1.
			return wordsList[Mathf.FloorToInt(Mathf.Clamp(UnityEngine.Random.Range(0, wordsList.Count), 0, wordsList.Count-1))];
		}



		#region Helper Classes

		/// <summary>
		/// One pending choice in CheckWord: the letter to try, its position in the word, the Stack
		/// index of the node to look it up in, and the fork it extends.
		/// </summary>
		private class AlternateLetter
		{
			public int stackPosition;
			public char alternateLetter;
			public int letterCount;
			public AlternateLetter priorLetter;
			public AlternateLetter(int _pos, char _c, int _count, AlternateLetter _prior = null)
			{
				stackPosition = _pos;
				alternateLetter = _c;
				letterCount = _count;
				priorLetter = _prior;
			} 
			
		}
		
		public class Statistics {
			public int size;
			public int nodes;
			public int validWords;
			public int invalidJumps;
			/// <summary>
			/// Counts nodes by address width: index 0 for 1 byte up to index 3 for 4 bytes.
			/// </summary>
			public int[] jumpTableSizeCounts = new int[4];
		} 

		#endregion
    }

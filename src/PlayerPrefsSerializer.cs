/*
 * Saves any serializable object as a Base64 string of its BinaryFormatter bytes, in ObscuredPrefs
 * or plain PlayerPrefs depending on encryptMe, or in an ES2 file by path. Load reverses this and
 * returns default(T), which is null for classes, when the key is absent. Callers treat that null
 * as nothing saved.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

/*
 *	Serialize any object and save/load into Unity's playerpref system
 *	as a string
 */
 
 public class PlayerPrefsSerializer  {

	 /// <summary>
	 /// Save and Load must use the same setting, since each reads only the store it would have
	 /// written to.
	 /// </summary>
	 public static bool encryptMe = true;
	
     public static BinaryFormatter bf = new BinaryFormatter();
	
 	public static void Save(string prefKey, System.Object serializableObject) {
 	    MemoryStream ms = new MemoryStream();
 	    bf.Serialize(ms, serializableObject);
 	    var str = Convert.ToBase64String(ms.ToArray());
		if (encryptMe)
		{
 	    	ObscuredPrefs.SetString(prefKey, str);
 	    	ObscuredPrefs.Save();
		}
		else
		{
			PlayerPrefs.SetString(prefKey, str);
			PlayerPrefs.Save();
		}
 	}
 
 	public static System.Object Load<T>(string prefKey) {
		string str;
		if (encryptMe)
	 	    {	
				
				if (!ObscuredPrefs.HasKey(prefKey)){
					return default(T);
				}
				str = ObscuredPrefs.GetString(prefKey);
			}
		else
			{
				if (!PlayerPrefs.HasKey(prefKey)){
					return default(T);
				}
				str = PlayerPrefs.GetString(prefKey);
			}
 		
 	    MemoryStream ms = new MemoryStream(Convert.FromBase64String(str));
 	    // The cast throws if the stored bytes hold another type.
 	    T obj = (T)bf.Deserialize(ms);
 	    
		return obj;
 	}
	
	public static void SaveFileES(string path, System.Object serializableObject) 
	{
 	    MemoryStream ms = new MemoryStream();
 	    bf.Serialize(ms, serializableObject);
 	    string str = Convert.ToBase64String(ms.ToArray());
 	    // Uses the same Base64 encoding as Save, only stored in a file instead of prefs.
 	    ES2.Save(str, path);
 	}
 
 	public static System.Object LoadFileES<T>(string path) {
 
		Debug.Log("PATH: " + path);
 	    string str = ES2.Load<string>(path);
 	    MemoryStream ms = new MemoryStream(Convert.FromBase64String(str));
 	    T obj = (T)bf.Deserialize(ms);
 	    
		return obj;
 	}
 }

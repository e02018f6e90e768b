/*
 * Keeps a key-to-value table of remote settings. Start first applies the copy cached in
 * ObscuredPrefs and then fetches fresh text in a coroutine. On success the text is merged into the
 * table and replaces the cache, and settingsRetrieved is set. The get methods return the caller's
 * default for any key that is missing or unusable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ServerSettingsManager : MonoBehaviour
{
    private Dictionary<string, string> settings;
    private ObscuredString settingsLocation;
    public bool settingsRetrieved = false;

    void Awake()
    {
        // Appends a random number from 1 to 99,999,999 as a query parameter, so the requested URL
        // differs between launches.
        settingsLocation = "http://settings.example/gamesettings/typeshift.txt?t=" + Random.Range(1,100000000).ToString();
        settings = new Dictionary<string, string>();
    }

    void Start()
    {
        setSettings(ObscuredPrefs.GetString("serverSettings"));
        StartCoroutine(Check());
        // This does not undo the coroutine's result, because StartCoroutine returns at the
        // coroutine's first yield, before the download finishes.
        settingsRetrieved = false;
    }

    IEnumerator Check()
    {
        WWW w = new WWW(settingsLocation);
        yield return w;
        // On a download error, the cached settings stay in effect and settingsRetrieved stays
        // false.
        if (w.error != null)
        {
        }
        else
        {
            // Downloaded lines are merged into the table: keys missing from the new text keep
            // their cached values.
            setSettings(w.text);
            ObscuredPrefs.SetString("serverSettings", w.text);
            ObscuredPrefs.Save();
            settingsRetrieved = true;
        }
    }

    void setSettings(string settingsString)
    {
        // Splitting on both CR and LF and dropping empty entries handles both LF and CRLF line
        // endings.
        List<string> splitSettings = new List<string>(settingsString.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries));

        foreach (string item in splitSettings)
        {
            Debug.Log("SETTING: " + item);
            // Only the text before the first '=' and the part up to the next '=' are used: "a=b=c"
            // stores "b" under "a". Lines without '=' are skipped, and a repeated key keeps its
            // last value.
            string[] tmp = item.Split(new char[] { '=' });
            if (tmp.Length < 2)
            {
                continue;
            }
            if (settings.ContainsKey(tmp[0]))
            {
                settings[tmp[0]] = tmp[1];
            }
            else
            {
                settings.Add(tmp[0], tmp[1]);
            }
        }
    }

    public bool getBool(string key, bool def)
    {
        if (!settings.ContainsKey(key))
        {
            return def;
        }

        // Only the exact value "1" is true; "true" or "yes" gives false, not the default.
        if (settings[key] == "1")
        {
            return true;
        }

        return false;
    }

    public int getInt(string key, int def)
    {
        if (!settings.ContainsKey(key))
        {
            return def;
        }

        int value;
        // A value that fails to parse as an integer falls back to the default.
        if (!int.TryParse(settings[key], out value))
        {
            return def;
        }

        return value;
    }

    public string getString(string key, string def)
    {
        if (!settings.ContainsKey(key))
        {
            return def;
        }

        return settings[key];
    }
}

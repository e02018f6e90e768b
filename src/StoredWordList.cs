/*
 * Keeps a set of words in memory and persists it through ES2 under a key built from the filename.
 * The constructor loads any saved set. add and remove change only memory, so callers must call
 * save, while clear saves by itself.
 */
using System.Collections.Generic;

public class StoredWordList
{
    public HashSet<string> list;
    string filename;
    public StoredWordList(string filename)
    {
        this.filename = filename;
        list = new HashSet<string>();
        load();
    }

    public void load()
    {
        // When nothing has been saved yet, the empty set made in the constructor stays.
        if (ES2.Exists("list_" + filename + "?encrypt=true&password=YOUR_ENCRYPTION_PASSWORD")) {
            list = ES2.LoadHashSet<string>("list_" + filename + "?encrypt=true&password=YOUR_ENCRYPTION_PASSWORD");
        }
    }

    public void save()
    {
        ES2.Save<string>(list, "list_" + filename + "?encrypt=true&password=YOUR_ENCRYPTION_PASSWORD");
    }

    public bool contains(string word)
    {
        return list.Contains(word);
    }

    public bool add(string word)
    {
        if (!list.Contains(word)) {
            list.Add(word);
            return true;
        }
        return false;
    }

    public bool remove(string word)
    {
        if (list.Contains(word)) {
            list.Remove(word);
            return true;
        }
        return false;
    }

    public void clear()
    {
        list.Clear();
        save();
    }

    public int getCount()
    {
        return list.Count;
    }
}

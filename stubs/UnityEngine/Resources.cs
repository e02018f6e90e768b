// Stand-in for Unity's Resources: Load finds a prefab registered by the scene under that name,
// else a file under Application.dataPath/Resources/ whose path without extension matches: a sound
// file becomes an AudioClip, any other file a TextAsset. Loading the same unchanged file again
// gives the same object, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, KeyValuePair<DateTime, Object>> loaded = new Dictionary<string, KeyValuePair<DateTime, Object>>();

        public static void RegisterPrefab(string name, GameObject prefab)
        {
            prefabs[name] = prefab;
        }

        public static Object Load(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string file = Find(path);
            if (file == null)
            {
                return null;
            }
            DateTime written = File.GetLastWriteTimeUtc(file);
            KeyValuePair<DateTime, Object> cached;
            if (loaded.TryGetValue(file, out cached) && cached.Key == written)
            {
                return cached.Value;
            }
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = ext == ".wav" || ext == ".mp3" || ext == ".ogg"
                ? (Object)AudioClip.FromFile(file)
                : TextAsset.FromFile(file);
            loaded[file] = new KeyValuePair<DateTime, Object>(written, asset);
            return asset;
        }

        static string Find(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta", StringComparison.Ordinal))
                {
                    return f;
                }
            }
            return null;
        }
    }
}

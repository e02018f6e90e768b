// Stand-in for the Easy Save 2 plug-in's static API. An identifier "name?query" names a file:
// under Application.persistentDataPath, or with savelocation=Resources a read-only file under
// Application.dataPath + "/Resources/" (a name without extension also tries name + ".bytes").
// Other query parts (encrypt, password...) are ignored. File formats: a string as UTF-8 text;
// a HashSet one item a line; any other type through its registered ES2Type: a key byte, then
// what the type writes with a BinaryWriter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class ES2
{
    private static Dictionary<Type, ES2Type> types;

    // Every ES2Type subclass in this assembly with a parameterless constructor is registered.
    private static Dictionary<Type, ES2Type> Types
    {
        get
        {
            if (types == null)
            {
                types = new Dictionary<Type, ES2Type>();
                foreach (Type t in typeof(ES2Type).Assembly.GetTypes())
                {
                    if (t.IsSubclassOf(typeof(ES2Type)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        ES2Type es2Type = (ES2Type)Activator.CreateInstance(t);
                        types[es2Type.type] = es2Type;
                    }
                }
            }
            return types;
        }
    }

    public static ES2Type GetES2Type(Type type)
    {
        ES2Type es2Type;
        if (!Types.TryGetValue(type, out es2Type))
        {
            throw new NotSupportedException("ES2: no ES2Type registered for " + type);
        }
        return es2Type;
    }

    public static bool Exists(string identifier)
    {
        return File.Exists(PathOf(identifier, false));
    }

    public static void Save<T>(T param, string identifier)
    {
        string path = PathOf(identifier, true);
        if (param is string)
        {
            File.WriteAllText(path, (string)(object)param, new UTF8Encoding(false));
            return;
        }
        ES2Type es2Type = GetES2Type(typeof(T));
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(es2Type.key);
            es2Type.Write(param, new ES2Writer(writer));
        }
    }

    public static void Save<T>(HashSet<T> param, string identifier)
    {
        StringBuilder text = new StringBuilder();
        foreach (T item in param)
        {
            text.Append(Convert.ToString(item, CultureInfo.InvariantCulture)).Append('\n');
        }
        File.WriteAllText(PathOf(identifier, true), text.ToString(), new UTF8Encoding(false));
    }

    public static T Load<T>(string identifier)
    {
        string path = PathOf(identifier, false);
        if (typeof(T) == typeof(string))
        {
            return (T)(object)File.ReadAllText(path, Encoding.UTF8);
        }
        ES2Type es2Type = GetES2Type(typeof(T));
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            byte key = reader.ReadByte();
            if (key != es2Type.key)
            {
                throw new InvalidDataException("ES2: " + path + " does not hold a " + typeof(T));
            }
            return (T)es2Type.Read(new ES2Reader(reader));
        }
    }

    public static HashSet<T> LoadHashSet<T>(string identifier)
    {
        HashSet<T> set = new HashSet<T>();
        foreach (string line in File.ReadAllLines(PathOf(identifier, false), Encoding.UTF8))
        {
            if (line.Length > 0)
            {
                set.Add((T)Convert.ChangeType(line, typeof(T), CultureInfo.InvariantCulture));
            }
        }
        return set;
    }

    // The file an identifier names; for writing, its folder is created (Resources files are read only).
    private static string PathOf(string identifier, bool forWriting)
    {
        int q = identifier.IndexOf('?');
        string name = q < 0 ? identifier : identifier.Substring(0, q);
        bool inResources = false;
        if (q >= 0)
        {
            foreach (string part in identifier.Substring(q + 1).Split('&'))
            {
                string[] pair = part.Split('=');
                if (pair.Length == 2 && pair[0].Trim().ToLowerInvariant() == "savelocation")
                {
                    inResources = pair[1].Trim().ToLowerInvariant() == "resources";
                }
            }
        }
        if (inResources)
        {
            if (forWriting)
            {
                throw new IOException("ES2: savelocation=Resources is read only: " + name);
            }
            string path = Path.Combine(Application.dataPath, "Resources", name);
            if (!File.Exists(path) && Path.GetExtension(name).Length == 0 && File.Exists(path + ".bytes"))
            {
                path += ".bytes";
            }
            return path;
        }
        string file = Path.Combine(Application.persistentDataPath, name);
        if (forWriting)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(folder);
        }
        return file;
    }
}

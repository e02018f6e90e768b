/*
 * Reads commands one line at a time, skipping blank lines and lines that start with '#'. Each line
 * goes through Run, and any exception is printed as "error: message", so one bad line does not
 * stop the rest. Tap, drag and tapword find their object by name among active objects, set
 * EngineHost.mousePosition, send the mouse messages and step frames between them so per-frame code
 * sees each phase. Screen prints the visible texts. The pointer position carries over between
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Plays the player's part: runs frames and turns the text commands of standard input into
/// touches, then prints what the screen shows.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each drag step moves 1/12 of the distance. For example, a drag of dx 2.4 moves 0.2 per
    /// frame.
    /// </summary>
    const int DragFrames = 12;

    public static void RunCommands(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                Run(line, output);
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Run(string line, TextWriter output)
    {
        // A missing argument makes indexing throw, and RunCommands prints that as an error.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "wait":
                EngineHost.Run(Num(a[1]));
                break;
            case "tap":
                // An optional third word picks among objects with the same name: "tap star 2" taps
                // the second active "star".
                Tap(Find(a[1], a.Length > 2 ? int.Parse(a[2]) : 1));
                break;
            case "drag":
                // The form is "drag name dx dy [n]".
                Drag(Find(a[1], a.Length > 4 ? int.Parse(a[4]) : 1), Num(a[2]), Num(a[3]));
                break;
            case "point":
                // Only moves the pointer; no message is sent and no frame runs.
                EngineHost.mousePosition = new Vector3(Num(a[1]), Num(a[2]), 0);
                break;
            case "tapword":
                TapWord(Find(a[1], 1), a[2]);
                break;
            case "slider":
                Find(a[1], 1).GetComponent<Slider>().value = Num(a[2]);
                EngineHost.Frame();
                break;
            case "back":
                EngineHost.escapeUp = true;
                EngineHost.Frame();
                break;
            case "pause":
            case "resume":
                EngineHost.SendPause(a[0] == "pause");
                EngineHost.Frame();
                break;
            case "screen":
                Screen(output);
                break;
            default:
                output.WriteLine("unknown command: " + a[0]);
                break;
        }
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The n-th (1-based) active object of that name, in scene order.</summary>
    public static GameObject Find(string name, int n)
    {
        // Skip with n - 1 at or below zero skips nothing, so 0 or a negative index picks the first
        // match.
        GameObject go = Active().Where(o => o.name == name).Skip(n - 1).FirstOrDefault();
        if (go == null)
        {
            throw new ArgumentException("no active object " + name + (n > 1 ? " #" + n : ""));
        }
        return go;
    }

    static IEnumerable<GameObject> Active()
    {
        return EngineHost.AllObjects.Where(o => o.activeInHierarchy);
    }

    static void Tap(GameObject go)
    {
        EngineHost.mousePosition = go.transform.position;
        // A frame runs between the down and up messages so per-frame code sees the press. Button
        // and Toggle are triggered only after the up messages.
        EngineHost.SendMouse(go, "OnMouseDown");
        EngineHost.Frame();
        EngineHost.SendMouse(go, "OnMouseUp");
        EngineHost.SendMouse(go, "OnMouseUpAsButton");
        Button button = go.GetComponent<Button>();
        // A Button that is not interactable is skipped.
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        EngineHost.Frame();
    }

    static void Drag(GameObject go, float dx, float dy)
    {
        Vector3 start = go.transform.position;
        EngineHost.mousePosition = start;
        EngineHost.SendMouse(go, "OnMouseDown");
        EngineHost.Frame();
        for (int i = 1; i <= DragFrames; i++)
        {
            EngineHost.mousePosition = start + new Vector3(dx * i / DragFrames, dy * i / DragFrames, 0);
            EngineHost.SendMouse(go, "OnMouseDrag");
            EngineHost.Frame();
        }
        // No OnMouseUpAsButton is sent, so the end of a drag never counts as a click.
        EngineHost.SendMouse(go, "OnMouseUp");
        EngineHost.Frame();
    }

    static void TapWord(GameObject go, string word)
    {
        TMP_Text text = go.GetComponent<TMP_Text>();
        Vector3? at = TMP_TextUtilities.GetWordPosition(text, word);
        if (at == null)
        {
            throw new ArgumentException("no word " + word + " in " + go.name);
        }
        EngineHost.mousePosition = at.Value;
        EngineHost.SendMouse(go, "OnMouseDown");
        EngineHost.Frame();
        EngineHost.SendMouse(go, "OnMouseUp");
        EngineHost.SendMouse(go, "OnMouseUpAsButton");
        EngineHost.Frame();
    }

    /// <summary>Prints every active text object as "path (x, y): text".</summary>
    public static void Screen(TextWriter output)
    {
        foreach (GameObject go in Active())
        {
            TMP_Text text = go.GetComponent<TMP_Text>();
            // Objects without text, or with empty text, are left out.
            if (text == null || string.IsNullOrEmpty(text.text))
            {
                continue;
            }
            Vector3 p = go.transform.position;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}): {3}",
                PathOf(go), p.x, p.y, text.text.Replace("\n", "\\n")));
        }
    }

    static string PathOf(GameObject go)
    {
        string path = null;
        // The path is built from the object up to its root. Root objects count as siblings of each
        // other. A name shared by siblings gets its 1-based place among them, e.g.
        // TypeShiftPuzzleManager/star#2.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            string part = t.gameObject.name;
            IEnumerable<Transform> siblings = t.parent != null
                ? Enumerable.Range(0, t.parent.childCount).Select(i => t.parent.GetChild(i))
                : EngineHost.AllObjects.Where(o => o.transform.parent == null).Select(o => o.transform);
            List<Transform> same = siblings.Where(s => s.gameObject.name == part).ToList();
            if (same.Count > 1)
            {
                part += "#" + (same.IndexOf(t) + 1);
            }
            path = path == null ? part : part + "/" + path;
        }
        return path;
    }
}

// Stand-in for the UniWebView 2 component: no browser; loading and showing a page is printed,
// and the page is kept in a public field.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public string url;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets();

    public void Load()
    {
        Console.WriteLine("WebView: " + url);
    }

    public void Load(string pageUrl)
    {
        url = pageUrl;
        Load();
    }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f)
    {
        Console.WriteLine("WebView shown (bottom inset " + insets.bottom + "): " + url);
    }

    public void Hide()
    {
        Console.WriteLine("WebView hidden");
    }
}

// Space kept free around the web view, in points.
public class UniWebViewEdgeInsets
{
    public int bottom;
}

public enum UniWebViewTransitionEdge
{
    None = 0
}

// Stand-in for the native share-sheet plug-in: prints what would be shared.
using System;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject)
    {
        string extra = (string.IsNullOrEmpty(filePath) ? "" : " [file " + filePath + "]") + (string.IsNullOrEmpty(url) ? "" : " [" + url + "]");
        Console.WriteLine("Share (" + subject + "): " + body + extra);
    }
}

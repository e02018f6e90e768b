// Stand-in for IOS Native's pop-up manager: prints on standard output the message the device would show.
using System;

public static class IOSNativePopUpManager
{
    public static void showMessage(string title, string message)
    {
        Console.WriteLine("[pop-up] " + title + ": " + message);
    }
}

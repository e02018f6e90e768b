// Stand-in helper for the services in stubs/: runs a service's answer on a later frame
// (never inside the call), as a network, store or sign-in answer arrives on a device.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class Later
{
    static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
    static int frame;

    // Runs the action at the end of the next frame (after EngineHost.onFrame has been raised once more).
    public static void Run(Action action)
    {
        EngineHost.onFrame -= Tick;
        EngineHost.onFrame += Tick;
        EngineHost.onReset -= Clear;
        EngineHost.onReset += Clear;
        queue.Add(new KeyValuePair<int, Action>(frame + 1, action));
    }

    static void Clear()
    {
        queue.Clear();
    }

    static void Tick()
    {
        frame++;
        List<KeyValuePair<int, Action>> due = queue.FindAll(p => p.Key < frame);
        queue.RemoveAll(p => p.Key < frame);
        foreach (KeyValuePair<int, Action> p in due)
        {
            try
            {
                p.Value();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}

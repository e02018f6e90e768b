// Stand-in for LeanTween's static API: tweens of an object's position, local position, scale
// and rotation over simulated time. Every tween advances once per engine frame (by
// Time.deltaTime), starts from the value it finds when its delay is over, ends exactly on the
// target (a punch ends back on its start) and then calls its completion. cancel drops an
// object's tweens without completing them; a destroyed object's tweens are dropped; an engine
// reset drops them all.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static bool hooked;

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, t => t.position, (t, v) => t.position = v, new Vector3(to, 0f, 0f), time, true, false, false);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, t => t.position, (t, v) => t.position = v, new Vector3(0f, to, 0f), time, false, true, false);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, t => t.localPosition, (t, v) => t.localPosition = v, new Vector3(to, 0f, 0f), time, true, false, false);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, t => t.localPosition, (t, v) => t.localPosition = v, new Vector3(0f, to, 0f), time, false, true, false);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, t => t.localScale, (t, v) => t.localScale = v, to, time, true, true, true);
    }

    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, t => t.eulerAngles, (t, v) => t.eulerAngles = v, new Vector3(to, 0f, 0f), time, true, false, false);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, to, time, true, true, true);
    }

    /// <summary>Drops every tween of the object without calling its completion.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
        {
            if (d.gameObject == gameObject)
            {
                d.dead = true;
            }
        }
        tweens.RemoveAll(d => d.dead);
    }

    private static LTDescr Add(GameObject go, Func<Transform, Vector3> get, Action<Transform, Vector3> set,
        Vector3 to, float time, bool x, bool y, bool z)
    {
        if (!hooked)
        {
            hooked = true;
            EngineHost.onFrame += Update;
            EngineHost.onReset += () => tweens.RemoveAll(d => d.gameObject == null);
        }
        LTDescr d = new LTDescr(go, get, set, to, time, x, y, z);
        tweens.Add(d);
        return d;
    }

    private static void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.dead)
            {
                continue;
            }
            bool ended;
            try
            {
                ended = d.gameObject != null && d.Step(dt);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                ended = false;
                d.dead = true;
            }
            if (d.gameObject == null)
            {
                d.dead = true;          // its object was destroyed
            }
            if (ended || d.dead)
            {
                d.dead = true;
                tweens.Remove(d);
            }
            if (ended)
            {
                try
                {
                    d.Complete();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}

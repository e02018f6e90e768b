// Stand-in for LeanTween's LTDescr: one tween of one transform value (position, local position,
// scale or rotation, some axes of it), with its ease, delay and completion.
using System;
using UnityEngine;

public class LTDescr
{
    internal readonly GameObject gameObject;
    internal bool dead;
    private readonly Func<Transform, Vector3> get;
    private readonly Action<Transform, Vector3> set;
    private readonly bool[] axes;
    private Vector3 from, to;
    private readonly float time;
    private float delay, elapsed;
    private bool started;
    private LeanTweenType ease = LeanTweenType.linear;
    private Action onComplete;

    internal LTDescr(GameObject go, Func<Transform, Vector3> get, Action<Transform, Vector3> set,
        Vector3 to, float time, bool x, bool y, bool z)
    {
        gameObject = go;
        this.get = get;
        this.set = set;
        this.to = to;
        this.time = time;
        axes = new bool[] { x, y, z };
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>A curve eases linearly in this stand-in (the value still ends on the target).</summary>
    public LTDescr setEase(AnimationCurve easeCurve)
    {
        ease = LeanTweenType.linear;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Advances by dt seconds; returns true when the tween has ended.</summary>
    internal bool Step(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return false;
            }
            dt = -delay;
            started = true;
            from = get(gameObject.transform);
        }
        elapsed += dt;
        float t = time <= 0f ? 1f : Mathf.Min(elapsed / time, 1f);
        float e = ease == LeanTweenType.punch ? (t >= 1f ? 0f : Mathf.Sin(t * Mathf.PI)) : t;
        Apply(from + (to - from) * e);
        return t >= 1f;
    }

    internal void Complete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
    }

    private void Apply(Vector3 v)
    {
        Transform tr = gameObject.transform;
        Vector3 cur = get(tr);
        set(tr, new Vector3(axes[0] ? v.x : cur.x, axes[1] ? v.y : cur.y, axes[2] ? v.z : cur.z));
    }
}

// Stand-in for the LeanTween plug-in: timed tweens on the engine clock that move, rotate, scale or colour
// a GameObject linearly, end on the target value, honour setDelay, and call setOnComplete (with its
// parameter) when they end; cancel(gameObject) drops an object's tweens without calling back.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad, easeOutBounce }

public class LTDescr
{
    internal GameObject target;
    internal float duration, delay, elapsed;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;

    /// <summary>
    /// This ignores the ease, unlike LeanTween, which shapes the tween's progress by it; here every
    /// tween moves linearly.
    /// </summary>
    public LTDescr setEase(LeanTweenType ease) { return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOnComplete(Action<object> action) { onCompleteObject = action; return this; }
    public LTDescr setOnCompleteParam(object param) { onCompleteParam = param; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;

    static LTDescr Add(GameObject target, float duration, Func<Action<float>> start)
    {
        if (!hooked) { hooked = true; Engine.AddFrameHook(Update); }
        var d = new LTDescr { target = target, duration = duration };
        Action<float> apply = null;
        d.apply = t => { if (apply == null) apply = start(); apply(t); };
        tweens.Add(d);
        return d;
    }

    static Action<float> Between(Vector3 from, Vector3 to, Action<Vector3> set)
    {
        return t => set(t >= 1f ? to : Vector3.Lerp(from, to, t));
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => Between(go.transform.position, to, v => go.transform.position = v));
    }
    public static LTDescr moveY(GameObject go, float to, float time)
    {
        return Add(go, time, () => { Vector3 p = go.transform.position; return Between(p, new Vector3(p.x, to, p.z), v => go.transform.position = v); });
    }
    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => Between(go.transform.eulerAngles, to, v => go.transform.eulerAngles = v));
    }
    public static LTDescr rotateX(GameObject go, float to, float time)
    {
        return Add(go, time, () => { Vector3 e = go.transform.eulerAngles; return Between(e, new Vector3(to, e.y, e.z), v => go.transform.eulerAngles = v); });
    }
    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Add(go, time, () => Between(go.transform.localScale, to, v => go.transform.localScale = v));
    }
    public static LTDescr scaleX(GameObject go, float to, float time)
    {
        return Add(go, time, () => { Vector3 s = go.transform.localScale; return Between(s, new Vector3(to, s.y, s.z), v => go.transform.localScale = v); });
    }
    public static LTDescr scaleY(GameObject go, float to, float time)
    {
        return Add(go, time, () => { Vector3 s = go.transform.localScale; return Between(s, new Vector3(s.x, to, s.z), v => go.transform.localScale = v); });
    }
    public static LTDescr scaleZ(GameObject go, float to, float time)
    {
        return Add(go, time, () => { Vector3 s = go.transform.localScale; return Between(s, new Vector3(s.x, s.y, to), v => go.transform.localScale = v); });
    }
    public static LTDescr color(GameObject go, Color to, float time)
    {
        // The colour jumps to the target only when the tween ends, unlike LeanTween, which blends
        // it over the duration.
        return Add(go, time, () => t => { if (t >= 1f) go.renderer.material.color = to; });
    }

    public static void cancel(GameObject go) { tweens.RemoveAll(d => d.target == (object)go); }

    /// <summary>Tweens still running, for the host's tests of what is moving.</summary>
    public static int Running { get { return tweens.Count; } }

    static void Update()
    {
        foreach (LTDescr d in tweens.ToList())
        {
            if (!tweens.Contains(d)) continue;
            if (d.target == null) { tweens.Remove(d); continue; }
            d.elapsed += Time.deltaTime;
            if (d.elapsed < d.delay) continue;
            float t = d.duration <= 0f ? 1f : Math.Min(1f, (d.elapsed - d.delay) / d.duration);
            d.apply(t);
            if (t < 1f) continue;
            tweens.Remove(d);
            d.onComplete?.Invoke();
            d.onCompleteObject?.Invoke(d.onCompleteParam);
        }
    }
}

/// <summary>A path for tweens along its points: the positions of the transforms in pts.</summary>
public class LeanTweenPath : MonoBehaviour
{
    public Transform[] pts = new Transform[0];
}

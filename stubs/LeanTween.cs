// Stand-in for the LeanTween tween library: scale tweens only, eased linearly over the frames by a
// driver object, then calling back.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each scale call records the target's local scale; the driver's Update moves it linearly over the
/// given seconds, then drops the tween, calls back and destroys the target if asked.
/// </summary>
public class LTDescr
{
    internal GameObject target;
    internal Vector3 from;
    internal Vector3 to;
    internal float duration;
    internal float passed;
    internal bool destroyOnComplete;
    internal Action onComplete;

    public LTDescr setDestroyOnComplete(bool doesDestroy)
    {
        destroyOnComplete = doesDestroy;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> s_tweens = new List<LTDescr>();
    private static LeanTween s_driver;

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        if (s_driver == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            s_driver = go.AddComponent<LeanTween>();
            s_tweens.Clear();
        }
        LTDescr tween = new LTDescr { target = gameObject, from = gameObject.transform.localScale, to = to, duration = time };
        s_tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr t in s_tweens.ToArray())
        {
            if (t.target == null)
            {
                s_tweens.Remove(t);
                continue;
            }
            t.passed += Time.deltaTime;
            float k = Mathf.Clamp01(t.passed / t.duration);
            t.target.transform.localScale = t.from + (t.to - t.from) * k;
            if (k < 1f)
            {
                continue;
            }
            s_tweens.Remove(t);
            if (t.onComplete != null)
            {
                t.onComplete();
            }
            if (t.destroyOnComplete)
            {
                Destroy(t.target);
            }
        }
    }
}

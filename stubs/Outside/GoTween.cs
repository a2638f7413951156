// Stand-in for the tween library's tween (GoKit's GoTween): one running tween of a target's
// properties. It keeps its own copy of the properties it started with and their start values.
using System;
using UnityEngine;

public class GoTween
{
    private readonly object target;
    private readonly float duration;
    private readonly AbstractTweenProperty[] properties;
    private readonly object[] startValues;
    private float elapsed;
    internal bool finished;

    internal GoTween(object target, float duration, System.Collections.Generic.List<AbstractTweenProperty> configProperties)
    {
        this.target = target;
        this.duration = duration;
        properties = configProperties.ToArray();
        startValues = new object[properties.Length];
        for (int i = 0; i < properties.Length; i++)
        {
            startValues[i] = properties[i].Read(target);
        }
    }

    /// <summary>
    /// Sets every property to its end value at once and ends the tween.
    /// </summary>
    public void complete()
    {
        if (finished)
        {
            return;
        }
        elapsed = duration;
        Apply(1f);
        finished = true;
    }

    internal void Advance(float deltaTime)
    {
        if (finished)
        {
            return;
        }
        elapsed += deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            finished = true;
        }
    }

    private void Apply(float t)
    {
        // A tween whose target was destroyed stops.
        UnityEngine.Object engineObject = target as UnityEngine.Object;
        if (target == null || (engineObject is not null && engineObject == null))
        {
            finished = true;
            return;
        }
        try
        {
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i].Write(target, startValues[i], t);
            }
        }
        catch (Exception e)
        {
            finished = true;
            Debug.LogError("Tween on " + target + " stopped: " + e.Message);
        }
    }
}

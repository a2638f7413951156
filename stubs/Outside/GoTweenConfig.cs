// Stand-in for the tween library's tween config (GoKit's GoTweenConfig): the list of properties a
// tween is to move. A tween copies the list when it starts, so the config can be cleared and reused.
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
    internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();

    /// <summary>
    /// Adds a Color property of that name to tween to endValue (or by it, if relative).
    /// </summary>
    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative)
    {
        properties.Add(new ColorTweenProperty(propertyName, endValue, isRelative));
        return this;
    }

    public GoTweenConfig addTweenProperty(AbstractTweenProperty property)
    {
        properties.Add(property);
        return this;
    }

    public GoTweenConfig clearProperties()
    {
        properties.Clear();
        return this;
    }
}

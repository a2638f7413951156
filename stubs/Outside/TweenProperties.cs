// Stand-in for the tween library's tween properties (GoKit's AbstractTweenProperty,
// FloatTweenProperty, ColorTweenProperty): a named float or Color property or field of the target,
// found by reflection, and its end value. The start value is kept by the tween, not here.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Names a float or Color member of a tween's target and its end value, and reads and writes it by
/// reflection. It first tries a readable and writable property of exactly that type, then a field
/// of that type, and throws MissingMemberException when neither exists. Each subclass blends from
/// start to end (start plus the end value when relative) and returns the exact end at t of 1 or
/// more.
/// </summary>
public abstract class AbstractTweenProperty
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private readonly string propertyName;
    private readonly bool isRelative;

    internal AbstractTweenProperty(string propertyName, bool isRelative)
    {
        this.propertyName = propertyName;
        this.isRelative = isRelative;
    }

    internal object Read(object target)
    {
        PropertyInfo property = FindProperty(target);
        if (property != null)
        {
            return property.GetValue(target);
        }
        return FindField(target).GetValue(target);
    }

    /// <summary>
    /// Writes the value at t (0 to 1) of the way from start to the end value.
    /// </summary>
    internal void Write(object target, object start, float t)
    {
        object value = Interpolate(start, isRelative, t);
        PropertyInfo property = FindProperty(target);
        if (property != null)
        {
            property.SetValue(target, value);
        }
        else
        {
            FindField(target).SetValue(target, value);
        }
    }

    internal abstract Type ValueType { get; }

    internal abstract object Interpolate(object start, bool relative, float t);

    private PropertyInfo FindProperty(object target)
    {
        PropertyInfo property = target.GetType().GetProperty(propertyName, Members);
        if (property != null && property.PropertyType == ValueType && property.CanRead && property.CanWrite)
        {
            return property;
        }
        return null;
    }

    private FieldInfo FindField(object target)
    {
        FieldInfo field = target.GetType().GetField(propertyName, Members);
        if (field == null || field.FieldType != ValueType)
        {
            throw new MissingMemberException(target.GetType().Name + " has no " + ValueType.Name + " property or field " + propertyName);
        }
        return field;
    }
}

public class FloatTweenProperty : AbstractTweenProperty
{
    private readonly float endValue;

    public FloatTweenProperty(string propertyName, float endValue, bool isRelative)
        : base(propertyName, isRelative)
    {
        this.endValue = endValue;
    }

    internal override Type ValueType => typeof(float);

    internal override object Interpolate(object start, bool relative, float t)
    {
        float from = (float)start;
        float to = relative ? from + endValue : endValue;
        return t >= 1f ? to : from + (to - from) * t;
    }
}

internal class ColorTweenProperty : AbstractTweenProperty
{
    private readonly Color endValue;

    internal ColorTweenProperty(string propertyName, Color endValue, bool isRelative)
        : base(propertyName, isRelative)
    {
        this.endValue = endValue;
    }

    internal override Type ValueType => typeof(Color);

    internal override object Interpolate(object start, bool relative, float t)
    {
        Color from = (Color)start;
        Color to = relative
            ? new Color(from.r + endValue.r, from.g + endValue.g, from.b + endValue.b, from.a + endValue.a)
            : endValue;
        if (t >= 1f)
        {
            return to;
        }
        return new Color(
            from.r + (to.r - from.r) * t,
            from.g + (to.g - from.g) * t,
            from.b + (to.b - from.b) * t,
            from.a + (to.a - from.a) * t);
    }
}

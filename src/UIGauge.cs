using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A bar that fills from left to right with a value out of a maximum.
/// </summary>
public class UIGauge : MonoBehaviour
{
    /// <summary>
    /// Drawing order of the gauge on its layer.
    /// </summary>
    public class SortingOrder
    {
        public int index;
    }

    public SortingOrder sortingOrder = new SortingOrder();

    /// <summary>
    /// The filled part; its x scale is the filled fraction.
    /// </summary>
    public tk2dBaseSprite bar;

    public float Value { get; private set; }

    public void set(float max, float value)
    {
        set(max <= 0 ? 0 : value / max, false);
    }

    /// <summary>
    /// Sets the filled fraction, from 0 to 1.
    /// </summary>
    public void set(float percent, bool animate)
    {
        Value = Mathf.Clamp01(percent);
        if (bar != null)
        {
            bar.scale = new Vector3(Value, bar.scale.y, bar.scale.z);
        }
    }

    public void setColor(byte r, byte g, byte b, byte a)
    {
        if (bar != null)
        {
            bar.color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }

    /// <summary>
    /// Fills the bar from empty over time seconds, then calls onComplete.
    /// </summary>
    public void play(float time, Action onComplete)
    {
        DOTween.Kill(gameObject);
        DOTween.To(v => set(v, false), 0, 1, time).OnComplete(() => onComplete()).SetId(gameObject);
    }
}

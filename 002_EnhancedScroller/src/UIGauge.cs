using System;
using UnityEngine;

/// <summary>
/// A bar that shows a value out of a maximum.
/// </summary>
public class UIGauge : MonoBehaviour
{
    public class SortingOrder
    {
        public int index;
    }

    public SortingOrder sortingOrder = new SortingOrder();

    public void set(float max, float value)
    {
        throw new System.NotImplementedException();
    }

    public void set(float percent, bool animate)
    {
        throw new System.NotImplementedException();
    }

    public void setColor(byte r, byte g, byte b, byte a)
    {
        throw new System.NotImplementedException();
    }

    public void play(float time, Action onComplete)
    {
        throw new System.NotImplementedException();
    }
}

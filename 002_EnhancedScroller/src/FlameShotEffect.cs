using System;
using UnityEngine;

/// <summary>
/// The flame of a flame shot, burning the monsters it touches.
/// </summary>
public class FlameShotEffect : MonoBehaviour
{
    public Action<Unit, Collider2D, float> OnHitMonster;

    public void show()
    {
        throw new System.NotImplementedException();
    }
}

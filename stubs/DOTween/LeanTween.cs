// Stand-in for LeanTween: the game starts no LeanTween tweens, so cancelling finds none to stop.
using UnityEngine;

public static class LeanTween
{
    public static void cancel(GameObject gameObject) { }
}

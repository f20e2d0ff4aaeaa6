using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using DG.Tweening;

/// <summary>
/// Shortcuts the game uses on engine types, strings and arrays.
/// </summary>
public static class Extensions
{
    #region Transform
    /// <summary>
    /// The first descendant with that name, searched depth-first; null when there is none.
    /// </summary>
    public static Transform FindInChildren(this Transform t, string name)
    {
        foreach (Transform child in t)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.FindInChildren(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The first component of type T on the object or its descendants, inactive ones included.
    /// </summary>
    public static T FindInChildren<T>(this Transform t)
    {
        T[] all = t.GetComponentsInChildren<T>(true);
        return all.Length > 0 ? all[0] : default(T);
    }

    public static T[] FindAllInChildren<T>(this Transform t, bool includeInactive)
    {
        return t.GetComponentsInChildren<T>(includeInactive);
    }

    public static void SetLocalX(this Transform t, float x)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        t.localPosition = p;
    }

    public static void SetLocalY(this Transform t, float y)
    {
        Vector3 p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    public static void SetWorldY(this Transform t, float y)
    {
        Vector3 p = t.position;
        p.y = y;
        t.position = p;
    }

    public static void SetRotationY(this Transform t, float y)
    {
        Vector3 e = t.localEulerAngles;
        e.y = y;
        t.localEulerAngles = e;
    }

    public static void SetRotationZ(this Transform t, float z)
    {
        Vector3 e = t.localEulerAngles;
        e.z = z;
        t.localEulerAngles = e;
    }

    /// <summary>
    /// Turns the transform in its plane so its +x axis points along dir, plus offset degrees.
    /// </summary>
    public static void LookAtDirection2D(this Transform t, Vector3 dir, float offset = 0)
    {
        t.SetRotationZ(Mathf.Atan2(dir.y, dir.x) * 180f / Mathf.PI + offset);
    }

    /// <summary>
    /// Returns every child to the object pool.
    /// </summary>
    public static void ReleaseChildrenPool(this Transform t)
    {
        while (0 < t.childCount)
        {
            ObjectPool.Release(t.GetChild(0).gameObject);
        }
    }
    #endregion

    #region GameObject and Component
    /// <summary>
    /// The component of type T on the object, added when missing.
    /// </summary>
    public static T AttachComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    public static void Enable(this GameObject go)
    {
        go.SetActive(true);
    }

    public static void Disable(this GameObject go)
    {
        go.SetActive(false);
    }

    public static void Enable(this Component c)
    {
        c.gameObject.SetActive(true);
    }

    public static void Disable(this Component c)
    {
        c.gameObject.SetActive(false);
    }

    public static void SetActive(this Component c, bool value)
    {
        c.gameObject.SetActive(value);
    }
    #endregion

    #region Texts
    public static void SetText(this TMP_Text text, object value)
    {
        text.text = Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static void SetAlpha(this TMP_Text text, float alpha)
    {
        text.alpha = alpha;
    }
    #endregion

    #region Vectors and colliders
    public static float DistanceX(this Vector3 a, Vector3 b)
    {
        return Mathf.Abs(a.x - b.x);
    }

    /// <summary>
    /// The unit the collider belongs to, found on it or a parent.
    /// </summary>
    public static Unit GetUnitComponent(this Collider2D c)
    {
        return c.GetComponentInParent<Unit>();
    }

    /// <summary>
    /// Head colliders are on the monster head layer or named "Head".
    /// </summary>
    public static bool IsHead(this Collider2D c)
    {
        return c.gameObject.layer == Layer.MonsterHead || c.name.Equals("Head");
    }

    /// <summary>
    /// The first collider on the mask that overlaps this box, turned as it is, from its local -x
    /// end on, the box itself excluded: a sliver of the box's height swept along it covers it.
    /// </summary>
    public static RaycastHit2D Cast(this BoxCollider2D box, int mask)
    {
        Transform t = box.transform;
        Vector2 start = t.TransformPoint(box.offset - new Vector2(box.size.x / 2, 0));
        Vector2 along = (Vector2)t.TransformPoint(box.offset + new Vector2(box.size.x / 2, 0)) - start;
        Vector2 across = (Vector2)t.TransformPoint(box.offset + new Vector2(-box.size.x / 2, box.size.y)) - start;
        float angle = Mathf.Atan2(along.y, along.x) * 180f / Mathf.PI;
        foreach (RaycastHit2D hit in Physics2D.BoxCastAll(start, new Vector2(0.01f, across.magnitude), angle, along, along.magnitude, mask))
        {
            if (hit.collider != box)
            {
                return hit;
            }
        }
        return default(RaycastHit2D);
    }
    #endregion

    #region Strings and numbers
    public static int ToInt(this string s)
    {
        int value;
        int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static float ToFloat(this string s)
    {
        float value;
        float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    /// <summary>
    /// The enum value of that name; default(T) (None) when the text names none.
    /// </summary>
    public static T TryParse<T>(this string s) where T : struct
    {
        T value;
        return Enum.TryParse(s, out value) ? value : default(T);
    }

    /// <summary>
    /// Puts a space before each capital after the first: "HeadShotDamage" gives "Head Shot Damage".
    /// </summary>
    public static string UpperToSpace(this string s)
    {
        StringBuilder b = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            if (0 < i && char.IsUpper(s[i]))
            {
                b.Append(' ');
            }
            b.Append(s[i]);
        }
        return b.ToString();
    }

    /// <summary>
    /// Gold as shown: 1000 gives "$ 1,000".
    /// </summary>
    public static string ToGold(this int gold)
    {
        return "$ " + gold.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static T Random<T>(this T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }
    #endregion

    #region Spine
    /// <summary>
    /// Sets the animation on track 1. Unforced, it keeps the animation when it already plays, and does
    /// not cut short a one-shot animation that is still playing.
    /// </summary>
    public static void Play(this SkeletonAnimation s, string name, bool loop = false, bool force = true)
    {
        Spine.TrackEntry current = s.state.GetCurrent(1);
        if (!force && current != null && (current.Animation.Name == name || !current.Loop && current.Time < current.Animation.Duration))
        {
            return;
        }
        s.state.SetAnimation(1, name, loop);
    }

    /// <summary>
    /// Plays the animation on track 1 after the current one, or at once when forced; an animation
    /// already playing or last in line is not added again.
    /// </summary>
    public static void AddAnimation(this SkeletonAnimation s, string name, bool loop = false, float delay = 0, bool force = false)
    {
        Spine.TrackEntry current = s.state.GetCurrent(1);
        if (current == null || force && current.Animation.Name != name)
        {
            s.state.SetAnimation(1, name, loop);
        }
        else if (current.Animation.Name != name && s.state.GetLast(1).Animation.Name != name)
        {
            s.state.AddAnimation(1, name, loop, delay);
        }
    }

    public static bool HasAnimation(this SkeletonAnimation s, string name)
    {
        return s.skeleton.Data.FindAnimation(name) != null;
    }

    public static bool IsPlaying(this SkeletonAnimation s, string name)
    {
        Spine.TrackEntry current = s.state.GetCurrent(1);
        return current != null && current.Animation.Name == name;
    }

    /// <summary>
    /// Puts the bones back in their setup pose.
    /// </summary>
    public static void ResetBone(this SkeletonAnimation s)
    {
        s.skeleton.SetToSetupPose();
    }

    /// <summary>
    /// Blinks the skeleton's alpha between minAlpha and 1 count times, each half-blink taking time
    /// seconds, then runs onComplete.
    /// </summary>
    public static void PingPongAlpha(this SkeletonAnimation s, int count, Action onComplete, float time, float minAlpha)
    {
        DOTween.To(a => s.skeleton.A = a, 1, minAlpha, time)
            .SetLoops(count * 2, LoopType.Yoyo)
            .OnComplete(() => onComplete())
            .SetId(s.gameObject);
    }

    extension(SkeletonAnimation s)
    {
        /// <summary>
        /// The skeleton's drawing order on its sorting layer.
        /// </summary>
        public int localOrderIndex => s.renderer != null ? s.renderer.sortingOrder : 0;
    }

    /// <summary>
    /// Sets who drives the bone and which of its parts it drives: position, rotation, scale, z and
    /// flip.
    /// </summary>
    public static void SetMode(this SkeletonUtilityBone b, SkeletonUtilityBone.Mode mode, bool position, bool rotation, bool scale, bool zPosition, bool flip)
    {
        b.mode = mode;
        b.position = position;
        b.rotation = rotation;
        b.scale = scale;
        b.zPosition = zPosition;
        b.flip = flip;
    }
    #endregion

    #region Sprites
    /// <summary>
    /// The sprite's drawn size.
    /// </summary>
    public static Vector2 GetSize(this tk2dBaseSprite sprite)
    {
        return sprite.GetBounds().size;
    }
    #endregion
}

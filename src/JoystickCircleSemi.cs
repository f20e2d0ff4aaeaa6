/*
 * Adds aim assistance to the circle stick. On each held frame, after the base tracking, it parents
 * a probe under the equipped weapon's aim transform, turns the player toward the knob direction,
 * and looks for monsters. Archers, and weapons that are not direct-attack, probe with a chain of
 * curved box colliders; other weapons use a straight bullet probe plus one box collider. If the
 * first probe finds nothing, the probe is swept through alternating angle offsets, and the knob is
 * snapped toward the first monster hit that is not on a platform.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoystickCircleSemi : JoystickCircle
{
    public Transform helper;
    public BoxCollider2D helperCollider;
    public Transform curvedHelper;

    List<BoxCollider2D> helperCurvedCollider = new List<BoxCollider2D>();

    /// <summary>
    /// These arrays are paired by index: step i rotates the helper helperZ[i] degrees and offsets
    /// it helperY[i] locally. Signs alternate so the search widens on both sides; for example, i =
    /// 2 gives -6° and -0.2.
    /// </summary>
    float[] helperZ = new float[] { -3, 3, -6, 6, -9, 9, -12, 12, -15, 15, -18, 18 };
    float[] helperY = new float[] { -0.1f, 0.1f, -0.2f, 0.2f, -0.3f, 0.3f, -0.4f, 0.4f, -0.5f, 0.5f, -0.6f, 0.6f };

    /// <summary>
    /// Rotation steps for the curved helper, alternating sides out to ±16°.
    /// </summary>
    float[] helperCurvedZ = new float[] { -2, 2, -4, 4, -6, 6, -8, 8, -10, 10, -12, 12, -14, 14, -16, 16 };

    void Awake()
    {
        // Collects the child BoxCollider2Ds in child order and disables them; they serve as shapes
        // for Cast queries.
        for (int i = 0; i < curvedHelper .childCount; i++)
        {
            var collider = curvedHelper.GetChild(i).GetComponent<BoxCollider2D>();

            if (collider == null)
                continue;

            helperCurvedCollider.Add(collider);
            collider.enabled = false;
        }
    }

    protected override void Update()
    {
        base.Update();

        // While the player is rebounding, no aim assistance is done.
        if (GameMap.Player.IsRebounding)
            return;

        if (GameMap.Player is PlayerArcher || GameMap.Player.EquiptedWeapon.IsDirectAttack == false)
        {
            curvedCast();
        }
        else
        {
            rayCast();
        }
    }

    void rayCast()
    {
        if (IsDown)
        {
            helper.SetParent(GameMap.Player.EquiptedWeapon.AimTransform);

            GameMap.Player.lookAtDirection(joystick.transform.localPosition.normalized);
            helper.localPosition = Vector3.zero;
            helper.localEulerAngles = Vector3.zero; 

            // Only the collider of this monster-only probe is read. If it hit, the stick direction
            // is left unchanged.
            var hit = Bullet.Fire(helper.transform, 15, 0, Layer.MonsterMasks, false);

            if (hit.collider == null)
            {
                var mask = Layer.MonsterPlatformMasks;

                for (int i = 0; i < helperZ.Length; i++)
                {
                    helper.SetRotationZ(helperZ[i]);
                    helper.SetLocalY(helperY[i]);

                    RaycastHit2D h = helperCollider.Cast(mask);
                    // A platform hit counts as a miss for this offset, and the sweep moves to the
                    // next one.
                    if (h.collider != null && h.collider.gameObject.layer != Layer.Platform)
                    {
                        lookAtPosition(GameMap.Player.weaponBone.position, h.point);
                        break;
                    }
                }
            }
        }
    }

    void curvedCast()
    {
        if (IsDown)
        {
            curvedHelper.SetParent(GameMap.Player.EquiptedWeapon.AimTransform);

            GameMap.Player.lookAtDirection(joystick.transform.localPosition.normalized);

            curvedHelper.localPosition = Vector3.zero;
            curvedHelper.localEulerAngles = Vector3.zero;
            // Scale is reset as well, because the cast shapes depend on the helper's full
            // transform under the new parent.
            curvedHelper.localScale = Vector3.one;

            var hit = curvedCast(Layer.MonsterMasks);
            if (hit.collider == null)
            {
                var mask = Layer.MonsterPlatformMasks;

                for (int i = 0; i < helperCurvedZ.Length; i++)
                {
                    curvedHelper.SetRotationZ(helperCurvedZ[i]);

                    RaycastHit2D h = curvedCast(mask);
                    if (h.collider != null && h.collider.gameObject.layer != Layer.Platform)
                    {
                        // Points the stick along the first curved segment: from its position
                        // toward a point 3 units along its local x axis.
                        Vector3 src = helperCurvedCollider[0].transform.position;
                        Vector3 dst = helperCurvedCollider[0].transform.TransformPoint(3, 0, 0);

                        lookAtPosition(src, dst);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests the segments in child order and returns the first hit that is not on a platform. It
    /// returns a default hit with a null collider when none is found.
    /// </summary>
    RaycastHit2D curvedCast(int mask)
    {
        for (int i = 0; i < helperCurvedCollider.Count; i++)
        {
            RaycastHit2D h = helperCurvedCollider[i].Cast(mask);
            if (h.collider != null && h.collider.gameObject.layer != Layer.Platform)
            {
                return h;
            }
        }

        return default(RaycastHit2D);
    }
}

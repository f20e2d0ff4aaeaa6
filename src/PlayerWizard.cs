/*
 * Drives a staff-wielding player whose attack spends MP and fires after a tweened weapon motion.
 * attack checks the staff delay, any running weapon tween and the MP cost. It then deducts MP,
 * aims, sets the attacking state, readies the staff and plays one of two DOTween motions at even
 * odds, with staff.fire scheduled partway through. Every motion tween is tagged with the weapon's
 * object, so IsTweening blocks overlapping attacks, and the last tween's completion clears
 * Attacking.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PlayerWizard : PlayerBase
{
    private Staff staff;
    private static float AttackReadyTweenTime = 0.075f;
    private static float AttackTweenTime = 0.22f;
    private static Vector3 ZapFromPosition = new Vector3(0, -0.3f, 0);
    private static Vector3 ZapToPosition = new Vector3(0.335f, -0.241f, 0);

    public override void attack(Vector2 direction)
    {
        // Aiming is set even when the attack below is refused.
        state.Aiming = true;

        if (0 < staff.LeftDelay || state.Attacking)
        {
            return;
        }

        if(DOTween.IsTweening(EquiptedWeapon.gameObject))
        {
            return;
        }

        // The cost is the weapon's RequireMP divided by 1 plus ManaMastery's total value, and is
        // never below 1. For example, 10 with a total of 0.25 costs 8.
        var requireMP = Mathf.Max(1, EquiptedWeapon.getValue(Option.RequireMP, 0) / (1 + skill[Skill.Code.ManaMastery].TotalValue));
        if (requireMP > MP)
        {
            if (!UIHudToast.IsShowing)
            {
                UI.HudToast(T.Message.NotEnoughMP);
            }
            return;
        }

        /* 마력 사용 */
        MP -= requireMP;


        /* 장착한 무기 바라보게끔 회전 */
        lookAtDirection(direction);

        onAttackEvent(direction);

        /* 공격 상태 설정 */
        if (state)
        {
            state.Attacking = true;
            onAttackStateEnter();
        }

        /* 발사 준비 */
        staff.readyFire();

        attackAnimation();

        /* Delay .. */
        DOVirtual.DelayedCall((AttackTweenTime / 2.0f) + AttackReadyTweenTime, staff.fire).SetId(this.gameObject);
    }

    void attackAnimation()
    {
        if (MathUtil.Chance(50))
        {
            zapMotion();
        }
        else
        {
            swingMotion();
        }
    }

    void swingMotion()
    {
        var fromRotation = this.weaponBoneUtility.transform.localEulerAngles;
        var readyRotation = fromRotation;
        // The sign flips when facing left, so the ready turn of 30 and the swing of -90 mirror
        // with the facing.
        readyRotation.z += 30 * ((TopDirection == UnitPhysics.Left) ? -1 : 1);

        var toRotation = fromRotation;
        toRotation.z += -90 * ((TopDirection == UnitPhysics.Left) ? -1 : 1);

        this.weaponBoneUtility.transform.DOLocalRotate(readyRotation, AttackReadyTweenTime).OnComplete(() =>
        {
            Audio.Play("Staff");
            this.weaponBoneUtility.transform.DOLocalRotate(toRotation, AttackTweenTime).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                if (state) state.Attacking = false;
            }).SetId(this.EquiptedWeapon.gameObject);
        }).SetId(this.EquiptedWeapon.gameObject);
    }

    void zapMotion()
    {
        // The zap starts halfway toward the target, tilted, pulls back to ZapFromPosition and then
        // thrusts out to ZapToPosition. Its completion restores the rotation and position.
        EquiptedWeapon.transform.localPosition = ZapToPosition * 0.5f;
        EquiptedWeapon.transform.SetRotationZ(100);
        EquiptedWeapon.transform.DOLocalMove(ZapFromPosition, AttackReadyTweenTime).OnComplete(() =>
        {
            Audio.Play("Staff");
            EquiptedWeapon.transform.DOLocalMove(ZapToPosition, AttackTweenTime).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                if (state) state.Attacking = false;
                EquiptedWeapon.transform.SetRotationZ(0);
                EquiptedWeapon.transform.localPosition = Vector3.zero;
                spineAnimation.LateUpdate();
            }).SetId(this.EquiptedWeapon.gameObject);
        }).SetId(this.EquiptedWeapon.gameObject);
    }


    protected override void crookBody()
    {
        // The body bends only while there is horizontal velocity.
        if (rigidbody2D.velocity.x != 0f)
        {
            bodyBoneUtility.FlipX(Direction == UnitPhysics.Right);
            BodyAngle = 105;
            lookAtDirectionWeapon(new Vector3(TopDirection.x, -0.9f));
        }
    }

    protected override void onLinkData(CharacterData data, bool reset)
    {
        base.onLinkData(data, reset);

        if (staff == null || false == EquiptedWeapon.name.Equals(staff.name))
        {
            staff = EquiptedWeapon.GetComponent<Staff>();
        }
    }

}

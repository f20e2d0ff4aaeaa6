/*
 * Drives a sword-wielding player. Each attack call plays the next of four numbered Spine attack
 * animations. Animation callbacks from the base class then ready the sword, trigger its hit and
 * clear the attacking flag. The state-entry hooks switch the body and weapon bone utilities
 * between Follow, where the animation moves the bone, and Override. onLinkData reattaches the
 * sword under the weapon bone's "Melee" child whenever the equipped weapon is linked.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerWarrior : PlayerBase
{
    protected Sword sword;
    /// <summary>
    /// Number of the attack animation played last; it stays between 0 and 3 between calls.
    /// </summary>
    private int attackNumber = 0;

    public override void attack(Vector2 direction)
    {
        // Calls made while an attack runs are ignored until onCompleteAttackAnimation clears the
        // flag.
        if (!state.Attacking)
        {
            if (state) state.Attacking = true;
            spineAnimation.state.ClearTrack(1);

            // The pre-increment names the clips Attack1 to Attack4: starting from 0 this plays
            // Attack1, and after Attack4 the counter resets so the next call plays Attack1 again.
            spineAnimation.Play(string.Format("Attack{0}", ++attackNumber), false, true);
            if (attackNumber >= 4)
            {
                attackNumber = 0;
            }
        }
    }

    public override void move(float speed)
    {
        base.move(speed);
    }

    protected override void onStartAttackAnimation()
    {
        sword.ready();
    }

    protected override void onHitAnimation()
    {
        sword.hit();
    }

    protected override void onCompleteAttackAnimation()
    {
        state.Attacking = false;
        // The setup pose is restored only when standing, so a running animation is not snapped
        // back.
        if (false == state.Moving)
        {
            spineAnimation.skeleton.SetToSetupPose();
        }

        if (!state.Moving && !state.Jumping)
        {
            bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
            bodyBoneUtility.position = true;
            bodyBoneUtility.rotation = true;
            bodyBoneUtility.DoUpdate();
        }
    }

    protected override void onAttackStateEnter()
    {
        // While moving, the body follows the running animation; when standing still, the code
        // overrides its pose for the attack.
        if (state.Moving)
        {
            bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Follow;
            bodyBoneUtility.position = true;
            bodyBoneUtility.rotation = true;
        }
        else
        {
            bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
            bodyBoneUtility.position = true;
            bodyBoneUtility.rotation = true;
        }

        weaponBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
        weaponBoneUtility.position = true;
        weaponBoneUtility.rotation = true;
    }

    protected override void onJumpStateEnter()
    {
        TopDirection = Direction;

        bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Follow;
        bodyBoneUtility.position = true;
        bodyBoneUtility.rotation = true;

        weaponBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
        weaponBoneUtility.position = true;
        weaponBoneUtility.rotation = true;


        BodyAngle = 90;
        // Makes the weapon's Y scale positive and its Y rotation zero, which returns a weapon
        // mirrored for the other side to its normal pose. The step is skipped when the X scale is
        // zero.
        if(weaponBone.transform.localScale.x != 0 )
        {
            weaponBone.transform.localScale 
                = new Vector3(weaponBone.transform.localScale.x, Mathf.Abs(weaponBone.transform.localScale.y) , weaponBone.transform.localScale.z);
            weaponBone.SetRotationY(0);
        }

        BodyAngle = 105;
    }

    protected override void onIdleStateEnter()
    {
        TopDirection = Direction;

        bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
        bodyBoneUtility.position = true;
        bodyBoneUtility.rotation = true;

        weaponBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
        weaponBoneUtility.position = true;
        weaponBoneUtility.rotation = true;

        // Stops any LeanTween still running on the weapon bone, so it cannot overwrite the idle
        // rotation set below.
        LeanTween.cancel(weaponBone.gameObject);
        BodyAngle = 90;
        if (weaponBone.transform.localScale.x != 0)
        {
            weaponBone.transform.localScale
                = new Vector3(weaponBone.transform.localScale.x, Mathf.Abs(weaponBone.transform.localScale.y), weaponBone.transform.localScale.z);
            weaponBone.SetRotationY(0);
        }
        weaponBone.SetRotationZ(107);

        spineAnimation.skeleton.SetToSetupPose();
        spineAnimation.Play("Idle", true, false);
    }




    protected override void onLinkData(CharacterData data, bool reset)
    {
        base.onLinkData(data, reset);

        // The Sword component is fetched again only when none is cached or the equipped weapon's
        // name differs, so names serve as identity.
        if (sword == null || false == EquiptedWeapon.name.Equals(sword.name))
        {
            sword = EquiptedWeapon.GetComponent<Sword>();
        }

        // Unity treats a null or destroyed object as false, so the lookup runs only until a slot
        // has been found.
        if (false == meleeSlot)
        {
            meleeSlot = weaponBone.FindChild("Melee");
        }

        // Resetting the local transform after reparenting places the sword exactly on the slot,
        // whatever its earlier offset was.
        sword.transform.SetParent(meleeSlot);
        sword.transform.localPosition = Vector3.zero;
        sword.transform.localScale = Vector3.one;
        sword.transform.localEulerAngles = Vector3.zero;
    }
}

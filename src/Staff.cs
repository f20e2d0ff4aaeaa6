/*
 * A staff that casts in two steps. readyFire sets the cooldown and shows a pooled magic ball at
 * the aim, with its speed (8 if the effect sets none), owner and hit handler. fire then only calls
 * move on that ball, so it must follow readyFire. The ball sleeps when the player has no
 * horizontal speed.
 */
using UnityEngine;
using DG.Tweening;

public class Staff : WeaponBase {
	public string magicName;
	MagicBall magicBall;

	public virtual void readyFire() {
		LeftDelay = AttackSpeed / ( 1 + Owner.skill[Skill.Code.AttackSpeed].TotalValue );

		magicBall = ObjectPool.Obtain(magicName, null).GetComponent<MagicBall>();
		if ( 0 == Player.rigidbody2D.velocity.x ) {
			magicBall.Sleep = true;
		} else {
			magicBall.Sleep = false;
		}
		float velocity = EffectInfo.Get( magicBall, Option.Velocity, 8f );
		magicBall.velocity = Direction * velocity;
		magicBall.OnHitMonster = onHitMonster;
		magicBall.Weapon = this;
		magicBall.Owner = Player;
		magicBall.show(AimTransform.position);
	}

	public virtual void fire() {
		magicBall.move();
	}

	protected override void onHitMonster( Unit unit, Damage damage ) {
		base.onHitMonster(unit, damage);

		damage.attacker = Owner;
		// A zero value means the ball set no damage of its own, so the player's damage is used.
		if ( 0 == damage.value ) {
			damage.value = Player.Damage;
		}
		unit.takeDamage( damage );
	}

	public override bool IsDirectAttack {
		get {
			return true;
		}
	}


}

/*
 * Fires one piercing shot. A ray from the aim, tilted at random by Rebound, passes through every
 * monster collider within 20 units and hands each a shrinking damage value until none is left. It
 * then sets the cooldown, lowers durability by one, draws the bullet trail to the last hit point
 * (or to full range) and kicks the shooter back.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class AWP : Gun {
	const int	BallCount = 5;
	const float Range = 20f;
	const float SafeRange = 10f;

	public override void fire () {
		Vector3 pointInFront = aim.TransformPoint(aimNextPosition);
		Vector3 vectorToFront = pointInFront - aim.position;
		Vector3 dir = vectorToFront/vectorToFront.magnitude;
		dir.y += MathUtil.random(-0.1f, 0.1f) * Rebound;
		float damage = Player.Damage;

		RaycastHit2D[] hits = Physics2D.RaycastAll(
			aim.position, dir, Range, Layer.MonsterMasks );
		
		if ( hits != null && hits.Length > 0) {
			for ( int i = 0 ; i < hits.Length ; i++ ) {
				if ( hits[i].collider != null ) {
					dir = hits[i].point;
					hitInfo.set(Owner, hits[i], aim.position, damage);

					float totalDamage = onHitMonster(hitInfo);
					// A kill halves the damage carried on; otherwise what the monster took is
					// subtracted, so 100 with 60 taken leaves 40.
					if ( hitInfo.unit.HP <= 0 ) {
						damage = damage / 2f;
					} else {
						damage -= totalDamage;
					}

					if ( damage <= 0 ) {
						break;
					}
				}
			}
		} else {
			// dir was tilted after dividing, so it is normalized again before it becomes the
			// trail's end point.
			dir = aim.position + dir.normalized * Range;
		}
		
		LeftDelay = AttackSpeed;
		Durability--;

		Effect effect = ObjectPool.Obtain("BulletShadow", null).GetComponent<BulletShadow>().setParams(aim.position, dir);
		effect.transform.position = aim.position;
		effect.show();

		MasterAudio.PlaySound( gameObject.name );
		((PlayerBase)Owner).rebound( Rebound );
	}



}

/*
 * A shotgun. Five pellet rays over 4 units, each with more spread than the last, share the
 * player's damage, and pellets lose damage linearly past 2 units. Each pellet also ejects a shell.
 * Then the gun sets the cooldown, lowers durability, plays the shot and a reload sound, kicks back
 * and detaches a muzzle effect.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ShotGun : Gun {
	const int	BallCount = 5;
	const float Range = 4f;
	const float SafeRange = 2f;

	public override void fire () {
		Vector3 pointInFront = aim.TransformPoint(aimNextPosition);
		Vector3 vectorToFront = pointInFront - aim.position;
		Vector3 dir = vectorToFront/vectorToFront.magnitude;
		dir.y += MathUtil.random(-0.1f, 0.1f) * Rebound;
		float percent = Rebound * 2.5f;

		for ( int i = 0 ; i < BallCount ; i++ ) {
			// The spread argument grows with the index: pellet 0 gets 0, and with Rebound 0.4
			// (percent 1) pellet 3 gets 3.5.
			RaycastHit2D hit2D = Bullet.Fire(aim, Range, i + i*percent/6f, Layer.MonsterMasks, false );
			if ( null != hit2D.collider ) {
				hitInfo.set(Owner, hit2D, aim.position, Player.Damage);
				hitInfo.damage.value = hitInfo.damage.value / BallCount;
				if ( SafeRange < hitInfo.distance ) {
					// Falloff: 100 damage gives 20 per pellet, which falls to 10 at distance 3 and
					// 0 at distance 4.
					hitInfo.damage.value = hitInfo.damage.value - hitInfo.damage.value * ((hitInfo.distance-SafeRange)/ ( Range - SafeRange));
				}
				onHitMonster( hitInfo );
			}
			ObjectPool.Obtain("EmptyBullet", null).GetComponent<EmptyBullet>().show(transform.position);
		}
		
		LeftDelay = AttackSpeed;
		Durability--;

		Audio.Play(gameObject.name);
		Audio.Play("ShotGunReady", 0.25f);

		((PlayerBase)Owner).rebound( Rebound );

		ObjectPool.Obtain("ShotGunEffect", AimTransform).transform.SetParent(null);
	}






}

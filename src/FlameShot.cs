/*
 * A flamethrower. Each trigger sets the cooldown, lowers durability, kicks the player back and
 * detaches a pooled flame effect from the aim, whose hits come back through the three-argument
 * handler. One sound is kept across shots: it is restarted only when not playing and faded to full
 * on each shot. A coroutine restarted every shot fades it out once firing stops for 1.1 attack
 * intervals.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class FlameShot : Gun {
	private PlaySoundResult soundResult;

	public override void fire () {
		LeftDelay = AttackSpeed;
		Durability--;

		Player.rebound( Rebound );

		FlameShotEffect shot = ObjectPool.Obtain("FlameShotEffect", AimTransform).GetComponent<FlameShotEffect>();
		shot.transform.SetParent(null);
		shot.show();
		shot.OnHitMonster = onHitMonster;

		if ( null == soundResult || false == soundResult.ActingVariation.IsPlaying ) {
			soundResult = Audio.Play( "FlameShot" );
		}
		soundResult.ActingVariation.FadeToVolume(1, 0.15f );
		StopCoroutine("coSoundOff");
		StartCoroutine("coSoundOff");
	}

	/// <summary>
	/// No raycast exists here, so the shared hitInfo is filled field by field; knockback is 0 when
	/// the weapon lacks the option.
	/// </summary>
	void onHitMonster( Unit unit, Collider2D other, float temperature ) {
		hitInfo.unit = unit;
		hitInfo.damage.attacker = Owner;
		hitInfo.damage.value = Player.Damage;	
		hitInfo.damage.collider = other;
		hitInfo.damage.direction = Vector3.zero;
		hitInfo.damage.knockBackPercent = getValue( Option.KnockBack, 0f );
		onHitMonster( hitInfo );
	}

	public override bool IsDirectAttack {
		get {
			return false;
		}
	}
	
	IEnumerator coSoundOff() {
		yield return new WaitForSeconds(AttackSpeed * 1.1f);
		if ( null != soundResult ) {
			soundResult.ActingVariation.FadeOutNow();
		}
		// After the fade starts, waits 0.25 s and then stops the sound.
		yield return new WaitForSeconds(0.25f);
		soundResult.ActingVariation.Stop(false);
	}
}

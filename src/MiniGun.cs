/*
 * A multi-barrel gun that needs spinning up. A trigger pull with the motor off starts a 0.65 s
 * spin-up, which completes only if fire keeps being called within each 0.1 s wind-down window.
 * Once spun up, each shot fires from the next barrel, rearms a 0.3 s grace timer counted down in
 * Update, and restarts the 0.2 s wind-down.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class MiniGun : Gun {
	[SerializeField] protected Transform[] aims;

	PlaySoundResult turnOnSound;
	PlaySoundResult turnOffSound;
	bool isMotoring;
	bool isOnMotor;
	float leftMotorTime;
	int currentAimIndex;

	public override void AwakePoolItem () {
		base.AwakePoolItem ();
		isMotoring = isOnMotor = false;
		leftMotorTime = 0;
		currentAimIndex = 0;
	}

	public override void fire () {
		// The grace timer lets shots continue for 0.3 s after the last one even when the wind-down
		// has already cleared isOnMotor.
		if ( isOnMotor || leftMotorTime > 0 ) {
			RaycastHit2D hit2D = Bullet.Fire(aims[currentAimIndex], 10f, Rebound, Layer.MonsterMasks);
			if ( null != hit2D.collider ) {
				hitInfo.set(Owner, hit2D, aims[currentAimIndex].position, Player.Damage);
				onHitMonster( hitInfo );
			}

			LeftDelay = AttackSpeed;
			Durability--;

			// Cycles barrels in order; with 3 aims the shots go 0, 1, 2, 0.
			currentAimIndex ++;
			if ( aims.Length <= currentAimIndex )
				currentAimIndex = 0;
			leftMotorTime = 0.3f;

			Audio.Play( "MP5" );

			StopCoroutine("turningOffMotor");
			StartCoroutine("turningOffMotor");

			Player.rebound( Rebound );
			ObjectPool.Obtain("EmptyBullet", null).GetComponent<EmptyBullet>().show(transform.position);
		} else {
			turnOnMotor();
		}
	}


	void turnOnMotor() {
		if ( false == isMotoring ) {
			isMotoring = true;
			// The spin-up starts only once; later calls only push the wind-down back.
			StartCoroutine("turningOnMotor");
		}
		StopCoroutine("turningOffMotor");
		StartCoroutine("turningOffMotor");
	}

	void turnOffMotor() {
		StopCoroutine("turningOnMotor");
		isOnMotor = false;
		isMotoring = false;

		stopTurnOnSound();
		playTurnOffSound();
	}

	/// <summary>
	/// 0.1 s without another call cancels a pending spin-up and plays the wind-down sound. After
	/// 0.1 s more, both motor flags clear.
	/// </summary>
	IEnumerator turningOffMotor() {
		yield return new WaitForSeconds(0.1f);
		StopCoroutine("turningOnMotor");
		playTurnOffSound();
		yield return new WaitForSeconds(0.1f);
		isOnMotor = false;
		isMotoring = false;
	}

	IEnumerator turningOnMotor() {
		playTurnOnSound();
		stopTurnOffSound();
		yield return new WaitForSeconds(0.65f);
		// Reached only if no wind-down stopped this coroutine during the 0.65 s.
		isOnMotor = true;
	}

	protected override void Update () {
		base.Update();
		leftMotorTime -= Time.deltaTime;
	}





	void playTurnOnSound() {
		turnOnSound = Audio.Play( "MiniGunReady" );
	}
	void stopTurnOnSound() {
		if ( null != turnOnSound ) {
			turnOnSound.ActingVariation.Stop(false);
		}
	}

	void playTurnOffSound() {
		turnOffSound = Audio.Play( "MiniGunFinish" );
	}
	void stopTurnOffSound() {
		if ( null != turnOffSound ) {
			turnOffSound.ActingVariation.Stop(false);
		}
	}
}

/*
 * Throws shurikens in two steps. readyFire sets the cooldown, snapshots the player's damage and
 * queues hidden, sleeping shurikens. Two are always queued, plus one more on a FinalAttack skill
 * chance. fire then launches the queue in a coroutine with short gaps and clears it. Hits use the
 * damage snapshot, not the damage at hit time, and can add bleeding and slow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Shuriken : WeaponBase {

	public tk2dSprite shurikenSprite;
	public EncFloat PlayersDamage;
	List<ShurikenObject> shurikenList = new List<ShurikenObject>();
	static Item.Code[] NotSpinList = new Item.Code[]{ 
		Item.Code.ThrowingKnife, Item.Code.Icicle };
	

	public void readyFire() {
		PlayersDamage = Player.Damage;
		// Cooldown is divided by 1 plus the attack-speed skill plus the attack-speed buff: 1 s
		// with 0.25 and 0.25 gives 0.67 s.
		LeftDelay = AttackSpeed / 
			( 1 + Owner.skill[Skill.Code.AttackSpeed].TotalValue 
			    + Owner.buff[Option.AttackSpeedPercent] );
		
		int count = 2;
		float spaceU = count/2f/3f;
		float spaceD = -count/2f/5f;
		for ( int i = 0 ; i < count ; i++ ) {
			ShurikenObject shuriken = generateShurikenObject();
			// spaceU is 2/2/3 ≈ 0.33 and spaceD is -2/2/5 = -0.2. The first shuriken sits at -0.2;
			// the second sits at -0.2 plus 0.33 times a random value from -0.9 to 0.9, so between
			// about -0.5 and 0.1.
			shuriken.transform.localPosition = 
				new Vector3(0, spaceD + spaceU * i * MathUtil.random(-0.9f, 0.9f), 0);
			shurikenList.Add(shuriken);
			// SetParent keeps the world position by default, so the offset just set under the
			// weapon bone holds while the shuriken follows the player.
			shuriken.transform.SetParent( Player.transform );
			DOTween.Kill(shuriken.gameObject, false);
		}

		// The skill's total value times 100 is passed as the chance. The extra shuriken stays
		// under the weapon bone at its origin.
		if ( MathUtil.Chance( Player.skill[Skill.Code.FinalAttack].TotalValue * 100f ) ) {
			shurikenList.Add(generateShurikenObject());
		}
	}

	ShurikenObject generateShurikenObject() {
		ShurikenObject shuriken = ObjectPool.Obtain( "ShurikenObject", null ).GetComponent<ShurikenObject>();
		shuriken.transform.SetParent(Player.weaponBone);
		shuriken.transform.localEulerAngles = Vector2.zero;
		shuriken.transform.localPosition = Vector3.zero;
		shuriken.setSprite( Code.ToString() );
		shuriken.Sleep = true;
		// Its velocity is taken from the current aim now, while the rigidbody stays still until
		// launch.
		shuriken.velocity = Direction * 15f;
		shuriken.rigidbody2D.velocity = Vector2.zero;
		shuriken.CollisionEnable = false;
		shuriken.shurikenSprite.Disable();
		return shuriken;
	}

	public void fire () {
		StartCoroutine("coFire");		
	}

	IEnumerator coFire() {
		for ( int i = 0 ; i < shurikenList.Count ; i++ ) {
			// Launch times for three shurikens: 0, 0.05 s, and 0.15 s, since the third gets an
			// extra wait.
			if ( i == 2 )
				yield return new WaitForSeconds(0.05f);
			applyVelocityToShuriken( shurikenList[i] );
			
			if ( i+1 < shurikenList.Count )
				yield return new WaitForSeconds(0.05f);
		}
		// The queue is cleared only after the last launch, so each readyFire must be followed by
		// one fire.
		shurikenList.Clear();
	}

	void applyVelocityToShuriken( ShurikenObject shuriken ) {	
		shuriken.move();
		shuriken.Sleep = false;
		shuriken.transform.SetParent(AimTransform);
		shuriken.shurikenSprite.Enable();
		shuriken.transform.localEulerAngles = Vector2.zero;
		// Spinning shurikens turn 360° every 0.25 s, in the player's facing direction. The others
		// keep the sprite at 90° and turn the body along the velocity.
		if ( canSpin( code ) ) {
			Vector3 angle = shuriken.transform.localEulerAngles;
			angle.z = 360 * ( Player.Direction.x < 0 ? -1 : 1 );
			shuriken.transform.DORotate( angle, 0.25f, RotateMode.FastBeyond360 ).SetLoops(-1).SetId(shuriken.gameObject);
			shuriken.shurikenSprite.transform.SetRotationZ( 0 );
			shuriken.isLookAtVelocity = false;
		} else {
			shuriken.shurikenSprite.transform.SetRotationZ( 90 );
			shuriken.isLookAtVelocity = true;
		}
		shuriken.OnHitMonster = onHitMonster;
		shuriken.transform.SetParent(null);
		// The scale is reset after leaving the aim so any flip from the aim's scale does not carry
		// over.
		shuriken.transform.localScale = Vector3.one;
		shuriken.CollisionEnable = true;
	}

	protected override void onHitMonster( Unit unit, Damage damage ) {
		// The base call may add a slow from SlowDuration (default 2 s); a 3 s slow is added again
		// below when the option is present.
		base.onHitMonster(unit, damage);

		damage.value = PlayersDamage;
		damage.attacker = Player;

		if ( 1 <= Player.skill[Skill.Code.Bleeding].Level ) {
			// Bleeding lasts 3 s at the snapshot damage times the skill value: 20 damage with a
			// skill total of 0.5 gives 10.
			unit.buff.add( Buff.Bleeding, PlayersDamage * Player.skill[Skill.Code.Bleeding].TotalValue, 3f );
		}
		
		if ( HasOption( Option.Slow ) ) {
			unit.buff.add( Buff.Slow, 3f )
				.setOption( Option.Slow, GetOptionValue( Option.Slow ) );
		}
		unit.takeDamage( damage );
		
		Audio.Play("ShurikenHit");
	}

	public void setShuriken( Item.Code code ) {
		this.code = code;
		shurikenSprite.SetSprite( code.ToString() );
	}

	protected bool canSpin( Item.Code code ) {
		for ( int i = 0 ; i < NotSpinList.Length ; ++i ) {
			if ( NotSpinList[i]== code ) {
				return false;
			}
		}
		return true;
	}

	public override bool IsDirectAttack {
		get {
			return true;
		}
	}
}

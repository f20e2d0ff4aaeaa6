/*
 * Fires pooled arrows from the aim, spread in a vertical fan. Each arrow is parked under the aim
 * and drawn back 0.15 with the right hand over 0.1 s. When the draw ends, the arrow is given its
 * speed and detached, the hand snaps to the release pose and back, and the stored callback runs.
 * Every tween is tagged with this object, so the registered pause listener can freeze and resume
 * the draw.
 */
using UnityEngine;
using DG.Tweening;

public class Bow : WeaponBase {

	public string arrowName = "Arrow";
	public Transform		rightHand;
	private System.Action<Arrow>		onCompleteFire;
	static float TweenTime = 0.1f;
	static Vector3 RightHandAimPosition = new Vector3(0.025f, -0.025f, 0);
	static Vector3 RightHandFirePosition = new Vector3(-0.1f, -0.1f, 0);

	public override void AwakePoolItem () {
		base.AwakePoolItem ();
		GameMap.RegistPauseListener( 
		() => { 
			DOTween.Pause( gameObject );
		},
		() => { 
			DOTween.Play( gameObject );
		});
	}

	public void fire( System.Action<Arrow> onComplete = null, int arrowCount = 1 ) {
		fire ( arrowName, onComplete, arrowCount );
	}

	public Arrow fire ( string arrowName, System.Action<Arrow> onComplete, int arrowCount = 1, System.Action<Unit, Damage> onHitMonster = null ) {
		
		// A field, not a per-arrow value: firing again before earlier draws finish makes those
		// arrows report to the new callback.
		onCompleteFire = onComplete;
		// Cooldown shrinks with the attack-speed skill; AttackSpeed 1 with a skill total of 0.25
		// gives 0.8 s.
		LeftDelay = AttackSpeed / ( 1 + Owner.skill[Skill.Code.AttackSpeed].TotalValue );
		Durability--;
		
		
		bool isOdd = arrowCount % 2 == 1;
		// Gap between arrows: 3 arrows give min(0.33, 0.2) = 0.2, 4 give 0.25, 2 give min(0.5,
		// 0.25) = 0.25.
		float spacing = Mathf.Min( 1f / arrowCount, isOdd ? 0.2f : 0.25f );
		if ( arrowCount == 1 ) {
			spacing = 0;
		}

		Arrow arrow = null; 
		for ( int i = 0 ; i < arrowCount ; ++i ) {
			arrow = ObjectPool.Obtain( arrowName, AimTransform ).GetComponent<Arrow>();
			arrow.Owner = Player;
			arrow.Weapon = Player.EquiptedWeapon;
			// Integer division pairs arrows on alternating sides. With 3 arrows and spacing 0.2
			// this gives 0, -0.2, 0.2. With 2 arrows and spacing 0.25 it gives 0.25 and -0.25,
			// which the next step shifts to 0.125 and -0.125 so even counts straddle the centre.
			arrow.transform.SetLocalY( (((i + (isOdd ? 1 : 0)) / 2) + (isOdd ? 0 : 1)) 	* spacing * (i % 2 == 0 ? 1 : -1) );
				
			if ( false == isOdd ) {
				arrow.transform.SetLocalY( arrow.transform.localPosition.y + spacing/2f * ( i % 2 == 0 ? -1 : 1 ) );
			}

			aimArrow( arrow );
			if ( null != onHitMonster ) {
				arrow.OnHitMonster = onHitMonster;
			}
		}
		
		// Only the last arrow created is returned; with an arrowCount of 0 or less it is null.
		return arrow;
	}

	protected virtual void fired() {
		Audio.Play("Arrow");
	}

	void aimArrow( Arrow arrow ) {
		arrow.Sleep = true;
		arrow.transform.SetParent(AimTransform);
		arrow.transform.SetLocalX(0.05f);
		// Flips the arrow's y scale by the weapon's facing so the sprite is not drawn upside down
		// when facing left.
		arrow.transform.localScale = new Vector3(1, Player.EquiptedWeapon.Direction.x <= 0 ? 1 : -1, 1);
		arrow.transform.DOLocalMoveX( arrow.transform.localPosition.x - 0.15f, TweenTime )
			.SetId(gameObject);
		rightHand.localPosition = RightHandAimPosition;
		// All launching happens in this completion callback, so an arrow stays asleep under the
		// aim until the 0.1 s draw ends.
		rightHand.DOLocalMoveX(rightHand.localPosition.x - 0.15f, TweenTime ).SetId(gameObject).OnComplete( () => {
			applyVelocityToArrow( arrow );
			rightHand.DOLocalMove( RightHandFirePosition, 0.05f ).SetId(gameObject).OnComplete( () => {
				rightHand.localPosition = RightHandAimPosition;
			});
			fired();
			if ( null != onCompleteFire )
				onCompleteFire( arrow );
		});		




	}

	void applyVelocityToArrow( Arrow arrow ) {		
		arrow.move();
		arrow.Sleep = false;
		arrow.transform.SetParent(AimTransform);
		// The rotation is zeroed while still under the aim, then velocity is taken from Direction,
		// 15 units along the aim's +x. Only after that is the arrow unparented to fly in world
		// space.
		arrow.transform.localEulerAngles = Vector2.zero;
		arrow.velocity = Direction * 15f;
		arrow.transform.SetParent(null);

		// An onHitMonster passed to fire was already set on the arrow and is kept; otherwise hits
		// come back to this bow.
		if ( null == arrow.OnHitMonster )
			arrow.OnHitMonster = onHitMonster;
	}

	protected override void onHitMonster( Unit unit, Damage damage ) {
		// Overwrites the damage value with the player's current damage. The base slow handling is
		// not called here.
		damage.attacker = Owner;
		damage.value = Player.Damage;

		unit.takeDamage( damage );
	}


}

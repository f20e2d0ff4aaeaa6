/*
 * A hitscan gun and the base for the other guns. fire casts one 10-unit bullet ray from the aim,
 * with spread scaled by Rebound, and damages the monster hit. It then sets the cooldown, uses up a
 * round, plays the weapon's sound, kicks the player back and ejects a shell.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Gun : WeaponBase {
	
	public virtual void fire () {
		RaycastHit2D hit2D = Bullet.Fire(aim, 10f, Rebound, Layer.MonsterMasks);

		if ( hit2D.collider != null ) {
			hitInfo.set(Owner, hit2D, aim.position, Player.Damage);
			onHitMonster( hitInfo );
		}
		
		LeftDelay = AttackSpeed;
		Durability--;

		MasterAudio.PlaySound( gameObject.name );
		Player.rebound( Rebound );
		ObjectPool.Obtain("EmptyBullet", null).GetComponent<EmptyBullet>().show(transform.position);
	}

	/// <summary>
	/// Returns the damage the unit took; AWP uses this to decide how much damage passes on.
	/// </summary>
	virtual protected float onHitMonster( MonsterHit hit ) {
		return hit.unit.takeDamage( hit.damage );
	}



	// Properties..


	public float Rebound {
		get {
			// Rebound comes from the item table at the weapon's level and is divided by 1 plus the
			// Aim skill: 0.3 with a skill total of 0.5 gives 0.2.
			float rebound = ItemExtension.GetData(code)[ data.Level, Option.Rebound ];
			return rebound / ( 1 + Owner.skill[Skill.Code.Aim].TotalValue );
		}
	}

	public int LeftBullet {
		get {
			return Durability;
		}
	}

	public override bool IsDirectAttack {
		get {
			return true;
		}
	}

}

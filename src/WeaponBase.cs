/*
 * The shared weapon base. It provides the aim, a hit record reused across shots, a cooldown that
 * counts itself down through a tween, and option-backed stats. MonsterHit.set turns a raycast hit
 * into the unit, the distance from the ray origin and a filled Damage for the onHitMonster
 * handlers.
 */
using UnityEngine;
using DG.Tweening;

public class WeaponBase : ItemBase {
	/// <summary>
	/// A point 0.1 along the local +x axis; subtracting the aim's position from it gives the facing
	/// direction.
	/// </summary>
	protected static Vector3 aimNextPosition = new Vector3( 0.1f, 0, 0 );

	/// <summary>
	/// A struct field reused by every shot; set clears it before filling it.
	/// </summary>
	protected MonsterHit hitInfo;
	protected Transform					aim;
	private Tween						tweenLeftDelay;
	private float						_leftDealy;


	protected override void Awake () {
		base.Awake();

		// Only looks for a child named Aim when no aim was assigned.
		if ( null == aim ) {
			aim = transform.FindInChildren("Aim");
		}
	}


	// Properties --------------------------

	public Vector3 Aim {
		get {
			if ( null != aim )
				return aim.position;

			return transform.position;
		}
	} 

	public Transform AimTransform {
		get {
			return aim;
		}
	}

	/// <summary>
	/// Direction is the aim's local +X axis in world space (the weapon's own without an aim), so it
	/// follows aim rotation and flipped scale.
	/// </summary>
	public Vector2 Direction {
		get {
			Vector3 pointInFront = ( null != aim ? aim : transform ).TransformPoint(aimNextPosition);
			Vector3 vectorToFront = pointInFront - Aim;
			// With the aim's x scale at -1 the point lands on the world -x side, so Direction
			// flips with the sprite.
			Vector3 dir = vectorToFront/vectorToFront.magnitude;
			return dir.normalized;
		}
	}

	protected virtual void onHitMonster( Unit unit, Damage damage ) {
		if ( HasOption( Option.Slow ) ) {
			float t = getValue( Option.SlowDuration );
			// A missing or zero SlowDuration falls back to 2 s.
			if ( t == 0 ) 
				t = 2f;

			unit.buff.add( Buff.Slow, t )
				.setOption( Option.Slow, getValue( Option.Slow ) );
		}
	}


	public float LeftDelay {
		get {
			return _leftDealy;
		}
		set {
			// Killing the running tween first keeps two countdowns from writing to the field at
			// once.
			if ( tweenLeftDelay != null ) {
				tweenLeftDelay.Kill( false );
			}

			_leftDealy = value;
			// Counts down from value to 0 over value seconds, using DOTween's default ease;
			// setting 0.5 reaches 0 after 0.5 s.
			tweenLeftDelay = DOTween.To( ( float time ) => { _leftDealy = time;
			}, value, 0, value);
		}
	}

	public float DPS {
		get {
			// Example: 10 damage with AttackSpeed 0.5 gives 10 / 1.5 ≈ 6.67.
			return Damage / (1 + AttackSpeed);
		}
	}

	public float AttackSpeed {
		get {
			return options[Option.AttackSpeed];
		}
	}

	public float Damage {
		get {
			return options[Option.Damage];
		}
	}

	public int Durability {
		get {
			return data.Durability;
		}
		set {
			data.Durability = value;
		}
	}

	public int MaxDurability {
		get {
			return (int)options[Option.Bullets];
		}
	}

	public virtual float getValue( Option option, float defaultValue = 0 ) {
		// Returns defaultValue when the weapon lacks the option, instead of indexing options.
		if ( false == HasOption( option ) ) {
			return defaultValue;
		}

		return options[option];
	}

	public bool IsHand {
		get {
			return data.Code == Item.Code.Hand || data.Code == Item.Code.Hand2;
		}
	}

	public virtual bool IsDirectAttack {
		get {
			return false;
		}
	}		
}


/// <summary>
/// Describes one monster hit: the unit, the hit point, its distance from the ray origin and the
/// collider, along with the Damage to apply.
/// </summary>
public struct MonsterHit {
	public Unit unit;
	public	Vector3 point;
	public	float distance;
	public	Collider2D collider;
	public	Damage damage;
	public void clear() {
		unit = null;
		point = Vector3.zero;
		collider = null;
		distance = 0;

		damage.value = 0;
		damage.isCritical = false;
		damage.element = Element.None;
		damage.hitPoint = Vector2.zero;
		damage.collider = null;
		damage.direction = Vector2.zero;
	}

	/// <summary>
	/// clear runs first so fields from the previous hit do not carry over. unit is null when no
	/// Unit sits on the collider or its parents. direction is the unit vector from the ray origin
	/// to the hit point.
	/// </summary>
	public void set( Unit attacker, RaycastHit2D hit2D, Vector2 rayPosision, float damage = 0 ) {
		clear();

		unit = 		hit2D.collider.GetUnitComponent();
		collider = 	hit2D.collider;
		distance = 	Vector2.Distance(rayPosision, hit2D.point);


		this.damage.value = 		damage;
		this.damage.attacker = 		attacker;
		this.damage.hitPoint = 		hit2D.point;
		this.damage.collider = 	hit2D.collider;
		point = 					hit2D.point;
		this.damage.direction = 	(hit2D.point - rayPosision).normalized;

	}
}

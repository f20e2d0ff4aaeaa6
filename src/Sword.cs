/*
 * A melee swing. ready clears the list of monsters struck, and hit turns the blade collider on
 * until the next physics step. Each monster touched in that window takes 1 damage once per swing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sword : WeaponBase {
	private Collider2D  hitCollider;
	private List<Monster> hitedList = new List<Monster>();

	protected override void Awake () {
		base.Awake ();

		// Takes the first Collider2D in this object or its children, inactive ones included, and
		// keeps it off until a hit.
		hitCollider = Extensions.FindInChildren<Collider2D>( transform );
		hitCollider.enabled = false;
	}

	IEnumerator coDisableCollider() {
		// The collider is live for only one physics step after hit.
		yield return new WaitForFixedUpdate();
		EnableCollider = false;
	}


	public void ready() {
		hitedList.Clear();
	}

	public void hit() {
		hitCollider.enabled = true;
		StopCoroutine("coDisableCollider");
		StartCoroutine("coDisableCollider");
	}


	public bool EnableCollider {
		get {
			return hitCollider.enabled;
		}
		set {
			hitCollider.enabled = value;
		}
	}

	void OnTriggerEnter2D( Collider2D other ) {

		Monster monster = other.GetComponentInParent<Monster>();
		if ( null != monster ) {
			// Skips monsters already struck since the last ready.
			if ( null == hitedList.Find( (Monster x) => x == monster ) ) {
				hitedList.Add(monster);

				Damage dmg = new Damage();
				dmg.value = 1;
				dmg.collider = other;
				dmg.attacker = Owner;
				monster.takeDamage( dmg );
			}
		}
	}
}

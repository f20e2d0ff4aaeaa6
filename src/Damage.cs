/*
 * Carries one hit's amount, critical flag, element, attacker, hit geometry, collider and knockback
 * share.
 */
using UnityEngine;

public struct Damage
{
	public float 	value;
	public bool 	isCritical;
	public Element 	element;
	public Unit		attacker;
	public Vector2 	hitPoint;
	public Vector2 	direction;
	public Collider2D collider;
	public float knockBackPercent;
}

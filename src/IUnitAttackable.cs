/*
 * Single-method contract: attack toward the given Vector2 direction, returning nothing.
 */
using UnityEngine;

public interface IUnitAttackable
{
	void attack(Vector2 direction);
}

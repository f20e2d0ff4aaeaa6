/*
 * Contract for unit lifecycle, movement, damage intake returning a float, and scene objects.
 */
using UnityEngine;

public interface IUnit
{
	void init();
	void move(float speed);
	float takeDamage(Damage damage);

	void die();
	void release();

	GameObject GameObject{ get; }
	Transform Transform{ get; }

}

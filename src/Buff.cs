/*
 * Enum of named buff kinds, with None as the zero default.
 */
using UnityEngine;

public enum Buff
{
	None,
	Haste,
	Undead,
	Slow,
	Invisible,
	Damage,
	Bleeding,
	MagicArmor
}

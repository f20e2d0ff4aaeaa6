/*
 * Each element is a distinct power of two, so values can combine bitwise.
 */
using UnityEngine;

public enum Element
{
	None		= 0,
	Physics 	= 1 << 0,
	Fire		= 1 << 1,
	Lightning	= 1 << 2,
	Poison		= 1 << 3,
	Ice			= 1 << 4
}

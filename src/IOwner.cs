/*
 * Contract exposing an owning Unit that implementers must allow reading and setting.
 */
using UnityEngine;

public interface IOwner
{
	Unit Owner{set; get;}
}

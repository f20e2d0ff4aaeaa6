/*
 * Contract for an owned skill exposing a transform and a parameterless play.
 */
using UnityEngine;

public interface IActiveSkill : IOwner
{
	Transform transform{get;}
	void play();
}

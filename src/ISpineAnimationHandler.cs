/*
 * Declares four callback contracts: one with parameterless attack and death hooks, and three whose
 * methods each take a Spine.Event for move, attack and die animation phases.
 */
using UnityEngine;
using Spine;

public interface ISpine
{
	void onAttackStart();
	void onAttack();
	void onAttackComplete();
	void onDead();
}

public interface ISpineMove
{
	void OnStartMoveAnimation(Spine.Event e);
	void OnCompleteMoveAnimation(Spine.Event e);
}

public interface ISpineAttack
{
	void OnStartAttackAnimation(Spine.Event e);
	void OnCompleteAttackAnimation(Spine.Event e);
	void OnHitAnimation(Spine.Event e);
	void OnResetHit(Spine.Event e);
}

public interface ISpineDie
{
	void OnStartDieAnimation(Spine.Event e);
	void OnCompleteDieAnimation(Spine.Event e);
	void OnPauseDieAnimation(Spine.Event e);
}

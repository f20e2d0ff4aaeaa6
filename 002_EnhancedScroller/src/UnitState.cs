using System;
using UnityEngine;

/// <summary>
/// A unit's state flags, each with enter, update and exit callbacks.
/// </summary>
public class UnitState : MonoBehaviour
{
    public Action OnMoveEnter, OnMoveUpdate, OnMoveExit;
    public Action OnJumpEnter, OnJumpUpdate, OnJumpExit;
    public Action OnAttackEnter, OnAttackUpdate, OnAttackExit;
    public Action OnAimEnter, OnAimUpdate, OnAimExit;
    public Action OnIdleEnter, OnIdleUpdate, OnIdleExit;

    public bool Moving { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
    public bool Jumping { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
    public bool Attacking { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
    public bool Aiming { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
    public bool KnockBacking { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
}

using System;
using UnityEngine;

/// <summary>
/// A unit's state flags. Each flag raises its enter callback when it turns on and its exit callback
/// when it turns off, and its update callback every frame while on; with none of moving, jumping,
/// attacking and aiming on, the unit is idle.
/// </summary>
public class UnitState : MonoBehaviour
{
    public Action OnMoveEnter, OnMoveUpdate, OnMoveExit;
    public Action OnJumpEnter, OnJumpUpdate, OnJumpExit;
    public Action OnAttackEnter, OnAttackUpdate, OnAttackExit;
    public Action OnAimEnter, OnAimUpdate, OnAimExit;
    public Action OnIdleEnter, OnIdleUpdate, OnIdleExit;

    bool moving, jumping, attacking, aiming;

    public bool KnockBacking { get; set; }

    public bool Moving
    {
        get { return moving; }
        set { change(ref moving, value, OnMoveEnter, OnMoveExit); }
    }

    public bool Jumping
    {
        get { return jumping; }
        set { change(ref jumping, value, OnJumpEnter, OnJumpExit); }
    }

    public bool Attacking
    {
        get { return attacking; }
        set { change(ref attacking, value, OnAttackEnter, OnAttackExit); }
    }

    public bool Aiming
    {
        get { return aiming; }
        set { change(ref aiming, value, OnAimEnter, OnAimExit); }
    }

    bool IsIdle
    {
        get { return !moving && !jumping && !attacking && !aiming; }
    }

    void change(ref bool flag, bool value, Action onEnter, Action onExit)
    {
        if (flag == value)
        {
            return;
        }
        bool wasIdle = IsIdle;
        flag = value;
        if (value)
        {
            if (wasIdle && OnIdleExit != null)
            {
                OnIdleExit();
            }
            if (onEnter != null)
            {
                onEnter();
            }
        }
        else
        {
            if (onExit != null)
            {
                onExit();
            }
            if (IsIdle && OnIdleEnter != null)
            {
                OnIdleEnter();
            }
        }
    }

    void Update()
    {
        if (moving && OnMoveUpdate != null) OnMoveUpdate();
        if (jumping && OnJumpUpdate != null) OnJumpUpdate();
        if (attacking && OnAttackUpdate != null) OnAttackUpdate();
        if (aiming && OnAimUpdate != null) OnAimUpdate();
        if (IsIdle && OnIdleUpdate != null) OnIdleUpdate();
    }
}

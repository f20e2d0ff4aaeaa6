/*
 * Connects the joystick inputs to the player. Circle-stick events become attacks and stopAiming.
 * JoystickMove's move, stop and dash become move, stopMove and jump. Screen-touch points become an
 * attack toward that point from the player's aim. Every handler first checks Enable, which
 * requires a living, active player; attack, move, dash and circle-down handlers also do nothing
 * while the game is paused. JoystickType switches between two control layouts.
 */
using UnityEngine;
using System;

public class UIJoystick : UIBase
{
    public enum Type
    {
        A, B
    }

    public JoystickCircle circle;

    public GameObject TypeA;
    public GameObject TypeB;

    public GameObject reloadButton;
    private Type _type;

    void Start()
    {
        // Static events on JoystickMove and JoystickScreenTouch are unsubscribed in OnDestroy.
        circle.OnDown += onCircleDown;
        circle.OnUp += onCircleUp;
        circle.OnMove += onCircleMove;
        circle.OnDowning += onCircleMoving;

        JoystickMove.OnMove += onMove;
        JoystickMove.OnStop += onStop;
        JoystickMove.OnDash += onDash;

        JoystickScreenTouch.OnDown += onScreenDown;
        JoystickScreenTouch.OnUp += onScreenUp;
    }

    void OnDestroy()
    {
        JoystickMove.OnMove -= onMove;
        JoystickMove.OnStop -= onStop;
        JoystickMove.OnDash -= onDash;

        JoystickScreenTouch.OnDown -= onScreenDown;
        JoystickScreenTouch.OnUp -= onScreenUp;
    }

    public UIJoystick show()
    {
        base.gameObject.SetActive(true);

        // The reload button is enabled by default and then disabled for wizard players.
        reloadButton.Enable();

        if (GameMap.Player is PlayerWizard)
            reloadButton.Disable();

        return this;
    }

    public UIJoystick hide()
    {
        base.gameObject.SetActive(false);
        return this;
    }

    protected void onClickSkill(tk2dUIItem item)
    {
        if (Enable == false)
            return;

        // The slot comes from the item's name. A skill of 0 or less is ignored, and a skill is
        // used only once its remaining cooldown is zero or less.
        int skill = Character.Current.getSkillSlotSkill(item.name.ToInt());

        if (0 < skill)
        {
            float leftCoolDown = GameMap.Player.skill.getLeftCoolDown((Skill.Code)skill);

            if (leftCoolDown <= 0)
            {
                GameMap.Player.doSkill((Skill.Code)skill);
            }
        }
    }

    protected void onClickSwap(tk2dUIItem item)
    {
        if (Enable == false)
            return;

        UI.Find<UITop>().onClickSwap(item);
    }

    protected void onClickReload(tk2dUIItem item)
    {
        if (Enable == false)
            return;

        UI.Find<UITop>().onClickReload(item);
    }

    protected virtual void onCircleDown(Vector3 direction)
    {
        if (Enable == false)
            return;

        if (GameMap.Pause)
            return;

        // Both the down and downing handlers call attackOrPunch, so an attack is requested on
        // every frame the stick is held.
        GameMap.Player.attackOrPunch(direction);
    }

    protected virtual void onCircleMove(Vector3 direction)
    {
        if (Enable == false)
            return;
    }

    protected virtual void onCircleUp(Vector3 direction)
    {
        if (Enable == false)
            return;

        // Not gated on pause, so aiming stops even when the release arrives while paused.
        GameMap.Player.stopAiming();
    }

    protected virtual void onCircleMoving(Vector3 direction)
    {
        if (Enable == false)
            return;

        if (GameMap.Pause)
            return;

        GameMap.Player.attackOrPunch(direction);
    }

    protected void onMove(Vector3 direction)
    {
        if (Enable == false)
            return;

        if (GameMap.Pause)
            return;

        GameMap.Player.move(direction);
    }

    protected void onStop()
    {
        if (Enable == false)
            return;

        GameMap.Player.stopMove();
    }

    protected void onDash(Vector3 direction)
    {
        if (Enable == false)
            return;

        if (GameMap.Pause)
            return;

        // A double tap in the same direction makes the player jump.
        GameMap.Player.jump();
    }

    protected void onScreenDown(Vector3 worldPosition)
    {
        if (Enable == false)
            return;

        if (GameMap.Pause)
            return;

        // The direction runs from the player's aim point to the touched world point, normalized to
        // unit length.
        var direction = (worldPosition - GameMap.Player.Aim).normalized;
        GameMap.Player.attackOrPunch(direction);
    }

    protected void onScreenUp()
    {
        if (Enable == false)
            return;

        GameMap.Player.stopAiming();
    }

    public Type JoystickType
    {
        get { return _type; }
        set
        {
            // Exactly one layout object is active after each assignment.
            _type = value;

            TypeA.SetActive(value == Type.A);
            TypeB.SetActive(value == Type.B);
        }
    }

    public bool Enable
    {
        get
        {
            // Requires HP above zero and the player object active both on its own and within its
            // hierarchy.
            return GameMap.Player.HP > 0 && GameMap.Player.gameObject.activeSelf && GameMap.Player.gameObject.activeInHierarchy;
        }
    }
}

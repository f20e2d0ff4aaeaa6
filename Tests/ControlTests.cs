/*
 * Plays a level and feeds it screen touches and key presses, then checks the hero, the joystick
 * knob and the events the joystick sends. Play starts level 0-1 and stops the map's coroutines.
 * Touch runs one frame after each touch, and Press runs two frames after each key. Aiming reads
 * the hero's aim state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The controls of a level, played by touches and keys on the example's scene (screen pixels; the
/// UI camera has 100 to a unit around the centre): the aim circle centred at (1080, 200), the move pad
/// centred at (200, 110), skill slot 0 at (1200, 420).</summary>
public class ControlTests
{
    static PlayerBase Play()
    {
        PlayerBase hero = Game.Play("0-1");
        // Stopping the map's coroutines halts whatever the level started on opening, leaving the
        // hero to the test's input alone.
        GameMap.Current.StopAllCoroutines();
        return hero;
    }

    static void Touch(float x, float y, TouchPhase phase, int finger = 1)
    {
        Input.SetTouch(finger, new Vector2(x, y), phase);
        Engine.Frame(1 / 60f);
    }

    static void Press(KeyCode key)
    {
        Input.PressKey(key);
        // Two frames per press, so two presses in a row land 2/60 s apart.
        Engine.Run(2 / 60f);
    }

    static bool Aiming(PlayerBase hero) => hero.GetComponent<UnitState>().Aiming;

    [Fact]
    public void The_circle_claims_a_finger_its_knob_follows_to_the_rim_and_the_hero_attacks_while_alive_and_not_paused()
    {
        PlayerBase hero = Play();
        JoystickCircle circle = UI.Find<UIJoystick>().circle;
        List<string> events = new List<string>();
        circle.OnDown += v => events.Add("down " + v);
        circle.OnDowning += v => events.Add("downing " + v);
        circle.OnUp += v => events.Add("up " + v);

        // At 100 pixels to a unit, (1110, 240) is (30, 40) pixels from the centre: the knob sits
        // at (0.3, 0.4) and OnDown gets the unit direction (0.6, 0.8).
        Touch(1110, 240, TouchPhase.Began);
        Assert.Equal("(0.30, 0.40, 0.00)", circle.joystick.transform.localPosition.ToString());
        Assert.True(Aiming(hero));
        // 100 pixels to the right would be 1 unit, but the knob stops at 0.8, the rim, while the
        // event still gets direction (1, 0).
        Touch(1180, 200, TouchPhase.Moved);
        Assert.Equal("(0.80, 0.00, 0.00)", circle.joystick.transform.localPosition.ToString());
        // A move far to the left of the circle changes neither the knob nor the direction sent.
        Touch(500, 200, TouchPhase.Moved);
        Assert.Equal("(0.80, 0.00, 0.00)", circle.joystick.transform.localPosition.ToString());
        Touch(1180, 200, TouchPhase.Ended);
        Assert.False(Aiming(hero));
        Assert.Equal(new[] { "down (0.60, 0.80, 0.00)", "downing (1.00, 0.00, 0.00)", "downing (1.00, 0.00, 0.00)", "up (0.00, 0.00, 0.00)" }, events);

        Engine.Frame(1 / 60f);
        GameMap.Pause = true;
        Touch(1110, 240, TouchPhase.Began);
        // While paused, a touch raises no event.
        Assert.Equal(4, events.Count);
        Touch(1110, 240, TouchPhase.Ended);
        GameMap.Pause = false;
        hero.HP = 0;
        // With HP at 0 the circle still raises OnDown, but the hero does not aim.
        Touch(1110, 240, TouchPhase.Began);
        Assert.Equal(5, events.Count);
        Assert.False(Aiming(hero));
    }

    [Fact]
    public void The_move_pad_and_arrow_keys_move_stop_and_jump_on_a_second_press_the_same_way_within_a_quarter_second()
    {
        PlayerBase hero = Play();
        Vector3 dash = Vector3.zero;
        JoystickMove.OnDash += d => dash = d;
        // 100 pixels right of the pad's centre moves the hero right, and 0.3 s carries it past x
        // 0.5.
        Touch(300, 110, TouchPhase.Began);
        Engine.Run(0.3f);
        Assert.True(hero.rigidbody2D.velocity.x > 0 && hero.transform.position.x > 0.5f);
        Touch(300, 110, TouchPhase.Ended);
        Assert.Equal(0, hero.rigidbody2D.velocity.x);
        // Two taps to the left within a few frames make a jump and a leftward dash.
        Touch(100, 110, TouchPhase.Began);
        Touch(100, 110, TouchPhase.Ended);
        Touch(100, 110, TouchPhase.Began);
        Assert.False(hero.IsGround);
        Assert.Equal(Vector3.left, dash);
        Touch(100, 110, TouchPhase.Ended);
        Engine.Run(2);
        Assert.True(hero.IsGround);

        // Right then left point different ways, so there is no jump. A left after a 0.3 s pause is
        // past the quarter second, so again there is none. The next left comes 2/60 s later and
        // jumps.
        Press(KeyCode.RightArrow);
        Press(KeyCode.LeftArrow);
        Assert.True(hero.IsGround);
        Engine.Run(0.3f);
        Press(KeyCode.LeftArrow);
        Assert.True(hero.IsGround);
        Press(KeyCode.LeftArrow);
        Assert.False(hero.IsGround);
    }

    [Fact]
    public void A_screen_tap_attacks_toward_its_world_point_but_not_on_the_move_pad_and_a_skill_slot_touch_only_after_a_hold()
    {
        PlayerBase hero = Play();
        UI.Find<UIJoystick>().JoystickType = UIJoystick.Type.B;
        List<Vector3> aims = new List<Vector3>();
        hero.OnAim += d => aims.Add(d);
        // The expected direction runs from the hero's aim point to the tap's world point,
        // normalised.
        Vector3 toward = (Camera.main.ScreenToWorldPoint(new Vector3(340, 560, 0)) - hero.Aim).normalized;

        Touch(340, 560, TouchPhase.Began);
        Assert.True(Aiming(hero));
        Assert.Equal(new[] { toward.ToString() }, aims.ConvertAll(a => a.ToString()));
        Touch(340, 560, TouchPhase.Ended);
        Assert.False(Aiming(hero));

        // Finger 2 on the move pad does not aim even after 0.1 s.
        Touch(300, 110, TouchPhase.Began, 2);
        Engine.Run(0.1f);
        Assert.False(Aiming(hero));
        Touch(300, 110, TouchPhase.Ended, 2);

        Touch(1200, 420, TouchPhase.Began, 3);
        // After the touch frame and 3/60 s, about 0.067 s held, there is no aim yet; after 0.05 s
        // more, about 0.117 s, the hero aims.
        Engine.Run(3 / 60f);
        Assert.False(Aiming(hero));
        Engine.Run(0.05f);
        Assert.True(Aiming(hero));

        // A finger that begins at the left while the slot is held does not take the aim.
        Touch(1200, 420, TouchPhase.Ended, 3);
        // One second lets the first hold end, and aims is emptied so only the second round's aims
        // count.
        Engine.Run(1);
        aims.Clear();
        Touch(1200, 420, TouchPhase.Began, 3);
        Touch(340, 560, TouchPhase.Began, 2);
        Engine.Run(0.1f);
        // A first aim with positive x points right, away from the tap on the left.
        Assert.True(aims[0].x > 0);
    }

    [Fact]
    public void The_joystick_choice_pauses_saves_and_applies_and_the_options_apply_it_only_as_the_pause_window_whose_exit_leaves_the_level()
    {
        Play();
        UIJoystick joystick = UI.Find<UIJoystick>();
        UIChooseJoystick choose = UI.Find<UIChooseJoystick>();
        Game.Click("Joystick");
        Assert.True(GameMap.Pause);
        // Choosing B in the pausing window saves it, shows the B controls, unpauses and closes the
        // window.
        Game.Click("B");
        Assert.Equal("B", PlayerPrefs.GetString(Key.JoystickType));
        Assert.True(joystick.TypeB.activeSelf && !joystick.TypeA.activeSelf);
        Assert.False(GameMap.Pause || choose.gameObject.activeSelf);

        UIOption option = UI.Show<UIOption>();
        Assert.True(option.inactiveTypeA.activeSelf && !option.inactiveTypeB.activeSelf && !option.pauseObject.activeSelf);
        // In the options, A is only saved: the level's joystick stays B.
        Game.Click("A");
        Assert.Equal("A", PlayerPrefs.GetString(Key.JoystickType));
        Assert.True(option.inactiveTypeB.activeSelf && !option.inactiveTypeA.activeSelf);
        Assert.Equal(UIJoystick.Type.B, joystick.JoystickType);
        option.hide();

        Game.Click("Joystick");
        // Closing the choice window with Escape applies the saved A and unpauses.
        Press(KeyCode.Escape);
        Assert.True(joystick.TypeA.activeSelf && !joystick.TypeB.activeSelf);
        Assert.False(GameMap.Pause || choose.gameObject.activeSelf);

        UI.Show<UIGameOver>();
        // With the game-over window up, Escape brings the options as a pause window, and there a
        // choice applies at once.
        Press(KeyCode.Escape);
        Assert.True(option.pauseObject.activeSelf && GameMap.Pause);
        Game.Click("B");
        Assert.Equal(UIJoystick.Type.B, joystick.JoystickType);
        Game.Click("Exit");
        Assert.False(GameMap.IsPlaying || GameMap.Pause);
        Assert.IsType<UIMain>(UI.TopWindow);
    }

    [Fact]
    public void With_no_monster_on_the_aim_line_the_circle_points_the_knob_at_a_monster_30_degrees_off_that_the_sweep_finds()
    {
        PlayerBase hero = Play();
        hero.MP = 0;
        JoystickCircle circle = UI.Find<UIJoystick>().circle;
        Vector3 sent = Vector3.zero;
        circle.OnDown += v => sent = v;
        Vector3 aim = hero.weaponBone.position;
        // The finger points 30 degrees below the level line on which the zombie's body stands.
        Game.Spawn<Monster>("Zombie", aim.x + 3).transform.SetWorldY(aim.y - 0.7f);

        // (1149, 160) is (69, -40) pixels from the circle's centre, about 30 degrees below level;
        // taken straight, 3 units out it would fall about 1.74 below the aim point, under the
        // zombie.
        Touch(1149, 160, TouchPhase.Began);
        // The sent direction, carried 3 units right, must instead land within the zombie's height,
        // from 0.7 below to 1.4 above the aim point.
        Assert.InRange(aim.y + 3 * sent.y / sent.x, aim.y - 0.7f, aim.y + 1.4f);
    }
}

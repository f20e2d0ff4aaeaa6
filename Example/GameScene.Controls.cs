// The host example's scene, the controls: the joystick.
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildControls()
    {
        BuildJoystick();
    }

    static void BuildJoystick()
    {
        UIJoystick joystick = Node("Joystick", ui, typeof(UIJoystick)).GetComponent<UIJoystick>();
        GameObject go = joystick.gameObject;
        joystick.TypeA = Node("A", go);
        joystick.TypeB = Node("B", go);
        joystick.reloadButton = Node("Reload", go);
        GameObject circle = Node("Circle", joystick.TypeA, typeof(JoystickCircle));
        joystick.circle = circle.GetComponent<JoystickCircle>();
        joystick.circle.background = Node("Background", circle, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        joystick.circle.joystick = Node("Knob", circle, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
    }
}

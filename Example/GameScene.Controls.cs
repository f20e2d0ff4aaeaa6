// The host example's scene, the controls: the joystick, the joystick choice and the options. Where touches
// land (screen pixels of 1280x720, 100 to a unit from the centre): the move pad x 20-380, y 30-190 (left of
// x 200 is left); type A's aim circle x 960-1200, y 80-320 (centre 1080, 200); type B: the open screen; skill
// slots 0, 1, 2 at (1200, 420), (1100, 420), (1000, 420); the swap slot at (1200, 520); the Joystick button
// (the choice) at (80, 660); the reload button at (1100, 520).
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildControls()
    {
        UIChooseJoystick choose = Window<UIChooseJoystick>("ChooseJoystick");
        Button("A", choose.gameObject, choose.gameObject, "onClickJoystick", -1, 0);
        Button("B", choose.gameObject, choose.gameObject, "onClickJoystick", 1, 0);

        UIOption option = Window<UIOption>("Option");
        GameObject go = option.gameObject;
        option.inactiveTypeA = Text("Inactive", Button("A", go, go, "onClickJoystick", -1, 0).gameObject, "off").gameObject;
        option.inactiveTypeB = Text("Inactive", Button("B", go, go, "onClickJoystick", 1, 0).gameObject, "off").gameObject;
        option.pauseObject = Node("Pause", go);
        Button("Exit", option.pauseObject, go, "onClickExitMap", 0, -2);

        BuildJoystick(choose.gameObject);
    }

    static void BuildJoystick(GameObject choose)
    {
        UIJoystick joystick = Node("Joystick", ui, typeof(UIJoystick)).GetComponent<UIJoystick>();
        GameObject go = joystick.gameObject;
        joystick.TypeA = Node("A", go);
        joystick.TypeB = Node("B", go);
        joystick.TypeB.SetActive(false);
        joystick.reloadButton = Button("Reload", go, go, "onClickReload", 4.6f, 1.6f).gameObject;

        JoystickMove move = Node("Move", go, typeof(JoystickMove)).GetComponent<JoystickMove>();
        move.colliders.Add(At(Node("Pad", move.gameObject), -4.4f, -2.5f, 3.6f, 1.6f));
        GameObject skills = Node("SkillSlot", go);
        for (int i = 0; i < 3; i++)
        {
            SkillButton(i.ToString(), skills, joystick, "onClickSkill", 5.6f - i, 0.6f);
        }
        SkillButton("Swap", Node("SwapSlot", go), joystick, "onClickSwap", 5.6f, 1.6f).activeSkillButton = false;
        Button("Joystick", go, choose, "show", -5.6f, 3);

        GameObject circle = Node("Circle", joystick.TypeA, typeof(JoystickCircleSemi));
        At(circle, 4.4f, -1.6f, 2.4f, 2.4f);
        JoystickCircleSemi semi = circle.GetComponent<JoystickCircleSemi>();
        joystick.circle = semi;
        semi.colliderLength = 0.8f;
        semi.background = Node("Background", circle, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        semi.joystick = Node("Knob", circle, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        // The aim helpers ride on the hero's weapon aim: a long box for the fanned offsets, and a
        // chain of boxes for the curved sweep.
        semi.helper = Node("Helper", circle).transform;
        semi.helperCollider = Helper(semi.helper.gameObject, 7.5f, 0, 15);
        semi.helperCollider.enabled = false;
        semi.curvedHelper = Node("CurvedHelper", circle).transform;
        for (int i = 0; i < 5; i++)
        {
            Helper(Node("Curve" + i, semi.curvedHelper.gameObject), 1.5f + 3 * i, 0.15f * i * i, 3);
        }

        Node("Screen", joystick.TypeB, typeof(JoystickScreenTouch));
    }

    /// <summary>A box a touch can hit, centred at (x, y) of its parent.</summary>
    static BoxCollider At(GameObject go, float x, float y, float width, float height)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        Box(go, width, height);
        return go.GetComponent<BoxCollider>();
    }

    static BoxCollider2D Helper(GameObject go, float x, float y, float length)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(x, y);
        box.size = new Vector2(length, 0.2f);
        return box;
    }

    /// <summary>A slot button at (x, y) sending method to the joystick.</summary>
    static JoystickSkillButton SkillButton(string name, GameObject slot, UIJoystick joystick, string method, float x, float y)
    {
        JoystickSkillButton button = At(Node(name, slot), x, y, 0.8f, 0.8f).gameObject.AddComponent<JoystickSkillButton>();
        Target(button, joystick.gameObject, method);
        button.skillIcon = Node("Icon", button.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        button.coolDown = Node("CoolDown", button.gameObject, typeof(tk2dRadialSprite)).GetComponent<tk2dRadialSprite>();
        button.requireMPText = Text("MP", button.gameObject, "");
        return button;
    }
}

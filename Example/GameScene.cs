// The host example's scene, built in code as Unity would load it: cameras, the UI root with the windows
// the game opens, the prefabs ObjectPool obtains (blank art), and the game's start component.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public static partial class GameScene
{
    /// <summary>
    /// The UI root is set by Build. Window, Toast, Find, Show and BuildShop all read it, so Build
    /// must run before any of them.
    /// </summary>
    static GameObject ui;

    /// <summary>Builds the whole scene; it wakes when done, and the start component runs on the first frame.</summary>
    public static void Build()
    {
        // The device speaks English: money shows as "$ 1,000".
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
        // Node leaves a parentless object inactive, so every object built under the cameras and
        // the ui root stays asleep until the roots are activated at the end of Build. By then, all
        // references between components are already wired.
        GameObject cameras = Node("Cameras", null);
        // The MainCamera tag is what Unity's Camera.main finds.
        Node("Main Camera", cameras, typeof(Camera)).tag = "MainCamera";
        Camera uiCamera = Node("UI Camera", cameras, typeof(Camera)).GetComponent<Camera>();
        // An orthographic size is half the view height: 3.6 gives 7.2 units, which is 720 pixels
        // at 100 per unit. The camera at z -10 looks toward z 0, where the UI is built.
        uiCamera.orthographicSize = 3.6f;
        uiCamera.transform.position = new Vector3(0, 0, -10);
        cameras.AddComponent<tk2dUIManager>().UICamera = uiCamera;

        ui = Node("UI", null);
        ui.AddComponent<UI>();
        // BuildMain must come before BuildShop, which finds Main/RoomGroup by path.
        BuildMain();
        BuildCreateCharacter();
        BuildCharacterRemove();
        UITop top = Node("Top", ui, typeof(UITop)).GetComponent<UITop>();
        top.completeButton = Button("Complete", top.gameObject, top.gameObject, "onClickComplete", 5, 3).gameObject;
        // Two toasts share one builder and differ only by name.
        Toast("Toast");
        Toast("HudToast");
        BuildLevel();
        BuildControls();
        BuildHeroPlay();
        BuildShop();
        BuildRewards();

        BuildPrefabs();
        // Unity runs Awake when an inactive object is first activated, so the scene wakes here
        // with everything in place. GameStart is activated last.
        cameras.SetActive(true);
        ui.SetActive(true);
        Node("GameStart", null, typeof(GameStart)).SetActive(true);
    }

    // The parts each area adds to the scene (windows under the UI root, prefabs), in their own files.
    static partial void BuildLevel();
    /// <summary>
    /// A partial method with no implementing part is removed, calls included, so each Build step
    /// runs only if its file supplies a body.
    /// </summary>
    static partial void BuildHeroPlay();
    static partial void BuildControls();
    static partial void BuildShop();
    static partial void BuildRewards();

    #region UI
    static void BuildMain()
    {
        UIMain main = Window<UIMain>("Main");
        GameObject go = main.gameObject;
        main.plain = Node("Plain", go);
        main.main = Node("MainGroup", go, typeof(UIGroup)).GetComponent<UIGroup>();
        main.room = Node("RoomGroup", go, typeof(UIGroup)).GetComponent<UIGroup>();
        // The Dungeon button sends onClickDungeon to the main window. It sits at (3, -3) in the
        // room group, next to the buttons BuildShop adds.
        Button("Dungeon", main.room.gameObject, go, "onClickDungeon", 3, -3);

        GameObject slots = Node("Slots", main.main.gameObject);
        slots.AddComponent<UICharacterSlots>();
        UICharacterSlots list = main.characterSlots = slots.GetComponent<UICharacterSlots>();
        // UICharacterSlots is added but tk2dUIScrollableArea and BoxCollider are not, so these
        // lines rely on UICharacterSlots bringing both.
        tk2dUIScrollableArea area = slots.GetComponent<tk2dUIScrollableArea>();
        // The visible area is 4 long, which matches the 4 high box below.
        area.VisibleAreaLength = 4;
        // The area's own box, behind the slots, takes the drags that begin between them.
        BoxCollider box = slots.GetComponent<BoxCollider>();
        box.center = new Vector3(0, -1.6f, 0.1f);
        box.size = new Vector3(4, 4, 0.1f);
        area.contentContainer = Node("Content", slots);
        // The slot is the template the list clones. It is 4 by 0.8, so five slots fill the visible
        // length of 4.
        GameObject slot = Node("Slot", area.contentContainer);
        Box(slot, 4, 0.8f);
        list.templete = slot.AddComponent<UIScrollItem>();
        // Each slot's click goes to its own onClick. The Remove button inside it sends
        // onClickRemoveCharacter to the main window instead.
        Target(slot.AddComponent<tk2dUIItem>(), slot, "onClick");
        Text("Text", slot, "");
        Button("Remove", slot, go, "onClickRemoveCharacter", 1.5f, 0);
        // pooling is set on the list after its template is wired.
        list.pooling = true;

        // The room player's skeleton uses the Hero asset, and UISkinedPlayer gets its PlayerSkin
        // to dress it.
        GameObject player = Node("RoomPlayer", main.room.gameObject, typeof(PlayerSkin));
        Skeleton(player, "Hero");
        main.skinedRoomPlayer = Node("Skin", main.room.gameObject, typeof(UISkinedPlayer)).GetComponent<UISkinedPlayer>();
        main.skinedRoomPlayer.skin = player.GetComponent<PlayerSkin>();
    }

    static void BuildCreateCharacter()
    {
        UICreateCharacter create = Window<UICreateCharacter>("CreateCharacter");
        create.board = Node("Board", create.gameObject, typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>();
        GameObject grid = Node("Grid", create.gameObject, typeof(UIGrid));
        create.grid = grid.GetComponent<UIGrid>();
        create.list = grid.AddComponent<UISpeciesList>();
        // Buttons places every button at (0, 0) of the grid object and sends its method to the
        // grid, so the species buttons all send onClickSpecies and the class buttons all send
        // onClickClass.
        create.list.speciesButtons = Buttons(grid, "onClickSpecies", "Human", "Elf", "Orc");
        create.list.classButtons = Buttons(grid, "onClickClass", "Gunner", "Wizard", "Archer", "Thief", "Warrior");
    }

    static void BuildCharacterRemove()
    {
        UICharacterRemove remove = Window<UICharacterRemove>("CharacterRemove");
        // OK and Cancel sit side by side at y -1 and send to the remove window itself.
        Button("OK", remove.gameObject, remove.gameObject, "onClickOK", -1, -1);
        Button("Cancel", remove.gameObject, remove.gameObject, "onClickCancel", 1, -1);
    }

    static void Toast(string name)
    {
        // The toast starts hidden, with an empty Text child.
        UIHudToast toast = Node(name, ui, typeof(UIHudToast)).GetComponent<UIHudToast>();
        toast.text = Text("Text", toast.gameObject, "");
        toast.gameObject.SetActive(false);
    }

    #endregion

    #region Prefabs
    static void BuildPrefabs()
    {
        // One hero prefab per class, named by the class, each with a class-specific player
        // component.
        Hero<PlayerGunner>("Gunner");
        Hero<PlayerWizard>("Wizard");
        Hero<PlayerArcher>("Archer");
        Hero<PlayerThief>("Thief");
        Hero<PlayerWarrior>("Warrior");

        // A standalone UIGauge prefab with its Bar child, separate from the gauges built inside
        // windows.
        GameObject gauge = Prefab("UIGauge", typeof(UIGauge));
        gauge.GetComponent<UIGauge>().bar = Node("Bar", gauge, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        Prefab("Shadow", typeof(Shadow));
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        // A prefab has no parent and is inactive from creation, so no component added to it wakes.
        // It is registered under its name, which is the key used to fetch it.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        Resources.Register(name, go);
        return go;
    }

    static T Hero<T>(string name) where T : PlayerBase
    {
        // Every hero uses the Hero skeleton. The body box is 0.6 by 1.6 with offset 0.8, so it
        // spans y 0 to 1.6 above the feet, and it is handed to the hero as bodyCollider.
        GameObject go = Prefab(name);
        Skeleton(go, "Hero");
        T hero = go.AddComponent<T>();
        go.AddComponent<UnitState>();
        go.AddComponent<PlayerSkin>();
        ItemPickUp pickUp = go.AddComponent<ItemPickUp>();
        pickUp.canPickupCoin = pickUp.canPickupItem = true;
        BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(0.6f, 1.6f);
        collider.offset = new Vector2(0, 0.8f);
        hero.bodyCollider = collider;
        GameObject body = Node("Body", go, typeof(SkeletonUtilityBone));
        // The Weapon bone node sits at height 0.8, the middle of the body box.
        Node("Weapon", go, typeof(SkeletonUtilityBone), typeof(BoneFollower)).transform.localPosition = new Vector3(0, 0.8f, 0);
        Node("Pelvis", go, typeof(SkeletonUtilityBone));
        return hero;
    }

    static void Skeleton(GameObject go, string skeleton)
    {
        // The skeleton asset is loaded by name through Resources.
        go.AddComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>(skeleton);
    }
    #endregion

    #region Building blocks
    /// <summary>A child object (on the UI layer under the UI root), with components.</summary>
    public static GameObject Node(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // A root object starts inactive, while a child keeps its local transform under the parent.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent.transform, false);
        // A child takes its parent's layer. Among roots, only one named UI gets Layer.UI, and any
        // other root keeps the default layer.
        if (parent != null) go.layer = parent.layer;
        else if (name == "UI") go.layer = Layer.UI;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static T Window<T>(string name) where T : UIWindow
    {
        // Window deactivates the window object so that it stays hidden even after the ui root is
        // activated. Each window gets an empty Title text.
        GameObject go = Node(name, ui);
        go.SetActive(false);
        T window = go.AddComponent<T>();
        window.title = Text("Title", go, "");
        return window;
    }

    static TextMeshPro Text(string name, GameObject parent, string text)
    {
        // Every text is a child TextMeshPro object with its initial string.
        TextMeshPro t = Node(name, parent, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        t.text = text;
        return t;
    }

    static void Box(GameObject go, float width, float height)
    {
        // The MeshRenderer's local bounds match the box, and the collider is 0.1 deep so a touch
        // ray has something to hit.
        go.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
    }

    static void Target(tk2dUIItem item, GameObject target, string method)
    {
        // A null target is passed by Button callers that set sendMessageTarget themselves
        // afterward.
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
    }

    /// <summary>A button at (x, y) in its parent that sends method to target when clicked.</summary>
    static tk2dUIItem Button(string name, GameObject parent, GameObject target, string method, float x, float y)
    {
        GameObject go = Node(name, parent);
        // z -0.1 puts the button in front of its parent's plane, so its box is hit before a box
        // behind it. Every button is 1.2 by 0.6.
        go.transform.localPosition = new Vector3(x, y, -0.1f);
        Box(go, 1.2f, 0.6f);
        tk2dUIItem item = go.AddComponent<tk2dUIItem>();
        Target(item, target, method);
        return item;
    }

    static GameObject[] Buttons(GameObject parent, string method, params string[] names)
    {
        List<GameObject> list = new List<GameObject>();
        // All buttons go to (0, 0) of the parent, and each sends its method to that parent.
        foreach (string name in names) list.Add(Button(name, parent, parent, method, 0, 0).gameObject);
        return list.ToArray();
    }
    #endregion

    /// <summary>The active component of that type on an object of that name.</summary>
    public static T Find<T>(string name) where T : Component
    {
        // Only the ui root is searched. GetComponentsInChildren without includeInactive skips
        // inactive objects, so components in hidden windows are not found.
        foreach (GameObject root in new[] { ui })
        {
            foreach (T c in root.GetComponentsInChildren<T>())
            {
                // The first component whose object has that name is returned, and null is returned
                // when none matches.
                if (c.name == name) return c;
            }
        }
        return null;
    }

    /// <summary>Prints the open windows, the toasts, the texts on screen and the skins worn, and during a
    /// level the units and drops on the map.</summary>
    public static void Show()
    {
        // The level section is printed only while GameMap.IsPlaying. The UI section follows in
        // every case.
        if (GameMap.IsPlaying)
        {
            PlayerBase p = GameMap.Player;
            // HP and MP are cast to int, and x is printed to one decimal. The active buffs are the
            // Buff values for which p.buff.has is true, each appended after a comma.
            Console.WriteLine("level " + GameMap.LevelName + (GameMap.Pause ? " (paused)" : "") + ": " + p.name + " Lv." + p.Level + " HP " + (int)p.HP + "/" + (int)p.MaxHP
                + " MP " + (int)p.MP + "/" + (int)p.MaxMP + " EXP " + p.EXP + " at " + p.transform.position.x.ToString("F1") + ", gold " + Inventory.Gold
                + ", " + p.EquiptedWeapon.name + " bullets " + p.EquiptedWeapon.Durability + string.Concat(Array.ConvertAll(Array.FindAll(Enum.GetValues<Buff>(), p.buff.has), b => ", " + b)));
            foreach (Unit u in UnityEngine.Object.FindObjectsOfType<Unit>())
            {
                // Every unit except the player is listed. A unit with a negative x direction
                // prints as facing left, and any other as facing right.
                if (u != p) Console.WriteLine("  " + u.name + " HP " + (int)u.HP + "/" + (int)u.MaxHP + " at " + u.transform.position.x.ToString("F1")
                    + (u.Direction.x < 0 ? " facing left" : " facing right") + (u.GetComponent<SkeletonAnimation>().IsPlaying("Run") ? ", running" : ""));
            }
            foreach (FieldItemBase f in UnityEngine.Object.FindObjectsOfType<FieldItemBase>())
            {
                // Gold prints its value. Any other field item is cast to FieldItem and prints its
                // code, so a FieldItemBase of another kind would throw here.
                Console.WriteLine("  " + (f is Gold g ? g.Value + " gold" : ((FieldItem)f).Code.ToString()) + " on the ground at " + f.transform.position.x.ToString("F1"));
            }
        }
        // Only active toasts print, because inactive ones are skipped by GetComponentsInChildren.
        foreach (UIHudToast toast in ui.GetComponentsInChildren<UIHudToast>()) Console.WriteLine("(" + toast.name + ": " + toast.text.text + ")");
        foreach (UIWindow window in ui.GetComponentsInChildren<UIWindow>())
        {
            Console.WriteLine("[" + window.name + "]");
            foreach (TMP_Text text in window.GetComponentsInChildren<TMP_Text>())
            {
                // Empty texts are skipped, and so are texts inside a UIScrollEX, which the loop
                // below prints in screen order instead.
                if (text.text.Length > 0 && text.GetComponentInParent<UIScrollEX>() == null) Console.WriteLine("  " + text.transform.parent.name + "/" + text.name + ": " + text.text);
            }
            // A recycling list's items as on screen, top to bottom, each at its height.
            foreach (UIScrollEX list in window.GetComponentsInChildren<UIScrollEX>())
            {
                // The list items are sorted by world y, highest first, so they print top to
                // bottom.
                foreach (UIScrollItem item in list.GetComponentsInChildren<UIScrollItem>().OrderByDescending(i => i.transform.position.y))
                {
                    foreach (TMP_Text text in item.GetComponentsInChildren<TMP_Text>())
                    {
                        if (text.text.Length > 0) Console.WriteLine("  " + item.name + "/" + text.name + ": " + text.text + " at y " + item.transform.position.y.ToString("F1"));
                    }
                }
            }
            foreach (SkeletonAnimation s in window.GetComponentsInChildren<SkeletonAnimation>())
            {
                // Each skeleton in the window prints the skin it wears.
                Console.WriteLine("  " + s.name + ": skin " + s.skeleton.Skin);
            }
        }
    }
}

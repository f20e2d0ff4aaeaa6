// The host example's scene, playing a level: the world map, the level's detail, game over and rewards,
// the maps, monsters, drops and the pet.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;

public static partial class GameScene
{
    /// <summary>
    /// Builds the world map, the dungeon detail window with its drop list, the maps, the monsters,
    /// the field items and the pet. Each of these is either an inactive window under ui or a
    /// registered prefab.
    /// </summary>
    static partial void BuildLevel()
    {
        UIWorldMap map = Window<UIWorldMap>("WorldMap");
        float x = -3;
        // x is post-incremented, so 0-1, 0-2, 1-1 and 1-2 land at x -3, -2, -1 and 0, and the
        // hidden level H1 lands at 1.
        foreach (string level in new[] { "0-1", "0-2", "1-1", "1-2" }) LevelButton<UILevelButton>(level, map.gameObject, x++);
        LevelButton<UIHiddenLevelButton>("H1", map.gameObject, x);

        UIDungeonDetail detail = Window<UIDungeonDetail>("DungeonDetail");
        Button("Start", detail.gameObject, detail.gameObject, "onClick", 0, -2);
        GameObject drops = Node("Drops", detail.gameObject);
        drops.AddComponent<UIScroll>().scrollAxes = tk2dUIScrollableArea.Axes.XAxis;
        detail.dropItemScroll = drops.GetComponent<UIScroll>();
        // This reads a BoxCollider that was never added here, so it relies on UIScroll bringing
        // one along. The box is then widened to 8 by 1.5 for the horizontal scroll.
        drops.GetComponent<BoxCollider>().size = new Vector3(8, 1.5f, 0);
        detail.dropItemScroll.contentContainer = Node("Content", drops);
        // Drop is the scroll's template. Its icon and its three texts are wired once, on this
        // object only.
        GameObject drop = Node("Drop", drops);
        UIDropItemSprite sprite = drop.AddComponent<UIDropItemSprite>();
        detail.dropItemScroll.templete = sprite;
        sprite.itemSprite = Node("Icon", drop, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        sprite.itemLevel = Text("Level", drop, "");
        sprite.nameText = Text("Name", drop, "");
        sprite.chanceText = Text("Chance", drop, "");

        Map("Map1");
        Map("Map2");
        Monster<Monster>("Zombie", "Monster");
        Monster<CrawlZombie>("CrawlZombie", "CrawlZombie");
        Monster<Monster>("BlueSlime", "Monster");
        Monster<FlyingMonster>("FlySlime", "Monster").flyHeight = 1.5f;
        Monster<MonsterBoss>("ZombieKing", "Boss").dashRange = 6;

        FieldItemPrefab<Gold>("Gold");
        FieldItemPrefab<FieldItem>("FieldItem");
        Prefab("Cloud", typeof(tk2dSprite), typeof(BackgroundCloudItem));
        Prefab("UIHudText", typeof(TextMeshPro), typeof(UIHudText));
        Prefab("LevelUP", typeof(ParticleSystem), typeof(LevelUPEffect)).GetComponent<ParticleSystem>().duration = 1;

        // The pet keeps ItemPickUp's default flags, whereas Hero turns both pick-up flags on.
        GameObject pet = Prefab("Pet");
        Skeleton(pet, "Genie");
        pet.AddComponent<ItemPickUp>();
        pet.AddComponent<Pet>();
    }

    static void LevelButton<T>(string level, GameObject parent, float x) where T : UILevelButton
    {
        GameObject go = Node(level, parent);
        // The button sits at z -0.1, in front of the window's plane, with a 0.8 square box.
        go.transform.localPosition = new Vector3(x, 0, -0.1f);
        Box(go, 0.8f, 0.8f);
        T button = go.AddComponent<T>();
        // A tk2dUIItem is never added here, so this relies on T bringing one. The button sends
        // onClick to its own object.
        Target(go.GetComponent<tk2dUIItem>(), go, "onClick");
        button.sprite = go.AddComponent<tk2dSprite>();
    }

    static void Map(string name)
    {
        MapBase map = Prefab(name, typeof(MapBase)).GetComponent<MapBase>();
        GameObject go = map.gameObject;
        // The walls sit 12 to either side of the map's origin. The cloud generator gets the same
        // two transforms, so its bounds follow the walls.
        Transform right = Node("RightWall", go).transform, left = Node("LeftWall", go).transform;
        right.localPosition = new Vector3(12, 0, 0);
        left.localPosition = new Vector3(-12, 0, 0);
        Set(map, "rightWall", right);
        Set(map, "leftWall", left);
        Set(map, "backgroundCamera", Node("BackgroundCamera", go).transform);
        Set(map, "parallaxScroll", Node("Parallax", go).transform);
        // The ground is 40 by 1 with offset -0.5, so its top face is at y 0. It runs from x -20 to
        // 20, past both walls, and sits on the Platform layer.
        GameObject ground = Node("Ground", go, typeof(BoxCollider2D));
        ground.layer = Layer.Platform;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(40, 1);
        ground.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f);
        BackgroundCloudGenerator clouds = Node("Clouds", go, typeof(BackgroundCloudGenerator)).GetComponent<BackgroundCloudGenerator>();
        clouds.leftWall = left;
        clouds.rightWall = right;
        clouds.speed = 1;
        clouds.howMany = 3;
        clouds.minY = 3;
        clouds.maxY = 5;
    }

    static T Monster<T>(string name, string skeleton) where T : Monster
    {
        // The body trigger is 0.8 by 1.4 with offset 0.7, so it spans y 0 to 1.4 above the feet.
        // The head trigger sits just above, at y 1.6, on its own layer, and the weapon trigger
        // sits at (0.6, 0.8) in front.
        GameObject go = Prefab(name);
        go.layer = Layer.Monster;
        Skeleton(go, skeleton);
        T monster = go.AddComponent<T>();
        go.AddComponent<UnitState>();
        go.AddComponent<FollowPlayer>();
        BoxCollider2D body = go.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.8f, 1.4f);
        body.offset = new Vector2(0, 0.7f);
        body.isTrigger = true;
        GameObject head = Node("Head", go, typeof(BoxCollider2D));
        head.layer = Layer.MonsterHead;
        head.transform.localPosition = new Vector3(0, 1.6f, 0);
        head.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject weapon = Node("Weapon", go, typeof(MonsterWeapon), typeof(BoxCollider2D));
        weapon.layer = Layer.MonsterWeapon;
        weapon.transform.localPosition = new Vector3(0.6f, 0.8f, 0);
        weapon.GetComponent<BoxCollider2D>().isTrigger = true;
        // Rigidbody2D is never added, so this relies on MonsterWeapon or the collider bringing
        // one. A gravity scale of 0 keeps that body from being pulled down.
        weapon.GetComponent<Rigidbody2D>().gravityScale = 0;
        weapon.GetComponent<MonsterWeapon>().owner = monster;
        // The HUD anchor sits 2 above the feet, over the head at 1.6.
        monster.hudPosition = new Vector2(0, 2);
        return monster;
    }

    static void FieldItemPrefab<T>(string name) where T : FieldItemBase
    {
        GameObject go = Prefab(name, typeof(T), typeof(tk2dSprite), typeof(BoxCollider2D), typeof(Rigidbody2D));
        // A kinematic body is not moved by physics forces. The item is a 0.3 trigger on the
        // FieldItem layer.
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        go.layer = Layer.FieldItem;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
    }

    /// <summary>A serialized field that only the scene sets.</summary>
    static void Set(object target, string field, object value)
    {
        // Instance fields of any access are looked up on the target's runtime type, but private
        // fields declared on a base class are not found. When nothing matches, GetField returns
        // null and the call throws NullReferenceException. A value whose type does not fit the
        // field makes SetValue throw ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}

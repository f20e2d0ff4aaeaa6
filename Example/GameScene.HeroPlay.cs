// The host example's scene, the hero in play: the weapons by item code.
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildHeroPlay()
    {
        Weapon<WeaponBase>("Hand");
        Weapon<Gun>("Revolver");
        Weapon<Staff>("FireStaff").magicName = "MagicBall";
        Bow bow = Weapon<Bow>("WoodenBow");
        bow.rightHand = Node("RightHand", bow.gameObject).transform;
        Shuriken shuriken = Weapon<Shuriken>("Shuriken");
        shuriken.shurikenSprite = Node("Sprite", shuriken.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        Sword sword = Weapon<Sword>("ShortSword");
        Node("Blade", sword.gameObject, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
    }

    static T Weapon<T>(string name) where T : WeaponBase
    {
        GameObject go = Prefab(name, typeof(T));
        Node("Aim", go).transform.localPosition = new Vector3(0.5f, 0, 0);
        return go.GetComponent<T>();
    }
}

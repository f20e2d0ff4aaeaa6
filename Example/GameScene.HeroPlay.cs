// The host example's scene, the hero in play: the weapons by item code, their projectiles and effects,
// and the skill objects by skill code.
using System;
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildHeroPlay()
    {
        // Each weapon is an inactive prefab registered under its name, with the given weapon
        // component and an Aim child added by Weapon.
        Weapon<WeaponBase>("Hand");
        Weapon<Gun>("Revolver");
        Weapon<ShotGun>("ShotGun");
        Weapon<AWP>("AWP");
        MiniGun miniGun = Weapon<MiniGun>("MiniGun");
        // The field aims is set by reflection, so its name must match the MiniGun field exactly or
        // Set throws. The two barrel transforms go in as an array, in this order.
        Set(miniGun, "aims", new[] { Node("Barrel1", miniGun.gameObject).transform, Node("Barrel2", miniGun.gameObject).transform });
        Weapon<FlameShot>("FlameShot");
        // Both staffs refer to MagicBall, the projectile prefab registered below. The two are
        // linked only by that string, so renaming either side breaks the link.
        Weapon<Staff>("FireStaff").magicName = "MagicBall";
        Weapon<Staff>("IceWand").magicName = "MagicBall";
        Bow bow = Weapon<Bow>("WoodenBow");
        bow.rightHand = Node("RightHand", bow.gameObject).transform;
        // The three thrown weapons share the Shuriken component and differ only by prefab name.
        // Each gets its own Sprite child, wired to shurikenSprite.
        foreach (string name in new[] { "Shuriken", "ThrowingKnife", "Icicle" })
        {
            Shuriken shuriken = Weapon<Shuriken>(name);
            shuriken.shurikenSprite = Node("Sprite", shuriken.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        }
        // The blade box is 1.2 wide with offset 0.6, so it spans x 0 to 1.2 in front of the
        // sword's origin. It is a trigger, so it reports overlaps without pushing bodies.
        BoxCollider2D blade = Weapon<Sword>("ShortSword").gameObject.AddComponent<BoxCollider2D>();
        blade.isTrigger = true;
        blade.size = new Vector2(1.2f, 0.4f);
        blade.offset = new Vector2(0.6f, 0);

        Projectile<Arrow>("Arrow");
        Projectile<MagicBall>("MagicBall");
        ShurikenObject thrown = Projectile<ShurikenObject>("ShurikenObject");
        thrown.shurikenSprite = Node("Sprite", thrown.gameObject, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
        Effect<FlameShotEffect>("FlameShotEffect").AddComponent<BoxCollider2D>().isTrigger = true;
        Effect<BulletShadow>("BulletShadow");
        Effect<EmptyBullet>("EmptyBullet");
        foreach (string name in new[] { "ShotGunEffect", "BloodFountain", "BloodLarge" }) Effect<Effect>(name);

        // Each buff skill's buff is parsed from its code's name, so the Skill.Code and Buff names
        // must match.
        foreach (Skill.Code code in new[] { Skill.Code.Haste, Skill.Code.Invisible, Skill.Code.MagicArmor })
        {
            Prefab(code.ToString(), typeof(BuffSkill)).GetComponent<BuffSkill>().buff = code.ToString().TryParse<Buff>();
        }
        // These skills get only an effect prefab, named by their code.
        foreach (Skill.Code code in new[] { Skill.Code.MultipleShot, Skill.Code.MiniGunTrap, Skill.Code.ArrowRain, Skill.Code.PowerShot, Skill.Code.Meteor, Skill.Code.ShadowPartner, Skill.Code.ThunderStorm })
        {
            Effect<Effect>(code.ToString());
        }
    }

    static T Weapon<T>(string name) where T : WeaponBase
    {
        GameObject go = Prefab(name, typeof(T));
        // Aim sits 0.5 in front of the weapon's origin.
        Node("Aim", go).transform.localPosition = new Vector3(0.5f, 0, 0);
        return go.GetComponent<T>();
    }

    /// <summary>A projectile with its trigger (its body comes with it).</summary>
    static T Projectile<T>(string name) where T : Projectile
    {
        // Prefab adds components in the order given, so the collider exists before T is added.
        GameObject go = Prefab(name, typeof(BoxCollider2D), typeof(T));
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        return go.GetComponent<T>();
    }

    /// <summary>An effect whose particles play for 0.5 s, after which it goes back to the pool.</summary>
    static GameObject Effect<T>(string name) where T : Effect
    {
        // The ParticleSystem is added ahead of T, and its duration is set to 0.5 on the prefab.
        GameObject go = Prefab(name, typeof(ParticleSystem), typeof(T));
        go.GetComponent<ParticleSystem>().duration = 0.5f;
        return go;
    }
}

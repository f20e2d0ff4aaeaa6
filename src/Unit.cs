/*
 * Base component for pooled game characters: it combines a Spine skeleton, the Rigidbody2D body
 * from UnitPhysics, and cached skill, item-option and buff tables. When the pool hands an instance
 * out, AwakePoolItem finds the skeleton, body bone and optional ragdoll, resets the pose, wires
 * Spine events and UnitState callbacks, starts the cooldown loop, registers pause listeners and
 * attaches an HP gauge and a shadow. Movement, jumping and aiming write the rigidbody velocity and
 * UnitState flags and queue Spine animations. Damage goes through takeDamage, which lowers HP and
 * calls die on the killing hit. die plays a death animation or ragdoll, then fades the unit and
 * returns it to the pool, either on the die animation's completion event or after a three-second
 * fallback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Spine;
using DG.Tweening;
using Event = Spine.Event;
using AnimationState = Spine.AnimationState;

[RequireComponent(typeof(Rigidbody2D))]
public class Unit : UnitPhysics, IUnit ,IUnitAttackable, ISpineDie, ISpineMove, IPoolItem
{
    /// <summary>
    /// Player is 1 and the monster codes count up from 10. Name builds display text from the member
    /// name, so renaming a member changes what players see.
    /// </summary>
    public enum Code
    {
        None,
        Player,
        BlueSlime = 10,
        RedSlime,
        SlimeKing,
        Zombie,
        CrawlZombie,
        ZombieKing,
        GreenSlime,
        Worm,
        WormKing,
        FlySlime,
        AxeZombie,
        HammerZombie,
        StoneFairy,
        ZombieWorm,
        WildPigBee,
        ZombieSnail,
        ClayGolem,
        StoneGolem,
        StoneSlime,
        ClubGolem,
        FireFairy,
        Scorpion,
        CactusZombie,
        Lizard,
        StoneSpider,
        PrettyThief,
        FetishArmy,
        FetishArmySaw,
        Skull,
        ThiefKing,
        CactusSpider,
        UnderWorm,
        Centipede,
        SpinalWorm,
        CentipedeKing,
        CactusGolemKing,
        PigBeeQueen,
        StoneSlimeKing,
        GolemKing,
        WalkingFish,
        WalkingFishKing,
        GreenSlimeKing,
        PigBee,
        ScorpionKing
    }

    /// <summary>
    /// Monster is 1 &lt;&lt; 10 (1024), well apart from the small numbered species.
    /// </summary>
    public enum Species
    {
        None,
        Human = 1,
        Elf = 2,
        Orc = 3,
        Monster = 1 << 10,
    }

    /// <summary>
    /// Warrior is 1 &lt;&lt; 10 (1024), apart from the numbered classes 1 to 4.
    /// </summary>
    public enum Class
    {
        None,
        Gunner = 1,
        Wizard = 2,
        Archer = 3,
        Thief = 4,
        Warrior = 1 << 10,

    }

    public enum Grade
    {
        None,
        Boss = 5,
    }

    /// <summary>
    /// HasBlood returns true for each non-None member.
    /// </summary>
    public enum Type
    {
        None,
        Human = 1,
        Zombie = 2,
        Worm = 3,
    }

    /// <summary>
    /// Per-unit stat block; applyStat stores a clone, and the HP setter changes that clone's HP
    /// while the unit lives.
    /// </summary>
    [Serializable]
    public class Stat
    {
        public Unit.Code Code;
        public int Level;
        public float MaxHP;
        public float HP;
        public float MinHP;
        public float MP;
        public int STR;
        public int INT;
        public int DEX;
        public float Damage;
        public float WeaponDamage;
        public float AttackSpeed;
        public float Range;
        public float Defense;
        public float Speed;
        public float RunSpeed;
        public float KnockBack;
        public int EXP;
        public int Gold;
        public List<Item.DropChance> DropItems = new List<Item.DropChance>();
        public Unit.Species Species;
        public Element Element;
        public Unit.Class Class;
        public Unit.Grade Grade;
        public Unit.Type Type;

        /// <summary>
        /// Copies every field one by one; DropItems gets new DropChance objects, so editing the
        /// clone's drop list leaves the source untouched.
        /// </summary>
        public Stat Clone()
        {
            Stat stat = new Stat();

            stat.Code = Code;
            stat.Level = this.Level;
            stat.MaxHP = this.MaxHP;
            stat.HP = this.HP;
            stat.MinHP = this.MinHP;
            stat.MP = this.MP;
            stat.STR = this.STR;
            stat.INT = this.INT;
            stat.DEX = this.DEX;
            stat.Damage = this.Damage;
            stat.WeaponDamage = this.WeaponDamage;
            stat.AttackSpeed = this.AttackSpeed;
            stat.Range = this.Range;
            stat.Defense = this.Defense;
            stat.Speed = this.Speed;
            stat.RunSpeed = this.RunSpeed;
            stat.KnockBack = this.KnockBack;
            stat.EXP = this.EXP;
            stat.Gold = this.Gold;
            stat.Species = this.Species;
            stat.Element = this.Element;
            stat.Class = this.Class;
            stat.Grade = this.Grade;
            stat.Type = this.Type;

            for (int i = 0; i < this.DropItems.Count; i++)
            {
                Item.DropChance copy = new Item.DropChance();
                copy.Chance = this.DropItems[i].Chance;
                copy.Code = this.DropItems[i].Code;
                stat.DropItems.Add(copy);
            }

            return stat;
        }
    }

    public class SpeciesStat
    {
        public Unit.Species Code;
        public float BaseHP;
        public float BaseMP;
        public int BaseEXP;
        public float FinalEXP;
        public int STR;
        public int INT;
        public int DEX;
        public Unit.Bonus Bonus;
    }

    public class ClassStat
    {
        public string MainStat;
        public float BonusHP;
        public float BonusMP;
        public Item.Code DefaultWeapon;
        public float HPPerStrOnLevelUp;
        public float MPPerIntOnLevelUp;
        public List<Skill.Code> DefaultSkills = new List<Skill.Code>();
    }

    #region Events & Listeners
    /// <summary>
    /// AwakePoolItem sets these to null, so a reused instance drops the subscribers from its
    /// previous use.
    /// </summary>
    public event System.Action OnJump;
    public event System.Action<Vector3> OnAttack;
    public event System.Action<Vector3> OnAim;
    #endregion

    public struct Bonus
    {
        public float Damage;
        public float AttackSpeed;
        public float Defense;
        public float Speed;
        public float KnockBack;
        public float EXP;
        public float Gold;
    }

    /// <summary>
    /// Pooled gauge owned while the unit is alive; the HP setter refreshes it only when it is not
    /// null.
    /// </summary>
    protected UIGauge hpGauge;
    int status;
    protected SkeletonAnimation spineAnimation;
    /// <summary>
    /// The unit's own copy from applyStat; HP, Level, Defense, Name and the other properties read
    /// from it.
    /// </summary>
    protected Unit.Stat stat;
    /// <summary>
    /// Filled lazily by whichever CollidersEnabled accessor runs first: the setter skips colliders
    /// on the Ragdoll layer, but the getter keeps all of them.
    /// </summary>
    protected Collider2D[] colliders;

    public Transform bodyBone;
    public static float KnockBackValue = .5f;

    /// <summary>
    /// True when the shadow is this object's child named "Shadow" and not a pooled one;
    /// releaseShadow uses it to choose between hiding and releasing.
    /// </summary>
    private bool isOwnShadow;
    private Shadow shadow;

    /// <summary>
    /// The running knockback tween, replaced by knockBack and killed by cancelKnockBack.
    /// </summary>
    private Tweener tweenKnockBack;
    /// <summary>
    /// Three-second fallback from onDie; OnCompleteDieAnimation kills it so onDead does not run
    /// from both paths.
    /// </summary>
    private Tween tweenDie;

    /// <summary>
    /// Velocity saved by onPause and written back by onResume.
    /// </summary>
    private Vector2 _pauseVelocity;
    protected int knockBackTweenID;
    /// <summary>
    /// Set when HP reaches 0 and by die, and cleared only by init.
    /// </summary>
    protected bool _isDying;

    #region PoolItem Attributes
    /// <summary>
    /// Pool entry point. Components are found first, the skeleton and tweens are reset before init
    /// and reset run, and the HP bar and shadow are attached last, after the position is settled.
    /// </summary>
    public void AwakePoolItem()
    {
        OnJump = null;
        OnAttack = null;
        OnAim = null;

        // The skeleton may sit on this object or on a child.
        spineAnimation = GetComponent<SkeletonAnimation>();
        if (spineAnimation == null)
        {
            spineAnimation = GetComponentInChildren<SkeletonAnimation>();
        }

        if (bodyBone == null)
        {
            bodyBone = transform.FindInChildren("Body");
        }

        // The flag remembers that the lookup was already tried, so a null ragdoll is not searched
        // for again on each reuse.
        if (!triedGetComponentRagDoll2D)
        {
            triedGetComponentRagDoll2D = true;
            ragdoll2D = GetComponent<SkeletonRagdoll2DEX>();
        }

        state = GetComponent<UnitState>();

        // Puts the skeleton back in its setup pose and recomputes bone transforms, so a reused
        // unit does not keep the pose from its previous use.
        spineAnimation.Skeleton.SetToSetupPose();
        spineAnimation.Skeleton.UpdateCache();
        spineAnimation.Skeleton.UpdateWorldTransform();
        spineAnimation.Skeleton.Update(0);

        // Removing before adding leaves exactly one handler, however many times the instance is
        // reused.
        spineAnimation.state.Event -= onSpineEvent;
        spineAnimation.state.Event += onSpineEvent;

        // Kills every tween whose id is this GameObject, including the knockback and death tweens,
        // so none left from the previous use can fire.
        DOTween.Kill(this.gameObject);
        onResetSpineAniamtion(null);
        init();
        reset();

        // Stop and start by name, so only one cooldown loop runs after reuse.
        StopCoroutine("coCoolDownUpdate");
        StartCoroutine("coCoolDownUpdate");
        GameMap.RegistPauseListener(onPause, onResume);

        createHPBar();
        createShadow();

        if (GameMap.Current != null)
        {
            transform.SetWorldY(GameMap.Current.getGround(transform.position.x));
        }

        // Buffs need their owner before anything can apply one.
        buff.owner = this;
        Alpha = 1;
    }

    /// <summary>
    /// Adds the Spine event handler again, removing it first so it cannot be added twice;
    /// AwakePoolItem calls it with null, and OnReleasePoolItem removes it from
    /// spineAnimation.OnReset.
    /// </summary>
    private void onResetSpineAniamtion(SkeletonRenderer skeletonRenderer)
    {
        spineAnimation.state.Event -= onSpineEvent;
        spineAnimation.state.Event += onSpineEvent;
    }

    /// <summary>
    /// Restores full alpha, turns colliders on, and binds each UnitState callback to this unit's
    /// virtual handlers. Plain assignment replaces earlier delegates, so subclass overrides receive
    /// the state changes.
    /// </summary>
    public virtual void reset()
    {
        spineAnimation.Skeleton.A = 1f;

        CollidersEnabled = true;

        if (state != null)
        {
            state.OnMoveEnter = onMoveStateEnter;
            state.OnMoveUpdate = onMoveStateUpdate;
            state.OnMoveExit = onMoveStateExit;

            state.OnJumpEnter = onJumpStateEnter;
            state.OnJumpUpdate = onJumpStateUpdate;
            state.OnJumpExit = onJumpStateExit;

            state.OnAttackEnter = onAttackStateEnter;
            state.OnAttackUpdate = onAttackStateUpdate;
            state.OnAttackExit = onAttackStateExit;

            state.OnAimEnter = onAimStateEnter;
            state.OnAimUpdate = onAimStateUpdate;
            state.OnAimExit = onAimStateExit;

            state.OnIdleEnter = onIdleStateEnter;
            state.OnIdleUpdate = onIdleStateUpdate;
            state.OnIdleExit = onIdleStateExit;
        }

        CollidersEnabled = true;
    }
    #endregion

    #region Faculty
    /// <summary>
    /// Freezes Spine through TimeScale 0, stores and zeroes the velocity, and pauses this object's
    /// tweens; onResume undoes each step.
    /// </summary>
    public virtual void onPause()
    {
        spineAnimation.state.TimeScale = 0;
        _pauseVelocity = rigidbody2D.velocity;
        rigidbody2D.velocity = Vector2.zero;
        DOTween.Pause(this.gameObject);
    }

    public virtual void onResume()
    {
        spineAnimation.state.TimeScale = 1;
        rigidbody2D.velocity = _pauseVelocity;
        DOTween.Play(this.gameObject);
    }
    #endregion

    /// <summary>
    /// Lowers skill cooldowns by each frame's deltaTime for the whole life of the coroutine.
    /// </summary>
    protected virtual IEnumerator coCoolDownUpdate()
    {
        while (true)
        {
            // Cooldowns freeze while the map is paused, also when the pause began during the
            // frame's yield, and resume on the next frame after unpause.
            while (GameMap.Pause)
                yield return null;
            yield return null;
            if (!GameMap.Pause)
                skill.reduceCoolDown(Time.deltaTime, true);
        }
    }

    /// <summary>
    /// Turns gravity on, clears the dying flag and snaps y to the map's ground height at the
    /// current x.
    /// </summary>
    public virtual void init()
    {
        UseGravity = true;
        _isDying = false;
        if ( GameMap.Current != null)
            transform.position = new Vector3(transform.position.x, GameMap.Current.getGround(transform.position.x), transform.position.z);
    }
    
    public virtual void attack(Vector2 direction)
    {
    }

    /// <summary>
    /// Tilts the body bone toward dir and flips it for leftward aims. For example, dir (2,1) gives
    /// y = (1/2)/5 = 0.1, which becomes -0.1 with offset 90; dir (-1,5) gives 5/5 = 1, clamped to
    /// 0.4, with offset -90. The clamp holds the slope between -0.7 and 0.4 before the sign change.
    /// </summary>
    public virtual void lookAtDirection(Vector3 dir)
    {
        bool flip = dir.x < 0;

        Vector3 lookDir = new Vector3(dir.x < 0 ? -1 : 1, 0);
        lookDir.y = Mathf.Clamp((dir.y / Mathf.Abs(dir.x)) / 5, -.7f, .4f);
        lookDir.y *= flip ? 1 : -1;

        bodyBone.LookAtDirection2D(lookDir, flip ? -90 : 90);

        if (OnAim != null)
            OnAim(dir);
    }

    public virtual void stopAiming()
    {
        if (state != null)
            state.Aiming = false;
    }

    /// <summary>
    /// Only the sign of direction.x counts, and zero counts as rightward; the speed always comes
    /// from SpeedAbility.
    /// </summary>
    public void move(Vector3 direction)
    {
        move(SpeedAbility * (direction.x < 0 ? -1 : 1));
    }

    /// <summary>
    /// Ignored while paused or knocked back. A speed of 0 leaves the horizontal velocity as it is
    /// but still marks the unit as moving.
    /// </summary>
    public virtual void move(float speed)
    {
        if (GameMap.Pause)
            return;

        if (state.KnockBacking)
            return;

        if (speed != 0)
        {
            rigidbody2D.velocity = new Vector2(speed, rigidbody2D.velocity.y);
        }

        if (state != null)
        {
            state.Moving = true;
        }
    }

    /// <summary>
    /// Zeroes only the horizontal velocity, so a fall or jump carries on. Idle is queued only while
    /// the unit is grounded and alive.
    /// </summary>
    public virtual void stopMove()
    {
        rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
        if (IsGround && HP > 0)
        {
            if (state.Attacking == false)
            {
                // With nothing playing on track 1, no Idle is queued in this branch.
                TrackEntry track = spineAnimation.state.GetCurrent(1);
                if (track != null)
                {
                    if (track.Animation.Name.Equals("Move") || track.Animation.Name.Equals("Jump") || (state.Attacking == false && state.Aiming == false && state.Jumping == false))
                    {
                        if (spineAnimation.skeleton.Data.FindAnimation("Idle") != null)
                        {
                            spineAnimation.AddAnimation("Idle", true, 0);
                        }
                    }
                }
            }
            else
            {
                if (spineAnimation.skeleton.Data.FindAnimation("Idle") != null)
                {
                    spineAnimation.AddAnimation("Idle", true, 0);
                }
            }
        }

        if (state != null)
        {
            state.Moving = false;
        }
    }

    public void jump()
    {
        jump(JumpAbility);
    }

    /// <summary>
    /// Writes the vertical velocity directly, replacing any fall speed, then clears IsGround and
    /// raises jumpCount before UnitState and the OnJump listeners are told.
    /// </summary>
    public override void jump(float value)
    {
        if (CanJump)
        {
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, value);

            if(spineAnimation.skeleton.Data.FindAnimation("Jump")!= null)
                spineAnimation.AddAnimation("Jump", true, 0);

            IsGround = false;
            jumpCount++;

            if (state != null)
            {
                state.Jumping = true;

            }

            if (OnJump != null)
                OnJump();
        }
    }

    /// <summary>
    /// Any horizontal velocity counts, knockback included.
    /// </summary>
    public bool IsMoving
    {
        get
        {
            return rigidbody2D.velocity.x != 0;
        }
    }

    /// <summary>
    /// Landing callback; Move is queued again only if the unit is alive, flagged as moving and
    /// still has horizontal speed.
    /// </summary>
    protected override void OnGround()
    {
        if (state.Moving && HP > 0)
        {
            if (rigidbody2D.velocity.x != 0)
            {
                spineAnimation.AddAnimation("Move", true, 0);
            }
        }
    }

    /// <summary>
    /// The body bone's local z rotation; it reads 0 and ignores writes when there is no bone.
    /// </summary>
    public float BodyAngle
    {
        get
        {
            if (bodyBone != null)
                return bodyBone.localEulerAngles.z;
            return 0;
        }
        set
        {
            if (bodyBone != null)
                bodyBone.localEulerAngles = new Vector3(bodyBone.localEulerAngles.x, bodyBone.localEulerAngles.y, value);
        }
    }

    #region Abilities
    /// <summary>
    /// Base speed 3, scaled down by the Slow buff and floored at 10%. Slow 0.25 gives 3 * 0.75 =
    /// 2.25; slow 0.95 gives max(0.05, 0.1) = 0.1, so 0.3.
    /// </summary>
    public virtual float SpeedAbility
    {
        get
        {
            return 3 * Mathf.Max(1 - buff[Option.Slow], 0.1f);
        }
    }
    #endregion

    #region Applyment
    /// <summary>
    /// Cloning keeps the shared template from being changed by HP updates; HP goes through the
    /// setter, which also refreshes the gauge.
    /// </summary>
    public virtual void applyStat(Unit.Stat stat)
    {
        this.stat = stat.Clone();
        HP = MaxHP;
    }
    #endregion

    #region Externals
    public string Name
    {
        get
        {
            // UpperToSpace runs on the enum member name and the result is upper-cased.
            return stat.Code.ToString().UpperToSpace().ToUpper();
        }
    }

    public virtual float HP
    {
        get
        {
            return stat.HP;
        }
        // Negative values become 0. Reaching 0 only sets _isDying; takeDamage is what calls die.
        set
        {
            if (value < 0)
                value = 0;
            stat.HP = value;
            if (stat.HP <= 0 && !_isDying)
            {
                _isDying = true;
            }

            if (hpGauge != null)
                hpGauge.set(MaxHP, stat.HP);
        }
    }
    public virtual float MaxHP
    {
        get
        {
            return stat.MaxHP;
        }
    }

    public virtual void addEXP(int value)
    {
    }

    public virtual int EXP
    {
        get
        {
            return stat.EXP;
        }
        set
        {
            stat.EXP = value;
        }
    }

    public virtual int Level
    {
        get
        {
            return stat.Level;
        }
    }

    public virtual float Defense
    {
        get
        {
            return stat.Defense;
        }
    }

    public virtual float HeadShotBonusDamage
    {
        get
        {
            return skill[Skill.Code.HeadShotDamage].TotalValue;
        }
    }

    /// <summary>
    /// For example, Damage 10 with AttackSpeed 1.5 gives 15.
    /// </summary>
    public virtual float WeaponDPS
    {
        get
        {
            return stat.Damage * stat.AttackSpeed;
        }
    }

    private bool triedGetComponentRagDoll2D;
    /// <summary>
    /// The getter reports the state of the first cached collider only.
    /// </summary>
    public bool CollidersEnabled
    {
        get
        {
            if (colliders == null)
            {
                colliders = transform.FindAllInChildren<Collider2D>(true);
            }

            if (colliders != null)
            {
                return colliders[0].enabled;
            }
            return false;
        }
        set
        {
            if (colliders == null)
            {
                // Colliders on the Ragdoll layer are left out, so toggling the body never turns
                // ragdoll parts on or off.
                Collider2D[] all = transform.FindAllInChildren<Collider2D>(true);
                List<Collider2D> list = new List<Collider2D>();
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i].gameObject.layer == Layer.Ragdoll)
                        continue;
                    list.Add(all[i]);
                }
                colliders = list.ToArray();
            }

            if (colliders != null)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i] != null)
                    {
                        colliders[i].enabled = value;
                    }
                }
            }
        }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Forwards each Spine event to every component on this GameObject that has a method with the
    /// event's name; an event named OnCompleteDieAnimation reaches OnCompleteDieAnimation(e). Names
    /// with no receiver are ignored.
    /// </summary>
    void onSpineEvent(AnimationState state, int trackIndex, Event e)
    {
        gameObject.SendMessage(e.Data.Name, e, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Empty hooks for subclasses.
    /// </summary>
    protected virtual void onAttackStart()
    {
    }
    protected virtual void onAttack()
    {
    }
    protected virtual void onAttackComplete()
    {
    }

    /// <summary>
    /// These handlers are bound to UnitState in reset; they are empty here for subclasses to
    /// override.
    /// </summary>
    protected virtual void onMoveStateEnter()
    { }

    protected virtual void onMoveStateUpdate()
    { }

    protected virtual void onMoveStateExit()
    { }

    protected virtual void onJumpStateEnter()
    { }

    protected virtual void onJumpStateUpdate()
    { }

    protected virtual void onJumpStateExit()
    { }

    protected virtual void onAttackStateEnter()
    { }

    protected virtual void onAttackStateUpdate()
    { }

    protected virtual void onAttackStateExit()
    { }

    protected virtual void onAimStateEnter()
    { }

    protected virtual void onAimStateUpdate()
    { }

    protected virtual void onAimStateExit()
    { }

    protected virtual void onIdleStateEnter()
    { }

    protected virtual void onIdleStateUpdate()
    { }

    protected virtual void onIdleStateExit()
    { }

    /// <summary>
    /// Subclasses call this to raise OnAttack for listeners.
    /// </summary>
    protected void onAttackEvent(Vector3 dir)
    {
        if (OnAttack != null)
            OnAttack(dir);
    }
    /// <summary>
    /// The shadow is released only when a ragdoll exists. A hit on a collider named "Head" picks
    /// the headshot animation and sound, and any other hit or no collider picks the normal death.
    /// The delayed call ignores time scale and carries this GameObject's id, so DOTween.Pause and
    /// Kill reach it.
    /// </summary>
    protected virtual void onDie()
    {
        if(ragdoll2D)
        {
            releaseShadow();
        }

        if (LastTakeDamage.collider != null)
        {
            if (LastTakeDamage.collider.name.Equals("Head"))
            {
                headShotAnimation();
                Audio.Play("HeadShot");
            }
            else
            {
                dieAniamtion();
                Audio.Play("MonsterDie");
            }
        }
        else
        {
            dieAniamtion();
            Audio.Play("MonsterDie");
        }

        releaseHPBar();

        tweenDie = DOVirtual.DelayedCall(3f, () =>
        {
            // Skips onDead if the object is no longer active by then.
            if (gameObject.activeSelf)
            {
                onDead();
            }
        }, true).SetId<Tween>(this.gameObject);
    }

    /// <summary>
    /// Releasing first means a repeated call does not leave a second gauge behind; the new one is
    /// parented at hudPosition and tinted red.
    /// </summary>
    protected virtual void createHPBar()
    {
        releaseHPBar();
        hpGauge = ObjectPool.Obtain("UIGauge").GetComponent<UIGauge>();
        hpGauge.transform.SetParent(transform);
        hpGauge.transform.localPosition = hudPosition;
        hpGauge.setColor(238, 67, 67, 255);
    }

    protected void releaseHPBar()
    {
        if (hpGauge != null)
        {
            ObjectPool.Release(hpGauge.gameObject);
        }
        hpGauge = null;
    }

    /// <summary>
    /// A pooled shadow gets autoSize, and either kind is bound to this transform through
    /// shadow.set.
    /// </summary>
    protected void createShadow()
    {
        if (shadow == null)
        {
            Transform findShadow = transform.FindChild("Shadow");
            // createShadow runs only while shadow is null. An owned shadow is hidden and nulled on
            // release, so it is found and shown again on pool reuse.
            if(findShadow != null)
            {
                isOwnShadow = true;
                shadow = findShadow.GetComponent<Shadow>();
                shadow.Alpha = 1;
            }
            else
            {
                isOwnShadow = false;
                shadow = ObjectPool.Obtain("Shadow").GetComponent<Shadow>();
                shadow.autoSize = true;
            }
            
            shadow.set(transform);
        }
    }

    /// <summary>
    /// A pooled shadow goes back to the pool and a child shadow is only hidden with alpha 0; both
    /// branches null the field so createShadow sets it up again.
    /// </summary>
    protected void releaseShadow()
    {
        if(!isOwnShadow)
        {
            if (shadow != null)
            {
                ObjectPool.Release(shadow.gameObject);
                shadow = null;
            }
        }
        else
        {
            shadow.Alpha = 0;
            shadow = null;
        }
    }

    /// <summary>
    /// Tries the skeleton's "Die" animation first, then the ragdoll with a random force between 0.8
    /// and 1.4 taken from the last hit, and otherwise logs an error.
    /// </summary>
    protected virtual void dieAniamtion()
    {
        if (spineAnimation != null && spineAnimation.skeleton.Data.FindAnimation("Die") != null)
        {
            spineAnimation.Play("Die");
        }
        else if(ragdoll2D != null)
        {
            spineAnimation.state.ClearTracks();
            ragdoll2D.EnabledRagdoll = true;
            ragdoll2D.AddForce(LastTakeDamage.hitPoint, LastTakeDamage.direction, MathUtil.random(.8f, 1.4f));
        }
        else
        {
            Log.Error("Could not find die animation : " + stat.Code);
        }
    }

    protected SkeletonRagdoll2DEX ragdoll2D;
    /// <summary>
    /// Tries the "HeadShot" animation, then the ragdoll with a weaker force and blood effects when
    /// the head split off, and otherwise plays "Die".
    /// </summary>
    protected virtual void headShotAnimation()
    {
        if (spineAnimation != null && spineAnimation.skeleton.Data.FindAnimation("HeadShot") != null)
        {
            spineAnimation.Play("HeadShot");
        }
        else if (ragdoll2D != null)
        {
            spineAnimation.state.ClearTracks();
            ragdoll2D.EnabledRagdoll = true;
            ragdoll2D.AddForce(LastTakeDamage.hitPoint, LastTakeDamage.direction, MathUtil.random(.6f, 1.2f), true);

            if (HasBlood && ragdoll2D.IsSplitHead && ragdoll2D.Head != null)
            {
                ObjectPool.Obtain("BloodFountain").GetComponent<Effect>().setFollow(ragdoll2D.Head, true).show(ragdoll2D.Head.position);
                ObjectPool.Obtain("BloodLarge").GetComponent<Effect>().show(ragdoll2D.Head.position);
            }
        }
        else
        {
            spineAnimation.Play("Die");
        }
    }
    /// <summary>
    /// The unit returns to the pool in the PingPongAlpha completion callback.
    /// </summary>
    protected virtual void onDead()
    {
        spineAnimation.PingPongAlpha(5, () =>
        {
            ObjectPool.Release(this.gameObject);
        },0.1f,0f);
    }

    public virtual void OnEventAnimation(Event e) { }
    public virtual void OnStartDieAnimation(Event e) { }
    /// <summary>
    /// Reached through the Spine event forwarding; it kills the fallback first so onDead runs once.
    /// </summary>
    public virtual void OnCompleteDieAnimation(Event e) {
        if (tweenDie != null) 
            tweenDie.Kill();
        onDead();
    }
    public virtual void OnPauseDieAnimation(Event e) { }
    public virtual void OnAudioAnimation(Event e) { }

    public virtual void OnStartAttackAnimation(Event e) { }
    public virtual void OnCompleteAttackAnimation(Event e) { }
    public virtual void OnHitAnimation(Event e) { }
    public virtual void OnHitReset(Event e) { }

    public virtual void OnStartMoveAnimation(Event e) { }
    public virtual void OnCompleteMoveAnimation(Event e) { }

    public virtual void OnAttachBuff(Buff buff) { }

    /// <summary>
    /// Obtains a pooled object named after the skill code. An active skill gets this unit as Owner,
    /// and anything else is just placed at the unit. The cooldown is filled in both cases.
    /// </summary>
    public virtual GameObject doSkill(Skill.Code code)
    {
        GameObject go = ObjectPool.Obtain(code.ToString());
        IActiveSkill skillAttacker = go.GetComponent(typeof(IActiveSkill)) as IActiveSkill;
        if (skillAttacker != null)
        {
            skillAttacker.Owner = this;
        }
        else
        {
            go.transform.position = transform.position;
        }
        skill.fillLeftCoolDown(code);
        return go;
    }


    /// <summary>
    /// The most recent hit; onDie and the death animations read its collider, hitPoint and
    /// direction.
    /// </summary>
    private Damage _damage = new Damage();

    public Damage LastTakeDamage
    {
        get
        {
            return _damage;
        }
        set
        {
            _damage = value;
        }
    }
    #endregion

    /// <summary>
    /// Per-unit lookup tables indexed by skill code and option; buff.owner is set in AwakePoolItem.
    /// </summary>
    public CachedSkill skill = new CachedSkill();
    public CachedItemOption item = new CachedItemOption();
    public CachedBuff buff = new CachedBuff();

    /// <summary>
    /// The skill and item critical chances are added and scaled by 100; 0.05 and 0.1 give 15.
    /// </summary>
    public virtual bool diceCritical()
    {
        return MathUtil.Chance((skill[Skill.Code.Critical].TotalValue + item[Option.CriticalChance]) * 100);
    }

    /// <summary>
    /// Returns the HP actually removed. For example, 20 damage that crits becomes 40, and against
    /// 30 HP it is cut to 30, so HP reaches 0, die runs and the HUD shows 30. Under Undead the
    /// result is 0 and no text is shown.
    /// </summary>
    public virtual float takeDamage(Damage damage)
    {
        //대미지 크리티컬
        damage.isCritical = damage.attacker.diceCritical();
        if (damage.isCritical)
        {
            damage.value = damage.value * 2;
        }

        //불사
        bool hasUndead = buff.has(Buff.Undead);
        if (hasUndead)
        {
            damage.value = 0;
        }

        LastTakeDamage = damage;

        //최종적으로 들을 대미지
        float finalDamage = damage.value;
        // Without Undead, a hit always takes at least 1 HP.
        if (finalDamage <= 0 && !hasUndead)
        {
            finalDamage = 1;
        }

        // Overkill is cut to the remaining HP, so a unit at 0 takes 0.
        if (HP < finalDamage)
        {
            finalDamage = HP;
        }

        // The HP setter clamps at 0 and sets _isDying, so die() runs here on the killing hit only:
        // a unit already at 0 HP takes 0 damage and does not die again.
        HP -= finalDamage;
        if (0 < finalDamage && HP <= 0)
        {
            die();
        }

        if (0 < finalDamage)
        {
            // Damage text appears at hudPosition above the unit; crits get a larger scale tween
            // and a darker red.
            UIHudText hud = UIHudText.Show((int)finalDamage, (Vector2)this.transform.position + hudPosition, transform.position.y + hudPosition.y + 0.5f, 0.5f, true)
               .setColor(249, 83, 83, 255);

            if (damage.isCritical)
            {
                hud.addScaleTween(1.5f).setColor(223, 0, 0, 255);
            }
        }

        return finalDamage;
    }

    /// <summary>
    /// False when stat is null or Type is None.
    /// </summary>
    public bool HasBlood
    {
        get
        {
            if (stat != null)
            {
                switch (stat.Type)
                {
                    case Type.Human:
                    case Type.Zombie:
                    case Type.Worm:
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Tweens the horizontal velocity from meter down to 0 over |meter|/2 seconds; meter 4 starts
    /// at 4 units/s and stops after 2 s.
    /// </summary>
    public virtual void knockBack(float meter)
    {
        // A running knockback is killed without its OnComplete, so KnockBacking stays true until
        // the new tween ends. When meter is 0 it is completed instead, which clears KnockBacking.
        if (tweenKnockBack != null && tweenKnockBack.IsPlaying())
            tweenKnockBack.Kill(meter == 0);

        if (meter != 0)
        {
            float totalMovedLength = 0;
            // While this is set, move() does nothing.
            state.KnockBacking = true;

            tweenKnockBack = DOTween.To((value) =>
            {
                totalMovedLength += value;
                Vector2 vec = rigidbody2D.velocity;
                vec.x = value;
                rigidbody2D.velocity = vec;

                // The unit faces against the push: a negative meter pushes left and faces Right.
                Direction = meter < 0 ? Unit.Right : Unit.Left;
            }, meter, 0, Mathf.Abs(meter) /2f)
            .OnComplete(() =>
            {
                state.KnockBacking = false;
                onCompleteKnockBack();
            }).SetId<Tweener>(this.gameObject);
        }
    }

    /// <summary>
    /// Kills without completing, so onCompleteKnockBack is not called; KnockBacking is cleared here
    /// instead.
    /// </summary>
    public virtual void cancelKnockBack()
    {
        if (tweenKnockBack != null && tweenKnockBack.IsPlaying())
            tweenKnockBack.Kill();

        state.KnockBacking = false;
    }

    protected virtual void onCompleteKnockBack()
    {

    }

    /// <summary>
    /// Colliders go off before onDie, so the dead unit takes no further hits; buffs are cleared and
    /// GameMap is told after the death visuals start.
    /// </summary>
    public void die()
    {
        _isDying = true;
        CollidersEnabled = false;

        onDie();
        buff.removeAll();
        GameMap.OnDeadUnit(this);
    }
  
    public virtual void release()
    {
        OnReleasePoolItem();
    }

    /// <summary>
    /// Returns the gauge, removes the OnReset handler, resets the ragdoll and clears buffs.
    /// </summary>
    public virtual void OnReleasePoolItem()
    {
        releaseHPBar();
        spineAnimation.OnReset -= onResetSpineAniamtion;
        if(ragdoll2D != null)
        {
            ragdoll2D.reset();
        }
        buff.removeAll();
    }
    
    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }

    public Transform Transform
    {
        get
        {
            return transform;
        }
    }

    /// <summary>
    /// The first collider that is not a head; if all are heads, the first one.
    /// </summary>
    public UnityEngine.Collider2D BodyCollider
    {
        get
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                if (!colliders[i].IsHead())
                {
                    return colliders[i];
                }
            }
            return colliders[0];
        }
    }

    /// <summary>
    /// Local offset for the HP gauge and the damage text.
    /// </summary>
    [SerializeField]
    public Vector2 hudPosition;

    /// <summary>
    /// Skeleton alpha; AwakePoolItem sets it back to 1.
    /// </summary>
    public float Alpha
    {
        get
        {
            return spineAnimation.skeleton.A;
        }
        set
        {
            spineAnimation.skeleton.A = value;
        }
    }
}

/*
 * Drives an enemy unit that chases the player through a FollowPlayer component and picks attacks
 * by playing Spine animations. init resets stats, cooldowns and abilities, and restarts the coAI
 * coroutine, which counts down run, dash and jump-attack cooldowns each frame. FixedUpdate counts
 * down the post-attack delay and calls AttackUpdate, which starts Dash, JumpAttack or Attack
 * animations. Animation events (OnStartAttackAnimation, OnEventAnimation,
 * OnCompleteAttackAnimation) then switch state.Attacking, following and movement on and off.
 * takeDamage scales incoming damage and awards EXP, and onDie drops gold and items, then raises
 * OnDie. The static Boss field holds the most recent boss-grade monster.
 */
using UnityEngine;
using System.Collections;
using Spine;
using DG.Tweening;
using Event = Spine.Event;

public class Monster : Unit
{
    /// <summary>
    /// Raised at the end of applyStat, after stats and the Boss reference are set.
    /// </summary>
    public static event System.Action<Monster> OnGeneration;

    /// <summary>
    /// Raised last in onDie, after the drops and the death sound.
    /// </summary>
    public static event System.Action<Monster> OnDie;

    /// <summary>
    /// Set by applyStat and by takeDamage for Boss-grade monsters. onDie clears it only when it
    /// still refers to the dying monster.
    /// </summary>
    public static Monster Boss;

    public string dieAudioName;
    public string hitAudioName;

    /// <summary>
    /// FixedUpdate counts it down and floors it at 0, and OnCompleteAttackAnimation sets it to
    /// stat.AttackSpeed. AttackUpdate returns at once while it is positive.
    /// </summary>
    protected float leftAttackDelay;    // 한 공격을 끝낸 다음 몇 초 이후에 공격 대기 시간

    /// <summary>
    /// init sets this to true and onDie sets it to false. While it is false, FixedUpdate skips base
    /// physics, the attack delay and AttackUpdate.
    /// </summary>
    protected bool enablePhysics;

    protected FollowPlayer _followPlayer;

    // 이동 격발인지 체크
    protected bool isMovingShot;

    /// <summary>
    /// Distance to the player at or under which AttackUpdate may start the Dash animation.
    /// </summary>
    public float dashRange;

    public override void init()
    {
        base.init();

        if (stat == null)
        {
            // The stat lookup key is the object name with "(Clone)" removed, so "Orc(Clone)" is
            // parsed as the Unit.Code "Orc".
            stat = UnitInfo.GetInfo(gameObject.name.Replace("(Clone)", string.Empty).TryParse<Unit.Code>()).Clone();
        }

        if (ragdoll2D != null)
        {
            ragdoll2D.ragdollParent.SetActive(false);
        }

        _followPlayer = GetComponent<FollowPlayer>();

        // Units whose skeleton has an "OnStartMoveAnimation" event take their motion from
        // animation events, so FollowPlayer is left off for them.
        IsSyncMovingUnit = spineAnimation.skeleton.Data.FindEvent("OnStartMoveAnimation") != null;

        if (IsSyncMovingUnit)
        {
            // The tiny speed only carries a sign: with PlayerDirection 1 it is -0.001. Its
            // magnitude rounds to 0, so FixedUpdate still reports not moving.
            move(_followPlayer.PlayerDirection * -0.001f);
        }
        else
        {
            FollowPlayer = true;
        }

        spineAnimation.Play("Move", true, true);
        spineAnimation.timeScale = 1f;

        // Jump-attack tweens use this GameObject as their id. Killing them without completing them
        // stops any leftover path motion before the unit starts again.
        DOTween.Kill(gameObject, false);

        enablePhysics = true;

        // Stopping first means that repeated init calls leave a single coAI running.
        StopCoroutine("coAI");
        StartCoroutine("coAI");

        // Abilities depend on which animations the skeleton contains, so a monster without a
        // "Dash" animation never dashes.
        _canDash = spineAnimation.HasAnimation("Dash");
        _canRun = spineAnimation.HasAnimation("Run");
        _canJumpAttack = spineAnimation.HasAnimation("JumpAttack");

        // Zeroed cooldowns let coAI start a run on its first unpaused frame, and let AttackUpdate
        // try a dash or jump attack straight away.
        _leftRunCoolTime = 0f;
        _leftDashCoolTime = 0f;
        _leftRunningTime = 0f;
        _leftJumpAttackCoolTime = 0f;

        _isRunning = false;
        _isDashing = false;
        _isJumpAttacking = false;

        state.Attacking = false;
    }

    protected override void FixedUpdate()
    {
        if (GameMap.Pause)
        {
            return;
        }

        if (!enablePhysics)
        {
            return;
        }

        base.FixedUpdate();

        leftAttackDelay -= Time.fixedDeltaTime;
        leftAttackDelay = Mathf.Max(0, leftAttackDelay);

        // Rounding treats small speeds as standing still: -0.4 rounds to 0, while 0.6 rounds to 1
        // and counts as moving.
        if (Mathf.Round(rigidbody2D.velocity.x) == 0f)
        {
            state.Moving = false;
        }
        else
        {
            state.Moving = true;
        }

        // Attacks are only considered while both the player and this monster are alive.
        if (GameMap.Player != null && 0 < GameMap.Player.HP && 0 < HP)
        {
            AttackUpdate();
        }
    }

    /// <summary>
    /// Dash has priority. The jump attack is only checked when the dash cooldown is still running
    /// or the unit cannot dash. A ready dash with the player out of dashRange therefore blocks the
    /// jump attack that frame, but the basic attack is still checked.
    /// </summary>
    protected virtual void AttackUpdate()
    {
        // 딜레이 시간이 다 지나야 공격을 시도한다.
        if (0f < leftAttackDelay)
        {
            return;
        }

        bool executeSkill = false;

        if (_leftDashCoolTime <= 0f && _canDash)
        {
            float d = Vector2.Distance(GameMap.Player.transform.position, transform.position);
            if (d <= dashRange && state.Attacking == false)
            {
                state.Attacking = true;
                // Clearing track 1 and resetting to the setup pose makes the one-shot skill
                // animation start from a clean skeleton.
                spineAnimation.state.ClearTrack(1);
                spineAnimation.skeleton.SetToSetupPose();
                spineAnimation.Play("Dash", false, true);
                // coAI counts this cooldown down with frame time, so the next dash comes 3.5 to 6
                // seconds later.
                _leftDashCoolTime = MathUtil.random(3.5f, 6f);
                executeSkill = true;
            }
        }
        else if (_leftJumpAttackCoolTime <= 0f && _canJumpAttack)
        {
            float d = Vector2.Distance(GameMap.Player.transform.position, transform.position);
            // The jump attack uses a fixed reach of 10 units rather than dashRange.
            if (d <= 10f && state.Attacking == false)
            {
                state.Attacking = true;
                spineAnimation.state.ClearTrack(1);
                spineAnimation.skeleton.SetToSetupPose();
                spineAnimation.Play("JumpAttack", false, true);
                _leftJumpAttackCoolTime = MathUtil.random(3.5f, 6f);
                executeSkill = true;
            }
        }


        if (!executeSkill)
        {
            float distance = Vector2.Distance(GameMap.Player.transform.position, transform.position);
            // The reach is rerolled on every check. With Range 5, the player must be within some
            // value between 4 and 5. Skeletons without an "Attack" animation never start a basic
            // attack.
            if (distance <= stat.Range * MathUtil.random(0.8f, 1f) && state.Attacking == false && spineAnimation.Skeleton.Data.FindAnimation("Attack") != null)
            {
                state.Attacking = true;
                spineAnimation.state.ClearTrack(1);
                spineAnimation.skeleton.SetToSetupPose();
                spineAnimation.Play("Attack", false, true);
            }
        }
    }

    protected virtual void Update()
    {
        // Keeps the HP gauge drawn at the same sorting index as the skeleton.
        if(hpGauge != null && spineAnimation.localOrderIndex != hpGauge.sortingOrder.index)
        {
            hpGauge.sortingOrder.index = spineAnimation.localOrderIndex;
        }

        // While slowed, the follow component is forced to update every frame.
        if (buff.has(Buff.Slow))
        {
            _followPlayer.ForcedUpdate();
        }
    }

    /// <summary>
    /// Frame-based timer loop for running. A run starts when the run cooldown expires and no attack
    /// is in progress. The run lasts 2 to 3 seconds, and the next run is scheduled 4 to 6 seconds
    /// after its start. For example, with a cooldown of 5 and a run time of 2.5, the monster runs
    /// 2.5 seconds, then walks 2.5 seconds.
    /// </summary>
    IEnumerator coAI()
    {   
        while(true)
        {
            while(GameMap.Pause)
            {
                yield return null;
            }

            // Cooldowns are counted down with Time.deltaTime after each frame yield, so they
            // advance in real frame time; a pause that began during the yield skips the frame.
            yield return null;
            if (GameMap.Pause)
            {
                continue;
            }

            _leftRunCoolTime -= Time.deltaTime;
            _leftDashCoolTime -= Time.deltaTime;
            _leftJumpAttackCoolTime -= Time.deltaTime;

            // 달리기 쿨타임이 되면 달린다
            if (_leftRunCoolTime <= 0f && state.Attacking == false)
            {
                _followPlayer.ForcedUpdate();
                _isRunning = true;
                _leftRunCoolTime = MathUtil.random(4f, 6f);
                _leftRunningTime = MathUtil.random(2f, 3f);
            }



            // Following is refreshed once when a run ends, and only if no attack has taken over.
            bool needFollowForcedUpdate = false;
            // 달리는 중일때
            if (_isRunning)
            {
                _leftRunningTime -= Time.deltaTime;

                if (_leftRunningTime <= 0f)
                {
                    _isRunning = false;

                    if (state.Attacking == false)
                    {
                        needFollowForcedUpdate = true;
                    }
                }
            }

            if (needFollowForcedUpdate)
            {
                _followPlayer.ForcedUpdate();
            }
        }
    }

    public override float takeDamage(Damage damage)
    {
        // Headshots multiply damage by 2 plus the attacker's HeadShotDamage skill. For example, 10
        // damage with a 0.5 bonus becomes 25.
        if (damage.collider.gameObject.layer == Layer.MonsterHead)
        {
            damage.value *= 2 + damage.attacker.skill[Skill.Code.HeadShotDamage].TotalValue;
        }

        if (damage.collider.gameObject.layer == Layer.MonsterArmor)
        {
            damage.value /= 2f;
        }

        // Defense removes a fraction of the damage: 20 damage with Defense 0.25 leaves 15.
        damage.value = damage.value - damage.value * stat.Defense;
        float value = base.takeDamage(damage);

        // EXP goes to a living attacker when this hit did positive damage and left the monster
        // dying or at 0 HP.
        if (0 < damage.attacker.HP && 0 < value && (_isDying || 0 >= HP))
        {
            damage.attacker.addEXP(stat.EXP);
        }

        float knockBack = KnockBackValue * stat.KnockBack * (1f + damage.knockBackPercent);
        // The push is positive when the attacker stands left of the monster. An attacker at x = 2
        // hitting a monster at x = 5 pushes it toward +x.
        this.knockBack(knockBack * (damage.attacker.transform.position.x < transform.position.x ? 1 : -1));

        if (stat.Grade == Unit.Grade.Boss)
        {
            Boss = this;
        }

        if (!string.IsNullOrEmpty(hitAudioName))
        {
            Audio.Play(hitAudioName);
        }
        else
        {
            Audio.Play("MonsterHit");
        }

        // The HPSteal item option heals the attacker by a flat amount per hit, whatever damage was
        // dealt.
        float steal = damage.attacker.item[Option.HPSteal];
        if (steal > 0)
        {
            damage.attacker.HP += steal;
        }

        return value;
    }

    /// <summary>
    /// After knockback ends, a living monster re-aims its follow movement.
    /// </summary>
    protected override void onCompleteKnockBack()
    {
        if (HP > 0)
        {
            _followPlayer.ForcedUpdate();
        }
    }

    /// <summary>
    /// Order of steps: base death handling, stop following, and zero horizontal speed while keeping
    /// vertical speed so the body can still fall. Then clear Boss, drop loot, disable physics
    /// updates, play the death sound, and finally raise OnDie.
    /// </summary>
    protected override void onDie()
    {
        base.onDie();

        FollowPlayer = false;
        rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);

        if (this == Boss)
        {
            Boss = null;
        }

        dropGold(stat.Gold);
        dropItem();

        enablePhysics = false;

        if (!string.IsNullOrEmpty(dieAudioName))
        {
            Audio.Play(dieAudioName);
        }
        else
        {
            Audio.Play("MonsterDie");
        }

        if (OnDie != null)
        {
            OnDie(this);
        }
    }

    protected void dropGold(int value)
    {
        // BonusGold comes from the last attacker cast to PlayerBase. For example, 100 gold with a
        // 0.25 bonus gives 125.
        value = Mathf.RoundToInt(value * (1f + ((PlayerBase)LastTakeDamage.attacker).BonusGold));

        int remainder = value;

        Vector3 pos = base.transform.position;
        pos.y += 0.5f;

        // Greedy split in Gold.Types order. If Types were {100, 10, 1}, then 237 would drop 2×100,
        // 3×10 and 7×1. Anything left over after the last type is not dropped.
        for (int i = 0; i < Gold.Types.Length; i++)
        {
            int goldNum = remainder / Gold.Types[i];
            remainder = remainder % Gold.Types[i];

            for (int j = 0; j < goldNum; j++)
            {
                Gold gold = ObjectPool.Obtain("Gold", null).GetComponent<Gold>();

                gold.Value = Gold.Types[i];
                gold.velocityX = MathUtil.random(-1f, 1f);
                gold.velocityY = MathUtil.random(5f, 10f);

                gold.transform.position = pos;
            }
        }
    }

    protected void dropItem()
    {
        // Each entry is rolled on its own, so one death can drop several items or none.
        for (int i = 0; i < stat.DropItems.Count; i++)
        {
            if (MathUtil.Chance(stat.DropItems[i].Chance))
            {
                dropItem(stat.DropItems[i].Code);
            }
        }
    }

    protected void dropItem(Item.Code code)
    {
        FieldItem fieldItem = ObjectPool.Obtain("FieldItem", null).GetComponent<FieldItem>();
        fieldItem.transform.position = transform.position;
        fieldItem.Code = code;
        fieldItem.velocityX = MathUtil.random(-1f, 1f);
        fieldItem.velocityY = MathUtil.random(5f, 10f);
    }

    public override float SpeedAbility
    {
        get
        {
            // Slow cuts speed, but never below 10%. Slow 0.3 gives 70% of stat.Speed, and Slow 1.2
            // gives the 10% floor.
            return stat.Speed * Mathf.Max(0.1f, 1f - buff[Option.Slow]);
        }
    }

    protected override void onMoveStateEnter()
    {
        spineAnimation.Play("Move", true, false);
    }

    /// <summary>
    /// Fetches the FollowPlayer component lazily. Reading gives false and writing does nothing when
    /// the component is absent.
    /// </summary>
    protected bool FollowPlayer
    {
        get
        {
            if (_followPlayer == null)
            {
                _followPlayer = GetComponent<FollowPlayer>();
            }

            if (_followPlayer != null)
            {
                return _followPlayer.Enabled;
            }

            return false;
        }
        set
        {
            if (_followPlayer == null)
            {
                _followPlayer = GetComponent<FollowPlayer>();
            }

            if (_followPlayer != null)
            {
                _followPlayer.Enabled = value;
            }
        }
    }

    protected int PlayerDirection
    {
        get
        {
            return _followPlayer.PlayerDirection;
        }
    }

    public virtual float Damage
    {
        get
        {
            // During a dash, stat.Damage is multiplied by stat.WeaponDamage. MonsterWeapon
            // multiplies by WeaponDamage again, so with Damage 10 and WeaponDamage 1.5 a weapon
            // hit deals 15 normally and 22.5 while dashing.
            return stat.Damage * (_isDashing ? stat.WeaponDamage : 1f);
        }
    }

    public float WeaponDamage
    {
        get
        {
            return stat.WeaponDamage;
        }
    }

    public bool IsBoss
    {
        get
        {
            return stat.Grade == Unit.Grade.Boss;
        }
    }

    public bool IsSyncMovingUnit
    {
        get;
        set;
    }

    public override bool diceCritical()
    {
        // Monsters never roll critical hits.
        return false;
    }

    public override void applyStat(Unit.Stat stat)
    {
        base.applyStat(stat);

        // A boss-grade stat releases the unit's HP bar and becomes the static Boss before
        // listeners are told of the new monster.
        if (stat.Grade == Unit.Grade.Boss)
        {
            releaseHPBar();
            Boss = this;
        }

        if (OnGeneration != null)
        {
            OnGeneration(this);
        }
    }

    public override void OnAudioAnimation(Event e)
    {
        // The event's string is the sound name, with line breaks removed.
        Audio.Play(e.String.Replace("\n", string.Empty));
    }

    // 공격 애니메이션을 시작할 때 호출됨.
    public override void OnStartAttackAnimation(Event e)
    {
        state.Attacking = true;
        FollowPlayer = false;
        // An event string of "MovingShot" keeps the unit's current motion, and move() then ignores
        // calls until the attack ends. Any other string stops the unit.
        isMovingShot = e.String.Equals("MovingShot");
        if (!isMovingShot)
        {
            stopMove();
        }
    }

    // 이것도 아마 공격 애니메이션에 들어가 있을텐데...
    public override void OnCompleteAttackAnimation(Event e)
    {
        state.Attacking = false;
        // Normal units resume following and the looping Move animation. Sync-moving units only get
        // a direction-carrying near-zero move.
        if (!IsSyncMovingUnit)
        {
            FollowPlayer = true;
            spineAnimation.Play("Move", true, true);
        }
        else
        {
            // 스피드로서 방향을 얻는다
            move(_followPlayer.PlayerDirection * -0.001f);
        }

        // Starts the wait before the next attack. FixedUpdate counts it down in seconds.
        leftAttackDelay = stat.AttackSpeed;

        _isRunning = false;
        // Ending an attack cancels any run and brings the next run forward to 1.5 to 3 seconds.
        _leftRunCoolTime = MathUtil.random(1.5f, 3f);
    }

    public override void OnHitAnimation(Event e)
    {

    }

    public override void OnHitReset(Event e)
    {

    }

    /// <summary>
    /// For sync-moving units, the animation event cancels knockback and moves at stat.Speed toward
    /// the player. Following stays off so it does not override this speed.
    /// </summary>
    protected virtual void OnStartMoveAnimation()
    {
        cancelKnockBack();
        move(stat.Speed * _followPlayer.PlayerDirection);
        FollowPlayer = false;
    }

    protected virtual void OnCompleteMoveAnimation()
    {
        // The motion stops when the move animation signals completion, and following stays off.
        stopMove();
        FollowPlayer = false;
    }

    public override void OnEventAnimation(Event e)
    {
        base.OnEventAnimation(e);

        // Dash events arrive in the order DashReady, DashStart, DashStop, DashComplete. While
        // _isDashing is true, move() ignores calls, so only DashStart changes the velocity.
        if (e.String.Equals("DashReady"))
        {
            _isDashing = true;
            state.Attacking = true;
            stopMove();
        }
        else if (e.String.Equals("DashStart"))
        {
            // The event's Int is a percentage of stat.Speed, with 0 meaning 6×. For example, Int
            // 450 gives 4.5 × Speed toward the player.
            float mul = e.Int == 0 ? 6f : e.Int / 100f;
            rigidbody2D.velocity = new Vector2(stat.Speed * mul * _followPlayer.PlayerDirection, rigidbody2D.velocity.y);
        }
        else if (e.String.Equals("DashStop"))
        {
            stopMove();
        }
        else if (e.String.Equals("DashComplete"))
        {
            _isDashing = false;
            state.Attacking = false;
            _followPlayer.ForcedUpdate();
        }


        // Every event whose string contains "JumpAttack" goes to updateJumpAttack.
        if(e.String.Contains("JumpAttack"))
        {
            updateJumpAttack(e);
        }


    }


    /// <summary>
    /// Kept so the wait events can check whether each half of the jump is still moving.
    /// </summary>
    Tween tweenJumpAttackDown;
    Tween tweenJumpAttackUp;
    /// <summary>
    /// Handles jump-attack events in the order Ready, Start, WaitFalling, WaitGround, Complete.
    /// Start tweens the body along an up path, then a down path. The wait events freeze the
    /// animation (timeScale 0) while the matching tween plays, and the tween completions plus a
    /// delayed call set timeScale back to 1.
    /// </summary>
    private void updateJumpAttack(Event e)
    {
        if(e.String.Equals("JumpAttackReady"))
        {
            _isJumpAttacking = true;
            state.Attacking = true;
            stopMove();
        }
        else if(e.String.Equals("JumpAttackStart"))
        {
            float distanceX = Extensions.DistanceX(transform.position, GameMap.Player.transform.position);
            // Players more than 14 units away horizontally get no tween, so the unit jumps in
            // place.
            if(14f >= distanceX)
            {
                // Total flight time is distance/10 clamped to 0.65 to 0.9 seconds. A distance of 8
                // gives 0.8, split into 0.4 up and 0.4 down. A distance of 4 gives 0.65.
                float tweenTime = Mathf.Clamp(distanceX / 10f, 0.65f, .9f);

                Vector3 jumpEnd = transform.position;
                // Example with the monster at x = 0, the player at (8, 0) and Direction.x = 1: the
                // up path runs (0, y), (1.33, 2), (4, 3), and the down path runs (6.67, 2), (6.5,
                // 0), landing 1.5 units short of the player.
                jumpEnd.x = transform.position.x + distanceX / 2f * Direction.x;
                jumpEnd.y = GameMap.Player.transform.position.y + 3f;

                Vector3[] upPath = new Vector3[] {
                    transform.position,
                    new Vector3(transform.position.x + distanceX / 6f * Direction.x, GameMap.Player.transform.position.y + 2f),
                    jumpEnd,
                };


                Vector3[] downPath = new Vector3[]  {
                    new Vector3(GameMap.Player.transform.position.x - distanceX / 6f * Direction.x, GameMap.Player.transform.position.y + 2f),
                    new Vector3(GameMap.Player.transform.position.x - Direction.x * 1.5f, GameMap.Player.transform.position.y),
                };

                tweenJumpAttackUp = transform.DOPath(
                    upPath,
                    tweenTime / 2f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetId(this.gameObject).OnComplete(() =>
                    {
                        spineAnimation.timeScale = 1f;
                        // The down tween is created only when the up tween finishes, so the two
                        // halves play one after the other.
                        tweenJumpAttackUp.Kill(false);

                        


                        tweenJumpAttackDown = transform.DOPath(
                            downPath,
                            tweenTime / 2f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetId(this.gameObject).OnComplete(() =>
                            {
                                spineAnimation.timeScale = 1f;
                                tweenJumpAttackDown.Kill(false);
                            });
                    });

                
                // Sets timeScale back to 1 just before the planned landing, in case the animation
                // is still frozen.
                DOVirtual.DelayedCall(tweenTime - 0.1f, () =>
                    {
                        spineAnimation.timeScale = 1f;
                    });
            }
        }
        else if (e.String.Equals("JumpAttackWaitFalling"))
        {
            if((tweenJumpAttackUp != null) && (tweenJumpAttackUp.IsPlaying()))
            {
                spineAnimation.timeScale = 0;
            }
        }
        else if (e.String.Equals("JumpAttackWaitGround"))
        {
            if ((tweenJumpAttackDown != null) && (tweenJumpAttackDown.IsPlaying()))
            {
                spineAnimation.timeScale = 0;
            }
        }
        else if (e.String.Equals("JumpAttackComplete"))
        {
            // Ending the jump attack frees the unit to attack again and refreshes following.
            _isJumpAttacking = false;
            state.Attacking = false;
            _followPlayer.ForcedUpdate();
        }

        Debug.Log(e.String);
    }


    /// <summary>
    /// Filled in by init from the animations the skeleton contains.
    /// </summary>
    bool _canDash;
    bool _canRun;
    bool _canJumpAttack;

    /// <summary>
    /// Cooldowns in seconds, counted down by coAI. Zero or below means ready.
    /// </summary>
    float _leftRunCoolTime;
    float _leftDashCoolTime;
    float _leftRunningTime;
    float _leftJumpAttackCoolTime;

    /// <summary>
    /// _isDashing blocks move(), and _isRunning raises the speed inside move().
    /// </summary>
    bool _isRunning;
    bool _isDashing;
    bool _isJumpAttacking;

    public override void move(float speed)
    {
        // Moves are ignored during a moving-shot attack, during a dash, and at 0 HP.
        if ((state.Attacking && isMovingShot) ||
            _isDashing ||
            HP <= 0)
        {
            return;
        }

        // 이동 물리 처리는 부모한테 위임해버린다
        base.move(speed);

        if (_canRun)
        {
            // 한프레임에서 !_isRunning -> _isRunning이러면 Attack때 들어갔다가 Moving으로 나와버린다
            if (speed != 0)
                rigidbody2D.velocity = new Vector2(speed * ((_isRunning) ? Mathf.Max(stat.RunSpeed, 2f) : 1f), rigidbody2D.velocity.y);

            if (_isRunning)
            {
                // Run starts only when it is not already playing, so its loop is not restarted
                // every call.
                if (!state.Attacking && spineAnimation.HasAnimation("Run") && !spineAnimation.IsPlaying("Run"))
                {
                    spineAnimation.Play("Run", true, true);
                }
            }
            else
            {
                spineAnimation.Play("Move", true, false);
            }
        }
    }

    public override void OnAttachBuff(Buff buff)
    {
        base.OnAttachBuff(buff);

        // Bosses drop Slow as soon as it is attached.
        if (stat.Grade == Unit.Grade.Boss)
        {
            if (buff == Buff.Slow)
            {
                this.buff.remove(buff);
            }
        }
    }
}

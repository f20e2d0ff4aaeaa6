/*
 * Registers itself as GameMap.Player and binds a CharacterData record. It derives stats from
 * species and class tables, skills, item options and buffs: HP, MP, damage, dodge, defense and the
 * experience curve. It also drives the Spine bones, animations, equipped weapon, pet and sounds.
 * linkData has to run before most getters, because they read data and the cached species and
 * class. init resets bone modes and tweens, and it restarts a recovery coroutine that waits for
 * data. Incoming hits go through takeDamage, which applies invisibility, magic armor, dodge and
 * defense before handing off to the base unit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class PlayerBase : Unit {
	#region Variables
	/// <summary>
	/// Each point of a stat above 8 adds these fractions. For example, STR 12 plus item STR 2 gives
	/// (14 - 8) * 0.05 = 0.3, so +30% damage; totals below 8 give a negative bonus.
	/// </summary>
	static public EncFloat DamagePerStat = 0.05f;
	static public EncFloat DefensePerStat = 0.05f;
	static public EncFloat DodgePerStat = 0.025f;
	static public EncFloat MPRecoveryPerStat = 0.025f;
	
	protected CharacterData data;
	/// <summary>
	/// Monsters whose bodies touched the player within the last second, so contact damage lands
	/// once per monster per second instead of every physics step.
	/// </summary>
	protected List<Monster> collisionedMonsterList = new List<Monster>();
	public Transform weaponBone;
	public Collider2D bodyCollider;
	protected Transform meleeSlot;
	protected SkeletonUtilityBone bodyBoneUtility;
	protected SkeletonUtilityBone weaponBoneUtility;
	protected SkeletonUtilityBone pelvisBoneUtility;
	protected BoneFollower weaponBoneFollower;
	protected PlayerSkin skin;
	public Pet pet;
	protected PlaySoundResult walkSound;
	protected IActiveSkill waittingActiveSkill;
	public int RevivalCount;
	protected Tweener tweenReload;

	/// <summary>
	/// Local body bone position saved when a rebound starts, restored when the rebound tween ends
	/// or is cancelled.
	/// </summary>
	private Vector3 bodyPositionBeforeRebound;
	private Tweener bodyPositionTween;

	/// <summary>
	/// Playback time of the Idle track saved when an attack interrupts it, so idle resumes at the
	/// same point afterwards.
	/// </summary>
	protected float _idleAnimationTime;

    /// <summary>
    /// Backing cache for EquiptedWeapon, refreshed whenever it is null or its object has been
    /// deactivated.
    /// </summary>
    protected WeaponBase _equiptedWeapon;

    /// <summary>
    /// Set in linkData from data.Species and data.Class; the Species and Class properties return
    /// these copies.
    /// </summary>
    private Unit.Species _cachedSpecies;

    private Unit.Class _cachedClass;
	#endregion Variables

	#region Initialize
	/// <summary>
	/// Bones are looked up only when not already assigned; the Pelvis lookup expects a child of
	/// that name. The weapon follower stays off while alive and dieAniamtion turns it on. The
	/// pelvis, body and weapon utility bones get their alive-time override and follow flags here.
	/// </summary>
	public override void init() {
		base.init();
		GameMap.Player = this;
		RevivalCount = 0;
		if (weaponBone == null)
			weaponBone = transform.FindInChildren("Weapon");
		if (bodyBone != null)
			bodyBoneUtility = bodyBone.GetComponent<SkeletonUtilityBone>();
		if (weaponBone != null)
			weaponBoneUtility = weaponBone.GetComponent<SkeletonUtilityBone>();
		if (pelvisBoneUtility == null)
			pelvisBoneUtility = transform.FindInChildren("Pelvis").GetComponent<SkeletonUtilityBone>();
		if (weaponBoneFollower == null)
			weaponBoneFollower = weaponBone.GetComponent<BoneFollower>();
		if (skin == null)
			skin = GetComponent<PlayerSkin>();
		weaponBoneFollower.valid = false;
		weaponBoneFollower.followBoneRotation = false;
		weaponBoneFollower.followZPosition = false;
		pelvisBoneUtility.SetMode(SkeletonUtilityBone.Mode.Override, false, false, false, false, true);
		bodyBoneUtility.SetMode(SkeletonUtilityBone.Mode.Follow, false, true, true, false, false);
		weaponBoneUtility.SetMode(SkeletonUtilityBone.Mode.Override, false, false, true, false, false);

		collisionedMonsterList.Clear();
		// Kills every tween whose target or id is this object, including the rebound tween tagged
		// with SetId(gameObject).
		DOTween.Kill(gameObject);
		waittingActiveSkill = null;

		// Stopping first keeps repeated init calls from stacking several recovery loops.
		StopCoroutine("coRecovery");
		StartCoroutine("coRecovery");

		onIdleStateEnter();
		lookAtDirection(-Vector2.right);
	}

	protected override void createHPBar() {
		base.createHPBar();
		// Lifts the bar 0.2 units above where the base class placed it.
		hpGauge.transform.localPosition = new Vector3(hpGauge.transform.localPosition.x, hpGauge.transform.localPosition.y + 0.2f, hpGauge.transform.localPosition.z);
	}

	public override void OnReleasePoolItem() {
		releasePet();
		stopWalkSound();
		DOTween.Kill(gameObject);
		base.OnReleasePoolItem();
	}

	/// <summary>
	/// Pauses tweens tagged with the player object and with the weapon object; onResume plays both
	/// sets again.
	/// </summary>
	public override void onPause() {
		base.onPause();
		DOTween.Pause(gameObject);
		DOTween.Pause(EquiptedWeapon.gameObject);
	}
	public override void onResume() {
		base.onResume();
		DOTween.Play(gameObject);
		DOTween.Play(EquiptedWeapon.gameObject);
	}

	/// <summary>
	/// The count is read first and written last so it carries over the reactivation steps, which
	/// would otherwise leave it at init's 0. The relink passes resetValues true, so HP and MP
	/// refill; cooldowns also reset, and Undead is granted for 3 seconds.
	/// </summary>
	public void revival() {
		int respawnCount = RevivalCount;
		gameObject.SetActive(true);
		AwakePoolItem();
		linkData(Character.Current, true);
		skill.resetAllCoolDown();
		buff.add(Buff.Undead, 3f);
		RevivalCount = respawnCount + 1;
	}

	public void forceFixedUpdate() {
		FixedUpdate();
	}

	/// <summary>
	/// Searches the weapon bone's children again when the cache is empty or inactive, as after a
	/// pooled weapon is released. The result can still be null.
	/// </summary>
	public WeaponBase EquiptedWeapon {
		get {
			if (_equiptedWeapon == null || !_equiptedWeapon.gameObject.activeSelf) {
				_equiptedWeapon = weaponBone.FindInChildren<WeaponBase>();
			}

			return _equiptedWeapon;
		}
	}

	public ItemSlot MainWeapon {
		get {
			return data.getSlot((int)ItemSlot.Type.Weapon1Hand);
		}
	}

	public ItemSlot SecondWeapon {
		get {
			return data.getSlot((int)ItemSlot.Type.Weapon2Hand);
		}
	}
	#endregion Initialize

	#region Getter
	/// <summary>
	/// Facing comes from the pelvis flip: flipped means right. The setter turns the upper body and
	/// the weapon only when the player is neither aiming nor attacking; the weapon points slightly
	/// downward (y -0.4).
	/// </summary>
	public override Vector2 Direction {
		get {
			return pelvisBoneUtility.flipX ? UnitPhysics.Right : UnitPhysics.Left;
		}
		set {
			pelvisBoneUtility.FlipX(value == UnitPhysics.Right);
			if (!state.Aiming && !state.Attacking) {
				TopDirection = value;
				lookAtDirectionWeapon(new Vector3(value.x, -0.4f, 0f));
			}
		}
	}

	/// <summary>
	/// Upper-body facing. The setter rotates the body bone 0° for right and 180° for left, and
	/// flips it to match.
	/// </summary>
	public Vector2 TopDirection {
		get {
			return bodyBoneUtility.flipX ? UnitPhysics.Right : UnitPhysics.Left;
		}
		set {
			bodyBone.SetRotationY(value == UnitPhysics.Right ? 0f : 180f);
			bodyBoneUtility.FlipX(value == UnitPhysics.Right);
		}
	}

	public override int Level {
		get {
			return data.Level;
		}
	}

	/// <summary>
	/// Clamps to [0, MaxHP]: with MaxHP 100, setting 130 stores 100, and setting -5 stores 0 and
	/// marks _isDying. The gauge, if present, is refreshed after each set.
	/// </summary>
	public override float HP {
		get {
			return data.HP;
		}
		set {
			value = Mathf.Max(0f, value);
			value = Mathf.Min(value, MaxHP);
			data.HP = value;
			if (data.HP <= 0f && !_isDying) {
				_isDying = true;
			}
			if (hpGauge != null) {
				hpGauge.set(MaxHP, data.HP);
			}
		}
	}

	public float HPRecovery {
		get {
			return (skill[Skill.Code.HPRecovery]).TotalValue + item[Option.HPRecovery];
		}
	}

	public float MPRecovery {
		get {
			return (skill[Skill.Code.MPRecovery]).TotalValue + item[Option.MPRecovery] + StatMPRecovery;
		}
	}

	public virtual float MP {
		get {
			return data.MP;
		}
		set { 
			value = Mathf.Max(0f, value);
			value = Mathf.Min(value, MaxMP);
			data.MP = value;
		}
	}

	/// <summary>
	/// Base stats come from the species table only; item bonuses come from ItemSTR, ItemINT and
	/// ItemDEX, truncated to int.
	/// </summary>
	public int STR {
		get { return Species.GetData().STR; }
	}

	public int INT {
		get {return Species.GetData().INT; }
	}

	public int DEX {
		get {return Species.GetData().DEX;}
	}

	public int ItemSTR {
		get { return (int)item[Option.STR]; }
	}

	public int ItemINT {
		get { return (int)item[Option.INT]; }
	}

	public int ItemDEX {
		get { return (int)item[Option.DEX]; }
	}

	/// <summary>
	/// The class MainStat string picks which stat scales damage, and any other value gives 0. For
	/// example, INT 10 plus item INT 4 gives (14 - 8) * 0.05 = 0.3.
	/// </summary>
	public float StatDamage {
		get { 
			string mainStat = Class.GetData().MainStat;
			if (mainStat.Equals("STR")) {
				return (STR + ItemSTR - 8) * DamagePerStat;
			} else if (mainStat.Equals("INT")) {
				return (INT + ItemINT - 8) * DamagePerStat;
			} else if (mainStat.Equals("DEX")) {
				return (DEX + ItemDEX - 8) * DamagePerStat;
			} else {
				return 0;
			}
		}
	}

	/// <summary>
	/// A fraction: diceDodge multiplies it by 100 before rolling.
	/// </summary>
	protected float DodgeChance {
		get {
			return skill[Skill.Code.Dodge].TotalValue + item[Option.DodgeChance] + StatDodgeChance;
		}
	}

	public float StatDodgeChance {
		get { 
			return (DEX + ItemDEX -8) * DodgePerStat;
		}
	}
	
	public float StatMPRecovery {
		get { 
			return (INT + ItemINT -8) * MPRecoveryPerStat;
		}
	}

	public float StatDefense {
		get {
			return (STR + ItemSTR - 8) * DefensePerStat;
		}
	}

	public int SkillPoint {
		get {
			return data.SkillPoint;
		}
	}

	/// <summary>
	/// Growth per level comes from STR. With HPPerStrOnLevelUp 2, STR 10 and Level 5, that term is
	/// 2 * 10 * 4 = 80; at level 1 it is 0.
	/// </summary>
	public override float MaxHP {
		get {
			var species = Species.GetData();
			var classData = Class.GetData();
			return species.BaseHP + classData.BonusHP + (skill[Skill.Code.HP]).TotalValue + item[Option.HP] + (classData.HPPerStrOnLevelUp * (STR * (Level - 1)));
		}
	}

	public virtual float MaxMP {
		get {
			var species = Species.GetData();
			var classData = Class.GetData();
			return species.BaseMP + classData.BonusMP + skill[Skill.Code.MP].TotalValue + item[Option.MP] + (classData.MPPerIntOnLevelUp * (INT * (Level - 1)));
		}
	}	
	
	/// <summary>
	/// The gain is scaled by 1 + BonusEXP and truncated, so 100 with a 0.25 bonus becomes 125.
	/// </summary>
	public override void addEXP(int value) {
		value = (int)(value * (1f + BonusEXP));
		EXP += value;
	}

	/// <summary>
	/// Reaching NextEXP subtracts it and gains one level. At most one level is gained per
	/// assignment, and any remainder stays in Exp.
	/// </summary>
	public override int EXP {
		get {
			return data.Exp;
		}
		set {
			data.Exp = value;
			int nextEXP = NextEXP;
			if (nextEXP <= data.Exp) {
				data.Exp -= nextEXP;
				data.Level++;
				onLevelUp();
			}
		}
	}

	public int NextEXP {
		get {
			return (int)calcNextEXP(Level);
		}
	}

	public virtual float BonusEXP {
		get {
			return skill[Skill.Code.BonusExp].TotalValue + item[Option.BonusExp];
		}
	}
	
	public virtual float BonusGold {
		get {
			return skill[Skill.Code.BonusGold].TotalValue + item[Option.BonusGold];
		}
	}

	/// <summary>
	/// The item Defense option is multiplied by the sum of the species defense bonus, the Defense
	/// skill and StatDefense, so with no item defense the result is 0.
	/// </summary>
	public override float Defense {
		get {
			float bonus = UnitInfo.GetData((Unit.Species)data.Species).Bonus.Defense;
			return (item[Option.Defense] * (bonus + skill[Skill.Code.Defense].TotalValue + StatDefense));
		}
	}

	/// <summary>
	/// Muzzle point: the aim transform's local point at minus its own local x offset, or the weapon
	/// bone position when there is no aim transform.
	/// </summary>
	public virtual Vector3 Aim {
		get {
			if (EquiptedWeapon != null && EquiptedWeapon.AimTransform != null) {
				return EquiptedWeapon.AimTransform.TransformPoint(-EquiptedWeapon.AimTransform.localPosition.x, 0f, 0f);
			} else {
				return weaponBone.position;
			}
		}
	}

	/// <summary>
	/// Three factors are multiplied, e.g. 10 * (1 + 0.2) * (1 + 0.3) = 15.6. The weapon code is
	/// read here, so an equipped weapon is required.
	/// </summary>
	public virtual float Damage {
		get {
			return DamageMasteryItem * (1f + getBonusElementDamage(EquiptedWeapon.Code.GetData().Element)) * (1f + StatDamage);
		}
	}

	/// <summary>
	/// Weapon damage is scaled by the species bonus, item percent and damage buff, then by the
	/// mastery for the weapon type. Types without a case get no mastery factor, and with no weapon
	/// the result is 1.
	/// </summary>
	private float DamageMasteryItem {
		get {
			if (EquiptedWeapon == null)
				return 1f;
			float attackDamage = EquiptedWeapon.Damage * (1f + BonusStat.Damage + item[Option.PercentDamage] + buff[Option.Damage]);

			switch (EquiptedWeapon.Code.GetData().Type) { 
			case Item.Type.Bow:
				attackDamage *= 1f + skill[Skill.Code.BowMastery].TotalValue + item[Option.BowDamage];
				break;
			case Item.Type.Pistol:
				attackDamage *= 1f + skill[Skill.Code.PistolMastery].TotalValue + skill[Skill.Code.GunDamage].TotalValue;
				break;
			case Item.Type.ShotGun:
				attackDamage *= 1f + skill[Skill.Code.RifleMastery].TotalValue + skill[Skill.Code.GunDamage].TotalValue + item[Option.ShotGunDamage];
				break;
			case Item.Type.Rifle:
				attackDamage *= 1f + skill[Skill.Code.RifleMastery].TotalValue + skill[Skill.Code.GunDamage].TotalValue;
				break;
			case Item.Type.Staff:
			case Item.Type.Wand:
				attackDamage *= 1f + skill[Skill.Code.StaffMastery].TotalValue;
				break;
			}

			return attackDamage;
		}
	}

	/// <summary>
	/// Physics uses only the item option, and elements without a case give 0.
	/// </summary>
	private float getBonusElementDamage(Element e) {
		switch(e) {
		case Element.Fire: return item[Option.FireDamage] + skill[Skill.Code.FireMastery].TotalValue;
		case Element.Lightning: return item[Option.LightningDamage] + skill[Skill.Code.LightningMastery].TotalValue;
		case Element.Physics: return item[Option.PhysicsDamage];
		case Element.Ice: return item[Option.ColdDamage] + skill[Skill.Code.ColdMastery].TotalValue;
		case Element.Poison: return item[Option.PoisonDamage] + skill[Skill.Code.PoisonMastery].TotalValue;
		}
		return 0f;
	}

	/// <summary>
	/// Returns 0.5 without a weapon. For example, weapon speed 1, species bonus 0 and item option 1
	/// give 1 / (1 + 0 + 0) = 1.
	/// </summary>
	public float AttackSpeed {
		get {
			if (EquiptedWeapon == null)
				return .5f;
			return EquiptedWeapon.AttackSpeed / (1 + BonusStat.AttackSpeed + (item[Option.AttackSpeed] - EquiptedWeapon.AttackSpeed)); 
		}
	}

	/// <summary>
	/// Damage divided by 1 + AttackSpeed; DPSElement applies the same division to an
	/// element-specific damage.
	/// </summary>
	public virtual float DPS {
		get {
			return Damage / (1f + AttackSpeed);
		}
	}

	public float DamageElement(Element e) {
		return DamageMasteryItem * (1 + getBonusElementDamage(e));
	}

	public float DPSElement(Element e) {
		return DamageElement(e) / (1f + AttackSpeed);
	}

	public Unit.Bonus BonusStat {
		get {
			return UnitInfo.GetData((Unit.Species)data.Species).Bonus;
		}
	}

	/// <summary>
	/// Base 3 scaled by skill, item and buff fractions, so +20% in total gives 3.6. JumpAbility
	/// does the same with base 5.75.
	/// </summary>
	public override float SpeedAbility {
		get {
			return 3f * (1f + skill[Skill.Code.Speed].TotalValue + item[Option.Speed] + buff[Option.Speed]);
		}
	}

	public override float JumpAbility {
		get {
			return 5.75f * (1f + skill[Skill.Code.Jump].TotalValue + item[Option.Jump] + buff[Option.Jump]);
		}
	}
	#endregion Getter

	#region Method
	public virtual bool diceDodge() {
		return MathUtil.Chance(DodgeChance * 100f);
	}
	public void setWaittingActiveSkill(IActiveSkill skill) {
		waittingActiveSkill = skill;
	}

	/// <summary>
	/// A cosine ease from BaseEXP at level 0 to FinalEXP at level 550: base + (final - base) * (1 -
	/// cos(level/550 * π/2)). Past 550 it grows linearly by the 549→550 step. For example, base 100
	/// and final 1100 at level 275 give 100 + 1000 * 0.293 ≈ 393.
	/// </summary>
	protected float calcNextEXP(int level) {

		float x = Mathf.Min((float)level, 550) / 550;
		float finalEXP = UnitInfo.GetData((Unit.Species)data.Species).FinalEXP;
		float baseEXP = UnitInfo.GetData((Unit.Species)data.Species).BaseEXP;
		finalEXP -= baseEXP;
		float y = -finalEXP * Mathf.Cos(x / 1f * Mathf.PI / 2f) + finalEXP + baseEXP;
		float added = 0;
		if (550 < level) {
			added = calcNextEXP(550) - calcNextEXP(549);
			y += added * (level - 550);
		}
		return y;
	}
	
	/// <summary>
	/// Defense 50 divides damage by 1.5, so a 30 hit becomes 20.
	/// </summary>
	protected float calcDamageByDefense(float damage) {
		return damage / (1 + Defense / 100);
	}

	public override GameObject doSkill(Skill.Code code)
	{
		// The cost is reduced by the ManaMastery fraction: a cost of 20 with 0.25 mastery costs
		// 15. MP is spent before the base skill runs; if MP is short, a toast appears and null is
		// returned.
		float reqMP = skill[code][Option.RequireMP];
		reqMP -= reqMP * skill[Skill.Code.ManaMastery].TotalValue;
		if(reqMP <= MP)
		{
			MP -= reqMP;
			GameObject skillObject = base.doSkill (code);
			onDoSkill(code, skillObject);
			return skillObject;
		}
		UI.HudToast(T.Message.NotEnoughMP);
		return null;
	}

	protected virtual void onDoSkill(Skill.Code code, GameObject skillObject) {}

	public Unit.Species Species {
		get {
			return _cachedSpecies;
		}
	}

	public Unit.Class Class {
		get {
			return _cachedClass;
		}
	}

	/// <summary>
	/// Waits until linkData supplies data, then ticks every 0.1 s while not paused. HP regenerates
	/// 2/s and MP 1/s, or 2/s for INT classes, each scaled by its recovery bonus. For example,
	/// HPRecovery 0.5 gives 2 * 1.5 * 0.1 = 0.3 HP per tick. Nothing regenerates at 0 HP, and the
	/// class is read once when the loop starts.
	/// </summary>
	protected IEnumerator coRecovery() {
		while(data == null)
			yield return null;

		float tickTime = 0.1f;
		float hpPerSecond = 2f;
		float mpPerSecond = Class.GetData().MainStat.Equals("INT") ? 2 : 1;

		while(true) {
			while(GameMap.Pause)
				yield return null;
			if (HP > 0) {
				HP += hpPerSecond * (1f + HPRecovery) * tickTime;
				MP += mpPerSecond * (1f + MPRecovery) * tickTime;
			}
			yield return new WaitForSeconds(tickTime);
			while(GameMap.Pause)
				yield return null;
		}
	}
	#endregion Method

	#region Rebound
	/// <summary>
	/// A second call during a rebound only kills the tween and snaps the bone back. Otherwise the
	/// body kicks 0.05 along x, signed by TopDirection.x * -Direction.x, and tweens back over 0.083
	/// s. The tween is tagged with the player object so init, pause and resume reach it.
	/// </summary>
	public virtual void rebound(float value) {
		if (IsRebounding) {
			bodyPositionTween.Kill();
			bodyBone.localPosition = bodyPositionBeforeRebound;
		} else {
			bodyPositionBeforeRebound = new Vector3(bodyBone.localPosition.x, bodyBone.localPosition.y, bodyBone.localPosition.z);
			Vector3 reboundPosition = bodyPositionBeforeRebound;
			reboundPosition.x = reboundPosition.x - 0.05f * TopDirection.x * -Direction.x;
			bodyBone.SetLocalX(reboundPosition.x);
			bodyPositionTween = DOTween.To(delegate (float positionX) {
				bodyBone.SetLocalX(positionX);
			}, reboundPosition.x, bodyPositionBeforeRebound.x, 0.083f).OnComplete(delegate () {
				bodyBone.localPosition = bodyPositionBeforeRebound;
			}).SetId(gameObject);
		}
	}

	/// <summary>
	/// Also false once the bone has already returned to the saved position.
	/// </summary>
	public bool IsRebounding {
		get {
			return bodyPositionTween != null && bodyPositionTween.IsPlaying() && bodyBone.localPosition != bodyPositionBeforeRebound;
		}
	}

	/// <summary>
	/// The saved position is not restored when it is zero, and the cancel clears the Attacking
	/// state.
	/// </summary>
	public virtual void cancelRebound() {
		if (IsRebounding) {
			bodyPositionTween.Kill();
			if (bodyPositionBeforeRebound != Vector3.zero)
				bodyBone.localPosition = bodyPositionBeforeRebound;
			if (state != null)
				state.Attacking = false;
		}
	}
	#endregion Rebound
	
	#region Attack
	public void attackOrPunch(Vector2 direction) {
		if (EquiptedWeapon.IsHand) {
			punch(direction);
		} else {
			attack(direction);
		}
	}

	/// <summary>
	/// Plays only when the weapon's LeftDelay has run out, then restarts the delay from the
	/// weapon's AttackSpeed.
	/// </summary>
	public void punch(Vector2 direction) {
		lookAtDirection(direction);
		if (EquiptedWeapon.LeftDelay <= 0) {
			spineAnimation.Play("Punch", false, true);
			EquiptedWeapon.LeftDelay = EquiptedWeapon.AttackSpeed;
		}
	}
	#endregion Attack

	#region Move
	/// <summary>
	/// Ignored during knockback. On the ground it loops Move with the walk sound; in the air it
	/// loops Jump only if the skeleton has that animation. A speed of 0 keeps the current
	/// horizontal velocity.
	/// </summary>
	public override void move(float speed) {
		if (state.KnockBacking)
			return;
		
		if (IsGround) {
			spineAnimation.AddAnimation("Move", true, 0f, true);
			playWalkSound();
		} else if (spineAnimation.skeleton.Data.FindAnimation("Jump") != null) {
			spineAnimation.AddAnimation("Jump", true, 0f, true);
		}
		if (speed != 0f) {
			rigidbody2D.velocity = new Vector2(speed, rigidbody2D.velocity.y);
		}
		if (state != null) {
			state.Moving = true;
		}
	}
	
	public override void stopMove() {
		stopWalkSound();
		base.stopMove();
	}
	#endregion Move

	#region Look
	/// <summary>
	/// Weapon aiming is skipped while the weapon has running tweens so they are not overridden. The
	/// upper body follows the sign of x, and x = 0 counts as right.
	/// </summary>
	public override void lookAtDirection(Vector3 dir) {
		bool left = dir.x < 0f;
		base.lookAtDirection(dir);
		if (EquiptedWeapon != null && !DOTween.IsTweening(EquiptedWeapon.gameObject)) {
			lookAtDirectionWeapon(dir);
		}
		TopDirection = left ? UnitPhysics.Left : UnitPhysics.Right;
	}

	protected void lookAtDirectionWeapon(float x, float y) {
		lookAtDirectionWeapon(new Vector3(x, y, 0f));
	}

	/// <summary>
	/// Flips the weapon's y scale (1 facing left, -1 facing right) so the rotated sprite isn't
	/// upside down.
	/// </summary>
	protected void lookAtDirectionWeapon(Vector3 dir) {
		weaponBone.LookAtDirection2D(dir);
		Vector3 localScale = weaponBone.localScale;
		bool left = dir.x < 0f;
		localScale.y = left ? 1 : -1;
		weaponBone.localScale = localScale;
	}
	#endregion Look

	#region Level Up

	/// <summary>
	/// Each level grants one skill point and shows a pooled LevelUP effect that follows the player.
	/// </summary>
	protected virtual void onLevelUp() {
		data.SkillPoint++;
		ObjectPool.Obtain("LevelUP").GetComponent<LevelUPEffect>().setFollow (transform).show();
	}
	#endregion Level Up

	#region Collider
	/// <summary>
	/// Contact damage from a monster's body, skipping its weapon layer. Each monster hurts once per
	/// second: it is listed, then removed by a 1-second delayed call.
	/// </summary>
	private void OnTriggerStay2D(Collider2D other) {
		Monster monster = other.GetComponentInParent<Monster>();
		if (monster != null && other.gameObject.layer != Layer.MonsterWeapon && collisionedMonsterList.Find(
			delegate(Monster x) {
				return x == monster;
			}) == null) {
			collisionedMonsterList.Add(monster);
			DOVirtual.DelayedCall(1f, delegate() {
				collisionedMonsterList.Remove(monster);
			});
			Damage damage = new Damage();
			damage.attacker = monster;
			damage.value = monster.Damage;
			damage.collider = bodyCollider;
			takeDamage(damage);
		}
	}
	#endregion Collider

	#region Damage
	public override float takeDamage(Damage damage) {
		if (buff.has(Buff.Invisible))
			return 0f;
		if (buff.has(Buff.MagicArmor)) {
			BuffBase magicArmor = buff.get(Buff.MagicArmor);
			// The armor absorbs until its value reaches 0. When it runs out, only the shortfall
			// goes on as damage and the buff is removed.
			magicArmor.Value -= damage.value;
			// For example, 30 armor against a 50 hit leaves -20, so 20 damage continues.
			if (magicArmor.Value > 0f) {
				return 0f;
			} else {
				damage.value = Mathf.Abs(magicArmor.Value);
				buff.remove(Buff.MagicArmor);
			}
		}
		// A dodge shows a MISS label and records a zero-value LastTakeDamage without reaching the
		// base class.
		if (diceDodge()) {
			UIHudText.Show("MISS", (Vector2)transform.position + hudPosition, transform.position.y + hudPosition.y + 0.5f, 0.5f).setColor(116, 255, 62);
			damage.value = 0f;
			LastTakeDamage = damage;
			return 0f;
		}
		// Defense is applied after armor and dodge, then the species hurt sound plays.
		damage.value = calcDamageByDefense(damage.value);
		Audio.Play(Species + "Hurt");
		return base.takeDamage(damage);
	}
	#endregion Damage

	#region Action
	/// <summary>
	/// DontRequireReceiver lets weapons without ready or hit handlers ignore these messages.
	/// </summary>
	protected virtual void onStartAttackAnimation() {
		EquiptedWeapon.gameObject.SendMessage("ready", SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual void onHitAnimation() {
		EquiptedWeapon.gameObject.SendMessage("hit", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Resets the pose only when standing still, and returns the body bone to follow mode only when
	/// neither moving nor jumping.
	/// </summary>
	protected virtual void onCompleteAttackAnimation() {
		state.Attacking = false;
		if (!state.Moving) {
			spineAnimation.skeleton.SetToSetupPose();
		}
		if (!state.Moving && !state.Jumping) {
			bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Follow;
			bodyBoneUtility.position = true;
			bodyBoneUtility.rotation = true;
			bodyBoneUtility.DoUpdate();
		}
	}
	
	/// <summary>
	/// Hands all bones back to the skeleton and turns the weapon follower on so the weapon tracks
	/// the corpse. Skin is reapplied from data, and the body is popped up at 5 with half its facing
	/// as x velocity.
	/// </summary>
	protected override void dieAniamtion() {
		bodyBoneUtility.SetMode(SkeletonUtilityBone.Mode.Follow, true, true, true, true, true);
		pelvisBoneUtility.SetMode(SkeletonUtilityBone.Mode.Follow, true, true, true, true, true);
		weaponBoneUtility.SetMode(SkeletonUtilityBone.Mode.Override, false, false, false, false, false);
		weaponBoneFollower.valid = true;
		weaponBoneFollower.followBoneRotation = true;
		weaponBoneFollower.followZPosition = true;
		
		spineAnimation.state.ClearTracks ();
		spineAnimation.ResetBone ();

		skin.Class = (Class)data.Class;
		skin.Species = (Species)data.Species;
		
		rigidbody2D.velocity = new Vector2(Direction.x/2f, 5f);
		IsGround = false;
		spineAnimation.Play("Die", false, true);
		
		stopWalkSound();
		Audio.Play(Species + "Death");
	}

	public override void OnStartDieAnimation(Spine.Event e) {}
	public override void OnCompleteDieAnimation(Spine.Event e) {}
	/// <summary>
	/// Freezes the death animation; OnGround restores timeScale 1 and stops motion when landing
	/// during Die.
	/// </summary>
	public override void OnPauseDieAnimation(Spine.Event e) {
		spineAnimation.timeScale = 0f;
	}
	
	protected override void OnGround() {
		base.OnGround();
		if (spineAnimation.IsPlaying("Die")) {
			spineAnimation.timeScale = 1f;
			rigidbody2D.velocity = Vector2.zero;
		} else if (rigidbody2D.velocity.x != 0f) {
			walkSound = Audio.Play("Walk");
		}
	}

	/// <summary>
	/// The sound and walk stop happen only when CanJump is true, while base.jump is called either
	/// way.
	/// </summary>
	public override void jump(float value) {
		if (CanJump) {			
			Audio.Play("Jump");
			stopWalkSound();
		}
		base.jump(value);
	}
	
	/// <summary>
	/// Requires a skill to be set; clearing it afterwards makes it play once.
	/// </summary>
	protected virtual void doWaittingActiveSkill() {
		waittingActiveSkill.play();
		waittingActiveSkill = null;
	}
	
	/// <summary>
	/// The body bone is overridden for the attack pose. A running Idle on track 1 has its time
	/// saved and is cleared so it doesn't blend with the attack.
	/// </summary>
	protected override void onAttackStateEnter() {
		base.onAttackStateEnter();

		bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
		bodyBoneUtility.position = true;
		bodyBoneUtility.rotation = true;
		bodyBoneUtility.scale = true;

		Spine.TrackEntry current = spineAnimation.state.GetCurrent(1);
		if (current != null && current.Animation.Name.Equals("Idle")) {
			_idleAnimationTime = current.Time;
			spineAnimation.state.ClearTrack(1);
		}
	}
	
	/// <summary>
	/// Writes the saved idle time back into track 1 so idle resumes where the attack cut it.
	/// </summary>
	protected override void onIdleStateEnter() {
		bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Follow;
		bodyBoneUtility.position = true;
		bodyBoneUtility.rotation = true;
		bodyBoneUtility.scale = true;
		lookAtDirectionWeapon(TopDirection.x, -0.4f);
		
		spineAnimation.AddAnimation("Idle", true, 0f, true);
		spineAnimation.state.GetCurrent(1).Time = _idleAnimationTime;
		spineAnimation.Play("Idle", true, false);
	}
	
	/// <summary>
	/// Position is left to the animation, while rotation and scale are overridden for crookBody;
	/// the jump state overrides position too.
	/// </summary>
	protected override void onMoveStateEnter() {
		bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
		bodyBoneUtility.position = false;
		bodyBoneUtility.rotation = true;
		bodyBoneUtility.scale = true;
		crookBody();
	}
	
	protected override void onMoveStateUpdate() {
		crookBody();
	}
	
	protected override void onJumpStateEnter() {
		bodyBoneUtility.mode = SkeletonUtilityBone.Mode.Override;
		bodyBoneUtility.position = true;
		bodyBoneUtility.rotation = true;
		bodyBoneUtility.scale = true;
		crookBody();
	}
	
	protected override void onJumpStateUpdate() {
		crookBody();
	}
	
	/// <summary>
	/// A walk sound that is still playing is not restarted.
	/// </summary>
	protected void playWalkSound() {
		if (walkSound != null) {
			if (walkSound.ActingVariation.IsPlaying)
				return;
			walkSound = Audio.Play("Walk");
		} else {
			walkSound = Audio.Play("Walk");
		}
	}
	
	protected void stopWalkSound() {
		if (walkSound != null) {
			walkSound.ActingVariation.Stop(false);
		}
	}
	
	/// <summary>
	/// Applies only while moving horizontally: bends the body to 105° and points the weapon
	/// slightly down.
	/// </summary>
	protected virtual void crookBody() {
		if (rigidbody2D.velocity.x != 0f) {
			bodyBoneUtility.FlipX(Direction == UnitPhysics.Right);
			BodyAngle = 105f;
			lookAtDirectionWeapon(new Vector3(TopDirection.x, -0.4f, 0f));
		}
	}
	#endregion Action
	
	#region etc

	/// <summary>
	/// Works only when the second slot holds an item: it moves that item into the first slot, puts
	/// the previous first item in the second, and relinks without resetting HP or MP. It reads
	/// Character.Current and relinks GameMap.Player.
	/// </summary>
	public virtual bool trySwapWeapon() {
		int type2 = (int)ItemSlot.Type.Weapon2Hand;
		int type1 = (int)ItemSlot.Type.Weapon1Hand;
		if(Character.Current.getSlot(type2).Code != 0)
		{
			ItemSlot weapon2 = Character.Current.dequip(type2);
			ItemSlot weapon1 = Character.Current.equip(type1,weapon2);
			Character.Current.equip(type2, weapon1);
			GameMap.Player.linkData(Character.Current, false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Built once: a "Melee" child of the weapon bone with a utility bone and follower bound to the
	/// skeleton's "Melee" bone.
	/// </summary>
	private void createMeleeSlot() {
		if (meleeSlot == null) {
			meleeSlot = new GameObject("Melee").transform;
			meleeSlot.transform.SetParent(weaponBone);

			SkeletonUtilityBone utilityBone;
			utilityBone = meleeSlot.gameObject.AttachComponent<SkeletonUtilityBone>();
			utilityBone.boneName = "Melee";
			utilityBone.position = utilityBone.scale = utilityBone.zPosition = utilityBone.rotation = true;
			
			BoneFollower follower;
			follower = meleeSlot.gameObject.AttachComponent<BoneFollower>();
			follower.boneName = "Melee";
			follower.followBoneRotation = true;
			follower.followZPosition = false;
		}
	}

	public void clearCachedItem() {
		item.clear();
	}

	protected void releasePet() {
		if (pet != null) {
			ObjectPool.Release(pet.gameObject);
			pet = null;
		}
	}

	/// <summary>
	/// An empty code equips Hand. The pooled weapon is parented to the weapon bone so
	/// EquiptedWeapon's search finds it; melee weapons are then moved under the melee slot with a
	/// zeroed transform. resetValue refills durability.
	/// </summary>
	protected virtual void onEquipWeapon(Item.Code weaponCode, ItemSlot data, bool resetValue = true) {
		if (weaponCode == Item.Code.None)
			weaponCode = Item.Code.Hand;

		GameObject weaponObject = ObjectPool.Obtain(weaponCode.ToString(), weaponBone);
		weaponObject.transform.localScale = Vector3.one;
		EquiptedWeapon.Owner = this;
		EquiptedWeapon.linkData(data);
		
		bool isMelee = weaponCode.GetData().Type.IsMeleeWeapon();
		if (isMelee) {
			createMeleeSlot();
			weaponObject.transform.SetParent(meleeSlot);
			weaponObject.transform.localEulerAngles = Vector3.zero;
			weaponObject.transform.localScale = Vector3.one;
			weaponObject.transform.localPosition = Vector3.zero;
		}
		if (resetValue) {
			EquiptedWeapon.Durability = EquiptedWeapon.MaxDurability;
		}
	}

	/// <summary>
	/// Order matters: data and the cached class and species come first, and skills and items load
	/// before MaxHP and MaxMP, which read all of them. The old weapon is released before the new
	/// one is obtained, and the pet is recreated on every call.
	/// </summary>
	public void linkData(CharacterData data, bool resetValues = true) {
		this.data = data;
        this._cachedClass = (Class)data.Class;
        this._cachedSpecies = (Species)data.Species;
		skill.loadSkillData(data, resetValues);
		item.clear();
		item.setData(data);
		if (resetValues) {
			// The setters also clamp and refresh the gauge.
			data.HP = MaxHP;
			HP = MaxHP;
			data.MP = MaxMP;
			MP = MaxMP;
		}
		if (EquiptedWeapon != null)
			ObjectPool.Release(EquiptedWeapon.gameObject);

		ItemSlot weapon = data.getSlot((int)ItemSlot.Type.Weapon1Hand);
		if (weapon != null) {
			Item.Code weaponCode = (Item.Code)weapon.Code;
			onEquipWeapon(weaponCode, weapon, resetValues);
		}

		releasePet();
		ItemSlot petData = data.getSlot((int)ItemSlot.Type.Pet);
		// The pet slot is dereferenced directly, so data must contain one; pickup range and gold
		// come from the pet's level.
		Item.Code petCode = (Item.Code)petData.Code;
		if (petCode != Item.Code.None) {
			pet = ObjectPool.Obtain("Pet").GetComponent<Pet>().set(petCode, transform);
			pet.PickUpRange = petCode.GetData()[petData.Level, Option.PickUpRange];
			pet.PickUpGold = petCode.GetData()[petData.Level, Option.PickUpGold];
		}

        skin.Species = (Unit.Species)data.Species;
        skin.Class = (Unit.Class)data.Class;

        // Subclass hook, called after everything else is linked.
        onLinkData(data, resetValues);
    }

	protected virtual void onLinkData(CharacterData data, bool reset) {}
	
	public CharacterData getData() {
		return data;
	}
	#endregion etc
}

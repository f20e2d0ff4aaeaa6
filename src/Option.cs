/*
 * Option codes with explicit integer values, split into a low block below 100 and a second block
 * starting at 1000.
 */
using UnityEngine;

public enum Option
{
	None,

	/// <summary>
	/// Skill is 1; values 2 to 10 are unassigned before Damage.
	/// </summary>
	Skill=1,

	Damage=11,
	AttackSpeed=12,
	Bullets=13,
	ReloadSpeed=14,
	UpgradePrice=15,
	Rebound=16,
	HP=17,
	MP=18,
	
	Defense=19,
	Range=22,
	Radius=23,

	STR=25,
	DEX=26,
	INT=27,

	GoldDrop=28,
	PickUpRange=29,

	Arrow=30,
	HPSteal=31,
	MPSteal=32,
	Arrows=33,
	Meteors=34,

	RequireMP=35,
	HitCount=36,
	SlowDuration=37,
	Velocity=38,
	HitTickTime=39,

	Fly=42,
	DamageAbsorb=43,
	Duration=44,




	/// <summary>
	/// Second block starts here; 1015 is skipped between PickUpGold and Piercing.
	/// </summary>
	PercentValue=1000,
	UpgradeChance=1001,
	FireDamage=1002,
	LightningDamage=1003,
	ColdDamage=1004,
	CoolDown=1005,
	BonusExp=1006,
	BonusGold=1007,
	Speed=1008,
	ReduceCoolDown=1009,
	Jump=1010,
	PistolDamage=1011,
	RifleDamage=1012,
	ShotGunDamage=1013,
	PercentDamage=1014,
	PickUpGold=1016,
	Piercing=1017,
	PoisonCloud=1018,
	IceCloud=1019,
	FireCloud=1020,
	Slow=1021,
	DoubleShot=1022,
	SplashDamage=1023,
	KnockBack=1024,
	CriticalChance=1025,
	DodgeChance=1026,
	PhysicsDamage=1027,
	PoisonDamage=1028,
	BowDamage=1029,
	AttackSpeedPercent=1030,
	HPRecovery=1031,
	MPRecovery=1032
	
}

/*
 * Monster subclass that adds nothing. Boss handling comes from stat.Grade in Monster.
 */
using UnityEngine;

public class MonsterBoss : Monster
{

}

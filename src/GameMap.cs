using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level being played: its map, the hero, the waves of monsters, pausing, and the end of the
/// level when the hero dies or the last wave is beaten.
/// </summary>
public static class GameMap
{
    public static MapBase Current;
    public static PlayerBase Player;

    static bool pause;
    static string levelName;
    static List<KeyValuePair<Action, Action>> pauseListeners = new List<KeyValuePair<Action, Action>>();
    static List<Monster> monsters = new List<Monster>();
    static bool wavesDone;

    /// <summary>
    /// Pausing tells every registered listener, and so does resuming.
    /// </summary>
    public static bool Pause
    {
        get
        {
            return pause;
        }
        set
        {
            if (pause == value)
            {
                return;
            }
            pause = value;
            foreach (KeyValuePair<Action, Action> listener in pauseListeners.ToArray())
            {
                if (value)
                {
                    listener.Key();
                }
                else
                {
                    listener.Value();
                }
            }
        }
    }

    /// <summary>
    /// True while a level is being played.
    /// </summary>
    public static bool IsPlaying
    {
        get { return levelName != null; }
    }

    public static string LevelName
    {
        get { return levelName; }
    }

    public static void RegistPauseListener(Action onPause, Action onResume)
    {
        pauseListeners.Add(new KeyValuePair<Action, Action>(onPause, onResume));
    }

    /// <summary>
    /// Starts the level: its world's map, the current character's hero in the middle of it, the
    /// joystick and the top bar, then the waves.
    /// </summary>
    public static void Start(string level)
    {
        levelName = level;
        wavesDone = false;
        WorldInfo.Waves world = WorldInfo.Get(level).Clone();
        ObjectPool.Obtain(world.mapName);

        Player = ObjectPool.Obtain(((Unit.Class)Character.Current.Class).ToString()).GetComponent<PlayerBase>();
        Player.linkData(Character.Current, true);
        float x = (Current.LeftWall + Current.RightWall) / 2f;
        Player.transform.position = new Vector3(x, Current.getGround(x), 0);
        GameCamera.FollowTarget = Player.transform;

        UI.Find<UIJoystick>().show();
        UI.Find<UITop>().gameObject.SetActive(true);
        Current.StartCoroutine(coWaves(world));
    }

    /// <summary>
    /// Runs the waves one after another. In a wave each kind of monster starts after its delay and
    /// comes GenCount/T at a time every CoolTime seconds until GenCount have come; the next wave starts
    /// once this one has all come and either WaveTime has passed or no monster is left.
    /// </summary>
    static IEnumerator coWaves(WorldInfo.Waves world)
    {
        for (int wave = 0; wave < world.Count; wave++)
        {
            float time = 0;
            int[] made = new int[world[wave].Count];
            bool spawning = true;
            while (spawning || (time < world.WaveTime && 0 < monsters.Count))
            {
                yield return null;
                if (Pause)
                {
                    continue;
                }
                GameCamera.follow();
                time += Time.deltaTime;
                spawning = false;
                for (int i = 0; i < made.Length; i++)
                {
                    WorldInfo.MonsterGenInfo info = world[wave][i];
                    if (made[i] < info.GenCount)
                    {
                        spawning = true;
                        info.CurerntTime -= Time.deltaTime;
                        if (info.Delay <= time && info.CurerntTime <= 0)
                        {
                            info.CurerntTime = info.CoolTime;
                            for (int n = 0; n < info.GenCountPerTick && made[i] < info.GenCount; n++, made[i]++)
                            {
                                generate(info, wave, world.difficult);
                            }
                        }
                    }
                }
            }
        }
        wavesDone = true;
        while (true)
        {
            yield return null;
            GameCamera.follow();
            checkClear();
        }
    }

    /// <summary>
    /// A monster of the kind with the world's stat overrides, grown per wave by the world's
    /// difficulty, placed by the map.
    /// </summary>
    static void generate(WorldInfo.MonsterGenInfo info, int wave, WorldInfo.Difficult difficult)
    {
        Unit.Stat stat = UnitInfo.GetInfo(info.Code).Clone();
        if (info.IsOverride)
        {
            stat.MaxHP = info.Override.HP;
            stat.Damage = info.Override.Damage;
            stat.EXP = info.Override.EXP;
            stat.Gold = info.Override.Gold;
        }
        stat.MaxHP *= 1 + difficult.HPPerWave * wave;
        stat.Damage *= 1 + difficult.DamagePerWave * wave;
        stat.EXP = (int)(stat.EXP * (1 + difficult.ExpPerWave * wave));
        stat.Gold = (int)(stat.Gold * (1 + difficult.GoldPerWave * wave));

        Monster monster = ObjectPool.Obtain(info.Code.ToString()).GetComponent<Monster>();
        monster.applyStat(stat);
        Current.onGenerateMonster(monster);
        monsters.Add(monster);
    }

    /// <summary>
    /// The hero's death shows the game over and logs where it happened; a monster's death may clear
    /// the level.
    /// </summary>
    public static void OnDeadUnit(Unit unit)
    {
        if (unit == Player)
        {
            UI.Show<UIGameOver>();
            WebLog.DeadZone(WebLog.APP, ADManager.GetAccount(), LevelManager.StringToLevel(levelName), Player.RevivalCount, GameStart.Version);
        }
        else
        {
            monsters.Remove(unit as Monster);
        }
    }

    /// <summary>
    /// With the waves done and no monster left, the level is cleared: its score (3, less one per
    /// revival, at least 1) is saved, and the top bar's complete button and the rewards show.
    /// </summary>
    static void checkClear()
    {
        if (!wavesDone || 0 < monsters.Count || Player.HP <= 0)
        {
            return;
        }
        wavesDone = false;
        int level = LevelManager.StringToLevel(levelName);
        LevelManager.SetScore(level, Mathf.Max(LevelManager.GetScore(level), 3 - Player.RevivalCount, 1));
        LevelManager.Save();
        UserData.SaveAll();
        UI.Find<UITop>().completeButton.SetActive(true);
        UI.Show<UIReward>().setItems(levelName, true, () => UserData.SaveAll());
    }

    /// <summary>
    /// Ends the level: the character and the inventory write their gains into DB for the caller to
    /// save, everything of the level goes back to the pool, and the game is no longer paused.
    /// </summary>
    public static void Clear()
    {
        Character.Save();
        Inventory.Save();
        if (Current != null)
        {
            Current.StopAllCoroutines();
            ObjectPool.Release(Current.gameObject);
        }
        foreach (Monster monster in monsters)
        {
            ObjectPool.Release(monster.gameObject);
        }
        if (Player != null)
        {
            ObjectPool.Release(Player.gameObject);
        }
        Pause = false;
        monsters.Clear();
        pauseListeners.Clear();
        Monster.Boss = null;
        Current = null;
        Player = null;
        levelName = null;
        GameCamera.FollowTarget = null;
        UI.Find<UIJoystick>().hide();
        UI.Find<UITop>().reset();
    }
}

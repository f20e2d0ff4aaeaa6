using System;

/// <summary>
/// The level being played: its map, the hero, pausing and the end of the level.
/// </summary>
public static class GameMap
{
    public static MapBase Current;
    public static PlayerBase Player;

    public static bool Pause
    {
        get { throw new System.NotImplementedException(); }
        set { throw new System.NotImplementedException(); }
    }

    public static bool IsPlaying
    {
        get { throw new System.NotImplementedException(); }
    }

    public static string LevelName
    {
        get { throw new System.NotImplementedException(); }
    }

    public static void RegistPauseListener(Action onPause, Action onResume)
    {
        throw new System.NotImplementedException();
    }

    public static void OnDeadUnit(Unit unit)
    {
        throw new System.NotImplementedException();
    }

    public static void Clear()
    {
        throw new System.NotImplementedException();
    }
}

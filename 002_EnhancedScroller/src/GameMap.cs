using System;
using System.Collections.Generic;

/// <summary>
/// The level being played: its map, the hero, pausing and the end of the level.
/// </summary>
public static class GameMap
{
    public static MapBase Current;
    public static PlayerBase Player;

    static bool pause;
    static string levelName;
    static List<KeyValuePair<Action, Action>> pauseListeners = new List<KeyValuePair<Action, Action>>();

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

    public static void OnDeadUnit(Unit unit)
    {
        throw new NotImplementedException();
    }

    public static void Clear()
    {
        throw new NotImplementedException();
    }
}

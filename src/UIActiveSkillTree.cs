using System;

/// <summary>
/// The active skill tree's refresh event; skill buttons redraw on it.
/// </summary>
public static class UIActiveSkillTree
{
    public static event Action OnCompleteRefresh;
}

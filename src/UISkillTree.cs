using System;

/// <summary>
/// The passive skill tree's refresh event; skill buttons redraw on it.
/// </summary>
public static class UISkillTree
{
    public static event Action OnCompleteRefresh;
}

using System;

/// <summary>
/// The active skill tree window.
/// </summary>
public class UIActiveSkillTree : UIWindow
{
    public static event Action OnCompleteRefresh;
}

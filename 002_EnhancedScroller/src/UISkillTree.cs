using System;

/// <summary>
/// The passive skill tree window.
/// </summary>
public class UISkillTree : UIWindow
{
    public static event Action OnCompleteRefresh;
}

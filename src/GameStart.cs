using UnityEngine;

/// <summary>
/// The game's start: loads the data the screens read, starts ads and the web log, and shows the main
/// menu.
/// </summary>
public class GameStart : MonoBehaviour
{
    public const int Version = 1;

    void Start()
    {
        SkillInfo.Init();
        CharacterInfo.Init();
        WorldInfo.Init();
        LevelManager.Load();
        LevelManager.LoadRequire();
        Inventory.Load();

        ADManager.init();
        WebLog.Run(WebLog.APP, ADManager.GetAccount(), null, Version);

        UI.Show<UIMain>();
    }
}

using UnityEngine;

/// <summary>
/// A character shown in its species and class skin.
/// </summary>
public class UISkinedPlayer : MonoBehaviour
{
    public PlayerSkin skin;

    public void setCharacter(CharacterData data)
    {
        skin.Species = (Unit.Species)data.Species;
        skin.Class = (Unit.Class)data.Class;
    }
}

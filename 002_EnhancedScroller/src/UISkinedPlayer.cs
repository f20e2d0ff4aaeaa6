using UnityEngine;

/// <summary>
/// A character shown in its species and class skin.
/// </summary>
public class UISkinedPlayer : MonoBehaviour
{
    public void setCharacterIndex(CharacterData data)
    {
        throw new System.NotImplementedException();
    }
}

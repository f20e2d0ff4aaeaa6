/// <summary>
/// Asks before a character is removed.
/// </summary>
public class UICharacterRemove : UIWindow
{
    public void set(CharacterData data)
    {
        throw new System.NotImplementedException();
    }
}

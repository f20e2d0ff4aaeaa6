/// <summary>
/// The saved characters' slots on the main menu, and an empty slot.
/// </summary>
public class UICharacterSlots : UIScrollEX
{
    public void updateUI()
    {
        throw new System.NotImplementedException();
    }
}

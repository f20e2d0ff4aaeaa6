/// <summary>
/// Asks before a character is removed: the title names it, and the OK button removes it and saves.
/// </summary>
public class UICharacterRemove : UIWindow
{
    CharacterData target;

    public void set(CharacterData data)
    {
        target = data;
        setParams("Title", UICharacterSlots.describe(data));
    }

    void onClickOK(tk2dUIItem item)
    {
        Character.Remove(target);
        Character.Save();
        UserData.Save();
        Audio.Play("Button");
        hide();
        UI.Find<UIMain>().UpdateUI();
    }

    void onClickCancel(tk2dUIItem item)
    {
        Audio.Play("Cancel");
        hide();
    }
}

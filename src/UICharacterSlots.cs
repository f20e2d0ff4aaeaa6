using TMPro;
using UnityEngine;

/// <summary>
/// The saved characters' slots on the main menu, then one empty slot. Slot items are named "Slot"
/// and their index; each shows its character in a "Text" child and has a "Remove" button child that
/// only filled slots show.
/// </summary>
public class UICharacterSlots : UIScrollEX, UIScrollItemSetListener
{
    protected override void init()
    {
        updateUI();
    }

    /// <summary>
    /// Lays every slot out again from the saved characters.
    /// </summary>
    public void updateUI()
    {
        setItemCount(0);
        setItemCount(Character.Count + 1);
    }

    public void onSetScrollItem(UIScrollItem item)
    {
        bool filled = item.Index < Character.Count;
        item.name = "Slot" + item.Index;
        item.transform.Find("Text").GetComponent<TextMeshPro>().text = filled ? describe(Character.Get(item.Index)) : "Empty";
        item.transform.Find("Remove").gameObject.SetActive(filled);
    }

    /// <summary>
    /// "Human Wizard Lv.1".
    /// </summary>
    public static string describe(CharacterData data)
    {
        return (Unit.Species)data.Species + " " + (Unit.Class)data.Class + " Lv." + data.Level;
    }
}

using UnityEngine;

/// <summary>
/// A row of tabs: the UITabItem children, each clicked through a tk2dUIItem that sends onClickTab
/// here. The nearest UITabClickListener above the row is told which tab was chosen.
/// </summary>
public class UITab : MonoBehaviour
{
    /// <summary>
    /// Chooses the tab at that index, as a click on it does.
    /// </summary>
    public void setItem(int index)
    {
        select(GetComponentsInChildren<UITabItem>(true)[index]);
    }

    void onClickTab(tk2dUIItem item)
    {
        select(item.GetComponent<UITabItem>());
    }

    void select(UITabItem item)
    {
        GetComponentInParent<UITabClickListener>().onClickTab(item);
    }
}

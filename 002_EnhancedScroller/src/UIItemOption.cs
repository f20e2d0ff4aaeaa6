using UnityEngine;

/// <summary>
/// One option line of the item detail window.
/// </summary>
public class UIItemOption : MonoBehaviour
{
    public void set(Option option, float value, bool canUp, float nextValue)
    {
        throw new System.NotImplementedException();
    }

    public void showUpgradeValue()
    {
        throw new System.NotImplementedException();
    }
}

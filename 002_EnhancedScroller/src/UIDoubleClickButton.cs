using UnityEngine;

/// <summary>
/// A button that acts on its second click.
/// </summary>
public class UIDoubleClickButton : MonoBehaviour
{
    protected virtual void onReset()
    {
        throw new System.NotImplementedException();
    }

    protected virtual void onFirstClick()
    {
        throw new System.NotImplementedException();
    }
}

using UnityEngine;

/// <summary>
/// A button that acts on its second click: its tk2dUIItem sends onClick here, and the second click
/// sends method to target. It starts over each time it is enabled.
/// </summary>
public class UIDoubleClickButton : MonoBehaviour
{
    public GameObject target;
    public string method;

    bool clickedOnce;

    void OnEnable()
    {
        reset();
    }

    void onClick()
    {
        if (clickedOnce)
        {
            reset();
            target.SendMessage(method);
        }
        else
        {
            onFirstClick();
        }
    }

    void reset()
    {
        clickedOnce = false;
        onReset();
    }

    protected virtual void onReset()
    {
    }

    protected virtual void onFirstClick()
    {
        clickedOnce = true;
    }
}

using UnityEngine;

/// <summary>
/// A short message on screen.
/// </summary>
public class UIHudToast : MonoBehaviour
{
    public static bool IsShowing
    {
        get { throw new System.NotImplementedException(); }
    }

    public UIHudToast audio(string audioName)
    {
        throw new System.NotImplementedException();
    }
}

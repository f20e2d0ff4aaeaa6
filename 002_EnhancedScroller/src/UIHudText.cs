using UnityEngine;

/// <summary>
/// A number or word that floats up over a unit, then fades.
/// </summary>
public class UIHudText : MonoBehaviour
{
    public static UIHudText Show(int value, Vector2 position, float y, float time, bool rise = false)
    {
        throw new System.NotImplementedException();
    }

    public static UIHudText Show(string text, Vector2 position, float y, float time, bool rise = false)
    {
        throw new System.NotImplementedException();
    }

    public UIHudText setColor(byte r, byte g, byte b, byte a = 255)
    {
        throw new System.NotImplementedException();
    }

    public UIHudText addScaleTween(float scale)
    {
        throw new System.NotImplementedException();
    }
}

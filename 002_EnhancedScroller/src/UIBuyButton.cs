using UnityEngine;

/// <summary>
/// The buy button with the price.
/// </summary>
public class UIBuyButton : MonoBehaviour
{
    public void set(int price)
    {
        throw new System.NotImplementedException();
    }
}

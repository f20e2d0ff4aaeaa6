using UnityEngine;
using TMPro;

/// <summary>
/// The buy button with the price.
/// </summary>
public class UIBuyButton : MonoBehaviour
{
    public TextMeshPro price;

    public void set(int price)
    {
        this.price.text = price.ToGold();
    }
}

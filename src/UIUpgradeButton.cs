using UnityEngine;

/// <summary>
/// The upgrade button of the item detail window.
/// </summary>
public class UIUpgradeButton : MonoBehaviour
{
}

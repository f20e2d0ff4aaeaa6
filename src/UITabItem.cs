using UnityEngine;

/// <summary>
/// One tab; its object name names what it shows.
/// </summary>
public class UITabItem : MonoBehaviour
{
}

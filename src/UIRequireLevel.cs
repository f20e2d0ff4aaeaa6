using UnityEngine;

/// <summary>
/// Base of the buttons for a level.
/// </summary>
public class UIRequireLevel : MonoBehaviour
{
}

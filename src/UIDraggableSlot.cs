using UnityEngine;

/// <summary>
/// A slot that can be dragged onto a drop listener.
/// </summary>
public class UIDraggableSlot : MonoBehaviour
{
}

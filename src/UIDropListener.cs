/*
 * Callback a drop target implements, receiving the UIDraggableSlot dropped onto it.
 */
using UnityEngine;

public interface UIDropListener
{
	void onDropHere (UIDraggableSlot otherItem);
}

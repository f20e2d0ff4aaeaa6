/*
 * Each physics step, unless the map is paused or both pickup flags are off, finds one field item
 * within 0.3 units of a point 0.2 above this object. It then picks that item up and reports it
 * through OnPickUp.
 */
using UnityEngine;

public class ItemPickUp : MonoBehaviour {

	public System.Action<FieldItemBase> OnPickUp;
	public bool canPickupCoin;
	public bool canPickupItem;


	void FixedUpdate () {
		if ( GameMap.Pause )
			return;

		if ( !canPickupCoin && !canPickupItem )
			return;

		Vector3 pos = transform.position;
		pos.y += 0.2f;

		Collider2D found = Physics2D.OverlapCircle(
			pos, 0.3f, Layer.FieldItemMask );
		
		if ( null != found ) {
			FieldItemBase item = found.GetComponent<FieldItemBase>();
			item.pickUp( found );
			if ( null != OnPickUp ) {
				OnPickUp( item );
			}
		}
	}
}

/*
 * A list entry that holds its data index and forwards two events to listeners. onCustomize, run
 * after the index is set, notifies a set listener on the entry itself and then one found from the
 * parent upwards. A click notifies click listeners in the same order, after first sending
 * onClickItem to sendTarget when one is assigned. resizeCollider fits the BoxCollider to the
 * current bounds.
 */
using System;
using UnityEngine;

public class UIScrollItem : UIGroup
{
	#region Public Members

	[HideInInspector]
	public GameObject sendTarget;

	#endregion
	#region private Members
	private bool searchedSetListeners = false;
	private bool searchedClickListeners = false;
	private UIScrollItemSetListener setListenerParent = null;
	private UIScrollItemClickListener clickListenerParent = null;
	#endregion

	#region Public Methods

	// Initializes the control with an item
	public void onCustomize()
	{
		UIScrollItemSetListener uiInitItemListener = gameObject.GetComponent(typeof(UIScrollItemSetListener)) as UIScrollItemSetListener;
		if (uiInitItemListener != null)
		{
			uiInitItemListener.onSetScrollItem(this);
		}

		if (setListenerParent == null && searchedSetListeners == false)
		{
			// The search starts at the parent, so a listener on the item itself, called above, is
			// not found here again.
			setListenerParent = transform.parent.GetComponentInParent(typeof(UIScrollItemSetListener)) as UIScrollItemSetListener;
		}

		if (setListenerParent != null)
		{
			setListenerParent.onSetScrollItem(this);
		}
	}

	#endregion

	#region Callbacks
	private void onClick(tk2dUIItem item)
	{
		if (sendTarget != null)
		{
			// SendMessage passes the tk2d item, not this entry, and calls onClickItem on every
			// component of sendTarget.
			sendTarget.SendMessage("onClickItem", item);
		}

		UIScrollItemClickListener uiClickItemListener = gameObject.GetComponent(typeof(UIScrollItemClickListener)) as UIScrollItemClickListener;
		if (uiClickItemListener != null)
		{
			uiClickItemListener.onClickScrollItem(this);
		}

		// As with the set listener, this parent lookup is repeated on each click until a listener
		// is found.
		if (clickListenerParent == null && searchedClickListeners == false)
		{
			clickListenerParent = transform.parent.GetComponentInParent(typeof(UIScrollItemClickListener)) as UIScrollItemClickListener;
		}

		if (clickListenerParent != null)
		{
			clickListenerParent.onClickScrollItem(this);
		}
	}
	#endregion

	#region private Methods
	public void resizeCollider()
	{
		updateBounds();

		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if(boxCollider != null)
		{
			// Outside play mode the manager's default UI camera is used; in play mode it is the
			// camera for this control. The collider is resized only when a camera is found.
			Camera uiCamera = tk2dUIManager.Instance.UICamera;
			if(Application.isPlaying)
			{
				uiCamera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
			}

			if(uiCamera != null)
			{
				Vector3 cameraPos = uiCamera.transform.position;

				// Example: bounds centred at (3, 5) with size (4, 6) and the transform at (1, 2)
				// give size (4, 6) and center (2, 3, z). The y terms reduce to bounds center y
				// minus transform y.
				boxCollider.size = this.Bounds.size;

				Vector2 centerOffset;
				centerOffset = default(Vector2);
				centerOffset.x = this.Bounds.center.x - this.transform.position.x;
				centerOffset.y = this.transform.position.y - this.Bounds.center.y;

				boxCollider.center = new Vector3(centerOffset.x, boxCollider.size.y / 2 + this.Bounds.center.y - this.transform.position.y - this.Bounds.size.y / 2, boxCollider.center.z);
			}
		}
	}

	#endregion

	#region [Virtual]
	public virtual void setValues(params object[] args) { }
	#endregion

	#region [get Properties]
	public UnityEngine.Vector3 Size
	{
		get
		{
			// Bounds are recomputed on every read, so Size reflects the current state rather than
			// a cached value.
			updateBounds();

			return Bounds.size;
		}
	}

	private int _index = 0x00;
	public int Index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;
		}
	}
	#endregion
}

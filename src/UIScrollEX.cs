using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Recycling list: only visibleItemCount objects are cloned, and while scrolling they are
/// reassigned to data indices 0..itemCount-1. This only happens when pooling is set.
/// </summary>
[RequireComponent(typeof(tk2dUIScrollableArea))]
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class UIScrollEX : MonoBehaviour
{
	#region Public Members

	[HideInInspector]
	public UIGrid grid;

	#endregion

	#region Unity fields

	tk2dUIScrollableArea scrollArea;
	BoxCollider boxCollider;

	// Size in world units of each item, and X & Y positions at which to start placement of
	// items. They're stored here, in local co-ordinates, to avoid having to retrieve these
	// values every frame
	protected float itemStride;

	protected float itemOriginLocalX;
	protected float itemOriginLocalY;

	public bool pooling = false;

	public UIScrollItem templete;

	public bool isButton = false;

	public float space;


	// Total number of items in the list
	public int itemCount;

	/// <summary>
	/// Stored separately, because we disable the template object
	/// </summary>
	private Vector3 originItemLocalScale;
	UIScrollItem scrollItem;


	#endregion

	#region Unity fields - needed to re-implement tk2dScrollableArea

	// We need to re-implement some of the ScrollableArea's layout logic, because we need to do finer level clipping
	private bool isYAxis = false;

	// Cache the scale fields of the transform
	private Vector3 lastScale;
	// The number of items that are visible, or partially visible
	protected int visibleItemCount;
	#endregion

	private List<Transform> cachedContentItems = new List<Transform>();
	private List<Transform> unusedContentItems = new List<Transform>();

	/// <summary>
	/// -1 means nothing is cached; otherwise it is the data index of cachedContentItems[0].
	/// </summary>
	private int firstCachedItem = -1;
	int numToAdd = 100;

	/// <summary>
	/// 0 means not computed yet; GridCount fills it once and keeps it.
	/// </summary>
	int _cachedGridCount = 0;

	/// <summary>
	/// Places the item on the line of its index, assigns the data index and lets the item refresh
	/// itself; the grid is relaid once for every item placed.
	/// </summary>
	protected void customizeScrollItem(Transform contentRoot, int itemId)
	{
		bool isLowToHighDepthOrder = scrollArea.scrollAxes == tk2dUIScrollableArea.Axes.YAxis;

		UIScrollItem uiScrollItem = contentRoot.GetComponent<UIScrollItem>();

		float line = itemId / GridCount * itemStride;
		contentRoot.localPosition = isLowToHighDepthOrder ? new Vector3(itemOriginLocalX, -line, 0f) : new Vector3(line, itemOriginLocalY, 0f);

		if (grid != null)
		{
			grid.updateGrid();
		}

		if (uiScrollItem != null)
		{
			uiScrollItem.Index = itemId;
			uiScrollItem.onCustomize();
		}
	}

	protected virtual void onClickItem(UIScrollItem item) { }

	protected virtual void init() { }
	#region Unity lifecycle

	void Awake()
	{
		// cache components
		scrollArea = GetComponent<tk2dUIScrollableArea>();
		boxCollider = GetComponent<BoxCollider>();

		if (Application.isPlaying)
		{
			if (pooling)
			{
				scrollItem = templete.gameObject.GetComponent<UIScrollItem>();
				scrollItem.updateBounds();

				// store the original local scale in a separate field, because the template object will be disabled
				originItemLocalScale = templete.transform.localScale;

				// set the Y axis for re-use
				isYAxis = (scrollArea.scrollAxes == tk2dUIScrollableArea.Axes.YAxis);

				// Set up the item stride - in local co-ordinates
				itemStride = 0f;
				if (isYAxis == true)
				{
					// Stride is in local units. Example: item height 200, lossyScale.y 2, space 10
					// gives 110.
					itemStride = (scrollItem.Size.y / transform.lossyScale.y) + space;

				}
				else
				{
					itemStride = (scrollItem.Size.x / transform.lossyScale.x) + space;
				}

				lastScale = transform.lossyScale;

				float itemX = 0f;
				float itemY = 0f;

				// Calculate the initial item positions - these are in local cooridantes
				if (isYAxis == true)
				{
					itemX = itemOriginLocalX = templete.transform.localPosition.x;
				}
				else
				{
					itemY = itemOriginLocalY = templete.transform.localPosition.y;
				}

				if (grid == null)
				{
					grid = GetComponent<UIGrid>();
				}

				// One extra line covers a partly visible row. Example: visible length 500, stride
				// 110 gives ceil(4.55)+1 = 6 lines; with GridCount 3 that is 18 objects.
				visibleItemCount = (Mathf.CeilToInt(scrollArea.VisibleAreaLength / itemStride) + 1) * GridCount;

				// Based on the above, calc the positions of the items

				scrollItem.updateBounds();

				// The template is hidden and each clone is activated only after it has been
				// parented, positioned and scaled.
				templete.gameObject.SetActive(false);

				for (int i = 0; i < visibleItemCount; i++)
				{
					GameObject go = GameObject.Instantiate(templete.gameObject);
					go.transform.parent = scrollArea.contentContainer.transform;

					go.transform.localPosition = new Vector3(itemX, itemY, 0f);
					go.transform.localScale = originItemLocalScale;

					go.SetActive(true);

					// Every clone starts in the unused list; UpdateListGraphics moves clones into
					// cachedContentItems as indices come into view.
					unusedContentItems.Add(go.transform);
					// Advance in the right direction
					if (isYAxis == true)
					{
						itemY += itemStride;
					}
					else
					{
						itemX += itemStride;
					}
				}

				if (grid != null)
				{
					grid.updateGrid();
				}
				UpdateListGraphics();
			}

			
		}

		if (Application.isPlaying)
		{
			init();
		}
	}


	void Update()
	{
	}

	void OnEnable()
	{
		if (Application.isPlaying)
		{
			if (pooling)
			{
				// The handler is attached only in play mode with pooling. OnDisable removes it
				// under the same conditions, so enabling again does not add it twice.
				scrollArea.OnScroll += OnScroll;
			}
			
		}
	}

	void OnDisable()
	{
		if (Application.isPlaying)
		{
			if (pooling)
			{
				scrollArea.OnScroll -= OnScroll;
			}
		}
	}

	public void setItemCount(int numItems)
	{
		// Unused clones are hidden before the rebuild; clones that stay cached keep their state.
		for (int i = 0; i < unusedContentItems.Count; i++)
		{
			unusedContentItems[i].gameObject.SetActive(false);
		}

		itemCount = numItems;
		UpdateListGraphics();
	}
	#endregion

	# region Callbacks

	private void OnScroll(tk2dUIScrollableArea scrollArea)
	{
		// This does all the work, when the Area scrolls
		UpdateListGraphics();
	}

	private void UpdateListGraphics()
	{
		// Calculate first item in view
		float scrollValueInLocalCoords = scrollArea.Value * (scrollArea.ContentLength - scrollArea.VisibleAreaLength);


		// Example: offset 250, stride 110 gives floor 2 lines; with GridCount 3 the first index is
		// 6.
		int firstIndex = Mathf.FloorToInt(scrollValueInLocalCoords / itemStride) * GridCount;

		// Don't set the ContentLength unless it changes - this may trigger recalcs
		float localSpaceContentLength = Mathf.CeilToInt((float)itemCount / GridCount) * itemStride;
		if (Mathf.Approximately(localSpaceContentLength, scrollArea.ContentLength) == false)
		{
			// Some opimitisation: if we our items don't fill the scroll area, then lock the area to the top
			if (localSpaceContentLength < scrollArea.VisibleAreaLength)
			{
				scrollArea.Value = 0;

				for (int i = 0; i < cachedContentItems.Count; i++)
				{
					cachedContentItems[i].gameObject.SetActive(false);
					unusedContentItems.Add(cachedContentItems[i]);
				}

				cachedContentItems.Clear();
				firstCachedItem = -1;
				firstIndex = 0;
			}

			scrollArea.ContentLength = localSpaceContentLength;

			// And readjust scroll value to try and keep items in the same place when scrolling
			if (scrollArea.ContentLength > scrollArea.VisibleAreaLength)
			{
				// This keeps the same local offset, now as a fraction of the new content length.
				scrollArea.Value = scrollValueInLocalCoords / (scrollArea.ContentLength - scrollArea.VisibleAreaLength);
			}
		}

		// Calculate index of last item in view
		int lastIndex = Mathf.Min(firstIndex + visibleItemCount, itemCount);


		// Remove any items we don't need any more - i.e. scrolled off the end of the list
		while (firstCachedItem >= 0 && firstCachedItem < firstIndex)
		{
			firstCachedItem += 1;
			cachedContentItems[0].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[0]);
			cachedContentItems.RemoveAt(0);
			if (cachedContentItems.Count == 0)
			{
				firstCachedItem = -1;
			}
		}

		// Items past lastIndex are dropped from the back of the cache.
		while (firstCachedItem >= 0 && firstCachedItem + cachedContentItems.Count > lastIndex)
		{
			cachedContentItems[cachedContentItems.Count - 1].gameObject.SetActive(false);
			unusedContentItems.Add(cachedContentItems[cachedContentItems.Count - 1]);
			cachedContentItems.RemoveAt(cachedContentItems.Count - 1);
			if (cachedContentItems.Count == 0)
			{
				firstCachedItem = -1;
			}
		}

		if (firstCachedItem < 0)
		{
			firstCachedItem = firstIndex;

			// Create initial sub-set of controls
			int lastIndexRounded = Mathf.Min(firstCachedItem + visibleItemCount, itemCount);

			// Takes from unusedContentItems[0], so the pool must hold at least lastIndex -
			// firstIndex objects; visibleItemCount is that limit.
			for (int i = firstCachedItem; i < lastIndexRounded; i++)
			{
				Transform go = unusedContentItems[0];
				cachedContentItems.Add(go);
				unusedContentItems.RemoveAt(0);

				customizeScrollItem(go, i);

				go.gameObject.SetActive(true);
			}
		}
		else
		{
			// Add any items to the top of the list
			while (firstCachedItem > firstIndex)
			{
				// The index is decremented before the item is customized, so the new front item
				// gets its own index.
				firstCachedItem--;
				Transform go = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				cachedContentItems.Insert(0, go);

				customizeScrollItem(go, firstCachedItem);
				go.gameObject.SetActive(true);
			}

			// And the bottom
			while (firstCachedItem + cachedContentItems.Count < lastIndex)
			{
				Transform go = unusedContentItems[0];
				unusedContentItems.RemoveAt(0);
				// The item is customized before Add, so its index is the first index after the
				// current cache.
				customizeScrollItem(go, firstCachedItem + cachedContentItems.Count);
				cachedContentItems.Add(go);
				go.gameObject.SetActive(true);
			}
		}
	}




	#endregion

	#region Properties

	/// <summary>
	/// Returns 1 without a grid. Otherwise it returns the items per row (Y axis) or per column (X
	/// axis), computed once and never below 1.
	/// </summary>
	public int GridCount
	{
		get 
		{
			if (grid == null)
			{
				return 1;
			}


			bool isYAxis = (scrollArea.scrollAxes == tk2dUIScrollableArea.Axes.YAxis);

			if (_cachedGridCount == 0)
			{
				if (isYAxis)
				{
					_cachedGridCount = (int)grid.calcCellCount(templete).x;
				}
				else
				{
					_cachedGridCount = (int)grid.calcCellCount(templete).y;
				}
			}

			if(_cachedGridCount <= 0)
			{
				_cachedGridCount = 1;
			}

			return _cachedGridCount;
		}
	}

	// Return the X position of the scroll area
	public float ScrollAreaX
	{
		get
		{
			float width = boxCollider.size.x;
			// Origin of clipping center 
			float edgeLocalX = (boxCollider.center.x - (width / 2));
			// Distance of the transform from the clipping center, in local coordinates
			float offsetLocalX = transform.localPosition.x - edgeLocalX;
			return offsetLocalX;
		}
	}

	// Return the Y position of the scroll area
	public float ScrollAreaY
	{
		get
		{
			float height = boxCollider.size.y;
			// Origin of clipping center 
			float edgeLocalY = (boxCollider.center.y + (height / 2));
			// Distance of the transform from the clipping center, in local coordinates
			float offsetLocalY = transform.localPosition.y + edgeLocalY;
			return offsetLocalY;
		}
	}

	protected GameObject Container
	{
		get
		{
			return scrollArea.contentContainer;
		}
	}

	private void AddMoreItems()
	{
		// Random.Range with ints excludes the upper bound: the first call adds 10..99 items, the
		// next 20..199.
		setItemCount(itemCount + UnityEngine.Random.Range(numToAdd / 10, numToAdd));
		// Each time we add more than last
		numToAdd *= 2;
	}

	private void ResetItems()
	{
		// Back to three
		numToAdd = 100;
		setItemCount(3);
	}

	#endregion

} // end of UIScrollEX

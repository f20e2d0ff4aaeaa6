/*
 * Lays out UIGroup entries in a tk2d scrollable area, either as a list or as a grid with Column
 * columns when scrolling vertically or Row rows when scrolling horizontally. Entries are cloned
 * from the template through ObjectPool or passed in. addItem places each entry relative to the
 * last one placed, with curColumn or curRow tracking the slot within the current line.
 * ContentLength grows one line at a time. releaseAllItems returns the children to the pool and
 * resets that state, so it must come before the list is rebuilt. updateUI relays the grid and
 * recomputes ContentLength from the children.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class UIScroll : tk2dUIScrollableArea
{
	public UIGroup templete;

	Transform lastItemTransform;

	Vector2 scrollAreaSize;

	protected UIGrid uiGrid;

	int curColumn;
	int curRow;

	public bool useSpring = true;

	void Awake()
	{
		// At play time the template is hidden and unparented; addItem clones it for each entry.
		if (Application.isPlaying && templete != null)
		{
			templete.gameObject.SetActive(false);
			templete.transform.SetParent(null);
		}

		uiGrid = GetComponent<UIGrid>();

		scrollAreaSize = GetComponent<BoxCollider>().size;

		ContentLength = 0f;

		// Removing the handler before adding it keeps onScrolling from being attached twice.
		OnScroll -= onScrolling;
		OnScroll += onScrolling;
	}

	private void onScrolling(tk2dUIScrollableArea scroll)
	{
		// With useSpring off, each scroll event clamps Value into 0..1, so the area cannot be
		// dragged past either end.
		if (useSpring == false)
		{
			if (1f <= scroll.Value)
			{
				scroll.Value = 1f;
			}
			else if (scroll.Value <= 0f)
			{
				scroll.Value = 0f;
			}
		}
	}

	/// <summary>
	/// 할당했던 아이템들을 풀에 반환
	/// </summary>
	public void releaseAllItems()
	{
		// The child count is read once, and child 0 is released on each pass.
		for (int i = 0, cnt = contentContainer.transform.childCount; i < cnt; i++)
		{
			ObjectPool.Release(contentContainer.transform.GetChild(0).gameObject);
		}

		curColumn = curRow = 0;
		ContentLength = 0f;

		lastItemTransform = null;
	}

	public void updateContentLength()
	{
		float tempContentLength = 0f;
		for (int i = 0; i < contentContainer.transform.childCount; i++)
		{
			Transform child = contentContainer.transform.GetChild(i);
			if (child != null)
			{
				UIGroup uiGourp = child.GetComponent<UIGroup>();
				if (uiGourp == null)
				{
					Log.Error("(" + child.gameObject.name + ") must have UIGroup or UIScollItem!");
				}
				else
				{
					// Sums every child's size along the scroll axis, with no Space and no grouping
					// into lines.
					if (scrollAxes == Axes.XAxis)
					{
						tempContentLength += uiGourp.Size.x;
					}
					else
					{
						tempContentLength += uiGourp.Size.y;
					}
				}
			}
		}

		ContentLength = tempContentLength;
	}

	public UIGroup addItem()
	{
		UIGroup item = ObjectPool.Clone<UIGroup>(templete, contentContainer.transform, true);

		addItem(item);

		return item;
	}

	public void addItem(UIGroup item)
	{
		Transform transform = item.transform;
		transform.SetParent(contentContainer.transform);
		transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
		transform.localScale = Vector3.one;
		transform.SetSiblingIndex(contentContainer.transform.childCount - 1);

		// 현재 아이템의 위치 계산 (행과 열의 수에 따라 재설정)
		Vector3 lastItemLocalPosition = lastItemTransform == null ? Vector3.zero : lastItemTransform.localPosition;

		Vector3 itemPosition = Vector3.zero;

		// Adding the entry that was placed last a second time skips layout and leaves it at the
		// local origin.
		if (transform != lastItemTransform)
		{
			if (scrollAxes == Axes.YAxis)
			{
				itemPosition.y = lastItemLocalPosition.y - item.Bounds.size.y;

				// Example: Column 3, area width 300 (CellSize 100), items 50 high, Space (10,10).
				// The first three land at x -100, 10 and 110 with y 0. The fourth wraps to x -100,
				// y -60.
				if (1 < Column)
				{
					// 다음줄로 넘긴다
					if (Column <= curColumn)
					{
						itemPosition.y -= item.Bounds.size.y + Space.y;
						curColumn = 0;
					}

					// 다음 칸으로 지정
					itemPosition.x = (CellSize * curColumn) - scrollAreaSize.x / 2 + (CellSize / 2);
					if (0 < curColumn)
					{
						itemPosition.x += Space.x;
					}

					if (curColumn < Column)
					{
						itemPosition.y += item.Bounds.size.y;
					}

					curColumn++;
				}
			}
			else
			{
				itemPosition.x = lastItemLocalPosition.x + item.Bounds.size.x;

				if (1 < Row)
				{
					// 다음줄로 넘긴다
					if (Row <= curRow)
					{
						itemPosition.x += item.Bounds.size.x + Space.x;
						curRow = 0;
					}

					itemPosition.y = -(CellSize * curRow) + scrollAreaSize.y / 2 - (CellSize / 2);
					if (0 < curRow)
					{
						itemPosition.y -= Space.y;
					}

					if (curRow < Row)
					{
						itemPosition.x -= item.Bounds.size.x;
					}

					curRow++;
				}
			}
		}

		transform.localPosition = itemPosition;

		// count one row, on its first item
		if ((scrollAxes == Axes.YAxis && (curColumn == 1 || Column <= 1 || ContentLength == 0 )) ||
			(scrollAxes == Axes.XAxis && (curRow == 1 || Row <= 1 || ContentLength == 0 )))
		{
			// In the example above, items 1 and 4 each add 60, so four items give a ContentLength
			// of 120.
			if (scrollAxes == Axes.YAxis)
			{
				ContentLength += item.Bounds.size.y + Space.y;
			}
			else
			{
				ContentLength += item.Bounds.size.x + Space.x;
			}
		}

		lastItemTransform = transform;
	}

	public virtual void updateUI()
	{
		updateGrid();
		updateContentLength();
	}

	public void updateGrid()
	{
		if (uiGrid != null)
		{
			uiGrid.updateGrid();
		}
	}

	public int Row { get; set; }
	public int Column { get; set; }
	public Vector2 Space { get; set; }
	public float CellSize
	{
		get
		{
			if (scrollAxes == Axes.YAxis)
			{
				// A Column or Row of zero divides by zero and yields a non-finite float instead of
				// throwing.
				return scrollAreaSize.x / Column;
			}
			else
			{
				return scrollAreaSize.y / Row;
			}
		}
	}
} // end of UIScroll

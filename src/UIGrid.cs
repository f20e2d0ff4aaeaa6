using UnityEngine;

/// <summary>
/// Lays its active children out in cells, left to right and then down, each cell as big as the largest
/// child plus spacing. A row holds column cells; with column 0 a row holds as many as the BoxCollider
/// on the grid is wide, or all of them without one.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public Vector2 spacing;

	public int column;

	public void updateGrid()
	{
		Vector2 cell = Vector2.zero;
		int count = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				Vector3 size = childSize(child);
				cell.x = Mathf.Max(cell.x, size.x + spacing.x);
				cell.y = Mathf.Max(cell.y, size.y + spacing.y);
				count++;
			}
		}

		int perRow = column;
		if (perRow <= 0)
		{
			perRow = GetComponent<BoxCollider>() != null ? (int)cellCount(cell).x : count;
		}
		perRow = Mathf.Max(perRow, 1);

		int index = 0;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.localPosition = new Vector3(cell.x * (index % perRow), -cell.y * (index / perRow), child.localPosition.z);
				index++;
			}
		}
	}

	/// <summary>
	/// How many cells of the template fit across (x) and down (y) the BoxCollider on the grid, at least
	/// one each way.
	/// </summary>
	public Vector2 calcCellCount(UIGroup templete)
	{
		Vector3 size = templete.Size;
		return cellCount(new Vector2(size.x + spacing.x, size.y + spacing.y));
	}

	Vector2 cellCount(Vector2 cell)
	{
		BoxCollider area = GetComponent<BoxCollider>();
		Vector3 areaSize = area != null ? area.size : Vector3.zero;
		return new Vector2(
			cell.x <= 0 ? 1 : Mathf.Max(1, Mathf.FloorToInt((areaSize.x + spacing.x) / cell.x)),
			cell.y <= 0 ? 1 : Mathf.Max(1, Mathf.FloorToInt((areaSize.y + spacing.y) / cell.y)));
	}

	static Vector3 childSize(Transform child)
	{
		UIGroup group = child.GetComponent<UIGroup>();
		if (group != null)
		{
			return group.Size;
		}
		Renderer r = child.GetComponent<Renderer>();
		return r != null ? r.bounds.size : Vector3.zero;
	}
}

using UnityEngine;

public class UISortingGroup : MonoBehaviour
{
	/// <summary>
	/// 자동으로 설정되는 값. Sorting Group이하의 모든 Renderer은 최대 탑색되는 layer 순서보다 높아진다.
	/// </summary>
	[HideInInspector]
	public int depth;

	int tempOrder;

	/// <summary>
	/// Numbers the MeshRenderers under this object depth-first, starting at order + 1 on the given
	/// layer.
	/// </summary>
	public void setSortingIndex(string layerName, int order)
	{
		tempOrder = order;

		resetOrder(transform, layerName, order);

		depth -= order;
	}

	/// <summary>
	/// SortingGroup의 하위 계층 MeshRender 컴포넌트 순서 재조정.
	/// </summary>
	public void resetOrder(Transform t, string layerName, int order)
	{
		depth = Mathf.Max(depth, order);

		MeshRenderer m = t.GetComponent<MeshRenderer>();

		if (m != null)
		{
			m.sortingLayerName = layerName;
			m.sortingOrder = ++tempOrder;
		}

		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);

			// Children that have children recurse. A nested UISortingGroup numbers its own subtree
			// after the orders taken so far, and numbering goes on after its last.
			if (0 < c.childCount)
			{
				// Sorting Group이면 삽입.
				UISortingGroup sortingGroup = c.GetComponent<UISortingGroup>();
				if (sortingGroup == null)
				{
					resetOrder(c, layerName, tempOrder);
				}
				else
				{
					sortingGroup.setSortingIndex(layerName, tempOrder);
					tempOrder = sortingGroup.tempOrder;
				}
			}
			else
			{
				// For leaf children only a MeshRenderer is renumbered; other renderers keep their
				// order.
				MeshRenderer meshRenderer = c.GetComponent<MeshRenderer>();
				if (meshRenderer != null)
				{
					meshRenderer.sortingLayerName = layerName;
					meshRenderer.sortingOrder = ++tempOrder;
				}
			}
		}
	}
}

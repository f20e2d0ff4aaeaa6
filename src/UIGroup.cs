using UnityEngine;
using TMPro;

/// <summary>
/// A group of UI renderers handled as one: its bounds cover every enabled renderer under it.
/// </summary>
public class UIGroup : MonoBehaviour
{
	Renderer[] renderers;

	Bounds bounds;

	float alpha = 1;

	protected virtual void Awake()
	{
		updateBounds();
	}

	/// <summary>
	/// Collects the renderers under the group, inactive ones included.
	/// </summary>
	public void findRenderers()
	{
		renderers = GetComponentsInChildren<Renderer>(true);
	}

	/// <summary>
	/// World bounds of the enabled renderers; with none, an empty box at the group's position.
	/// </summary>
	public void updateBounds()
	{
		if (renderers == null)
		{
			findRenderers();
		}

		bool found = false;
		bounds = new Bounds(transform.position, Vector3.zero);
		foreach (Renderer r in renderers)
		{
			if (r != null && r.enabled)
			{
				if (found)
				{
					bounds.Encapsulate(r.bounds);
				}
				else
				{
					bounds = r.bounds;
					found = true;
				}
			}
		}
	}

	/// <summary>
	/// Transparency of every sprite and text under the group.
	/// </summary>
	public float Alpha
	{
		get
		{
			return alpha;
		}
		set
		{
			alpha = value;
			if (renderers == null)
			{
				findRenderers();
			}
			foreach (Renderer r in renderers)
			{
				if (r == null)
				{
					continue;
				}
				tk2dBaseSprite sprite = r.GetComponent<tk2dBaseSprite>();
				if (sprite != null)
				{
					Color c = sprite.color;
					c.a = value;
					sprite.color = c;
				}
				TMP_Text text = r.GetComponent<TMP_Text>();
				if (text != null)
				{
					text.alpha = value;
				}
			}
		}
	}

	public Bounds Bounds
	{
		get
		{
			return bounds;
		}
	}

	/// <summary>
	/// Bounds are recomputed on every read.
	/// </summary>
	public Vector3 Size
	{
		get
		{
			updateBounds();

			return bounds.size;
		}
	}
}

using UnityEngine;
using System.Text;

/// <summary>
/// Base of every piece of UI that the UI root holds.
/// </summary>
public class UIBase : MonoBehaviour
{
	/// <summary>
	/// Shared buffer for building texts.
	/// </summary>
	protected StringBuilder StringBuild = new StringBuilder();

	/// <summary>
	/// Where a piece of UI sets itself up; subclasses add their own setup.
	/// </summary>
	protected virtual void Awake()
	{
	}
}

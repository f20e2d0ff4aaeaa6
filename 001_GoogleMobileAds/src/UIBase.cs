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
	protected StringBuilder StringBuild;

	protected virtual void Awake()
	{
		StringBuild = new StringBuilder();
	}
}

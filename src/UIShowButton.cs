/*
 * A button that shows its target window through UI.Show, using the target's GameObject name, and
 * then plays audioName if one is set.
 */
using UnityEngine;


[RequireComponent( typeof( BoxCollider ) )]
[ExecuteInEditMode]
[RequireComponent(typeof(tk2dUIItem))]
public class UIShowButton : MonoBehaviour
{
	#region Member Fields
	
	/// <summary>
	/// The window name to display.
	/// </summary>
	public UIWindow target;

	public string audioName;
	
	tk2dUIItem uiItem;

	#endregion
	
	#region Unity lifecycle
	void Update()
	{
	}
	#endregion
	
	#region Callbacks
	/// <summary>
	/// Without a target nothing happens, not even the sound.
	/// </summary>
	void onClick( tk2dUIItem uiItem )
	{
		if (target != null)
		{
			UI.Show(target.name, true);

			if (string.IsNullOrEmpty(audioName) == false)
			{
				Audio.Play(audioName, 0f);
			}
		}

	}
	#endregion
}

/*
 * Level button colored white when the level parsed from the object's name is unlocked, black
 * otherwise.
 */
using UnityEngine;

public class UIHiddenLevelButton : UILevelButton
{
	protected static int	HiddenSpriteID = 59;

	public override void updateUI()
	{
		int level	= LevelManager.StringToLevel(name);
		IsUnlock	= LevelManager.IsUnlock(level, null, null);
		Color		= IsUnlock ? UnityEngine.Color.white : UnityEngine.Color.black;
	}
}

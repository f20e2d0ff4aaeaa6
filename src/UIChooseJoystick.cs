/*
 * Lets the player pick a joystick style and pauses the game map while the window is open, resuming
 * it on hide. A click stores the clicked item's name as the preference, parses it back to a type
 * (A when unset) and applies it to the joystick.
 */
using UnityEngine;

public class UIChooseJoystick : UIWindow
{
	void onClickJoystick(tk2dUIItem item)
	{
		PlayerPrefs.SetString(Key.JoystickType, item.name);
		UIJoystick.Type type = PlayerPrefs.GetString(Key.JoystickType, UIJoystick.Type.A.ToString()).TryParse<UIJoystick.Type>();
		UI.Find<UIJoystick>().JoystickType = type;

		PlayerPrefs.Save();

		hide();
	}

	protected override void onShow()
	{
		base.onShow();

		GameMap.Pause = true;
	}

	protected override bool onHide()
	{
		GameMap.Pause = false;
		return base.onHide();
	}

	public override void onKeyDown(KeyCode keyCode)
	{
		if(keyCode == KeyCode.Escape)
		{
			hide();

			// Escape writes nothing, so this puts the last saved type back on the joystick.
			UIJoystick.Type type = PlayerPrefs.GetString(Key.JoystickType, UIJoystick.Type.A.ToString()).TryParse<UIJoystick.Type>();
			UI.Find<UIJoystick>().JoystickType = type;
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Window manager on the UI root: shows the windows under it by name, and routes key presses to the
/// window shown last that is still open.
/// </summary>
public class UI : MonoBehaviour
{
	static UI instance;

	List<UIWindow> shownWindows = new List<UIWindow>();

	public static UI Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		foreach (UIWindow window in GetComponentsInChildren<UIWindow>(true))
		{
			window.OnShow += onShowWindow;
		}
	}

	void Update()
	{
		if (Input.anyKeyDown)
		{
			UIWindow top = TopWindow;
			if (top != null)
			{
				foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
				{
					if (Input.GetKeyDown(keyCode))
					{
						top.onKeyDown(keyCode);
					}
				}
			}
		}
	}

	void onShowWindow(UIWindow window)
	{
		shownWindows.Remove(window);
		shownWindows.Add(window);
	}

	/// <summary>
	/// Sent by a window that has closed.
	/// </summary>
	void OnHide(UIWindow window)
	{
		shownWindows.Remove(window);
	}

	/// <summary>
	/// The window shown last that is still open, or null.
	/// </summary>
	public static UIWindow TopWindow
	{
		get
		{
			for (int i = instance.shownWindows.Count - 1; 0 <= i; i--)
			{
				UIWindow window = instance.shownWindows[i];
				if (window != null && window.gameObject.activeInHierarchy)
				{
					return window;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Shows the window of that name (or hides it when visible is false); an unknown name logs an error
	/// and gives null.
	/// </summary>
	public static UIWindow Show(string name, bool visible = true)
	{
		foreach (UIWindow window in instance.GetComponentsInChildren<UIWindow>(true))
		{
			if (window.name == name)
			{
				if (visible)
				{
					window.show();
				}
				else
				{
					window.hide();
				}
				return window;
			}
		}

		Log.Error("No window named " + name);
		return null;
	}

	/// <summary>
	/// The UI piece of type T under the UI root, shown or not.
	/// </summary>
	public static T Find<T>() where T : Component
	{
		return instance.GetComponentInChildren<T>(true);
	}

	public static T Show<T>() where T : UIWindow
	{
		T window = Find<T>();
		window.show();
		return window;
	}

	/// <summary>
	/// Shows a message on screen, in the toast named "Toast" under the UI root.
	/// </summary>
	public static UIHudToast Toast(string message)
	{
		return toast("Toast", message);
	}

	/// <summary>
	/// Shows a message over the game, in the toast named "HudToast" under the UI root.
	/// </summary>
	public static UIHudToast HudToast(string message)
	{
		return toast("HudToast", message);
	}

	static UIHudToast toast(string name, string message)
	{
		foreach (UIHudToast toast in instance.GetComponentsInChildren<UIHudToast>(true))
		{
			if (toast.name == name)
			{
				return toast.show(message);
			}
		}
		Log.Error("No toast named " + name);
		return null;
	}
}

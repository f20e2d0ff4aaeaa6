/*
 * Base window. show activates it and scales it from 1.1 down to 1 over 0.35 seconds. hide
 * deactivates it only when onHide returns true, then notifies UI.Instance with OnHide in play mode
 * and runs OnClose.
 */
using UnityEngine;

using System;

using TMPro;
using DG.Tweening;
using SimpleJson;

public class UIWindow : UIBase
{
	#region Public Event
	public event Action<UIWindow> OnShow;

	public Action OnClose;
	#endregion

	#region Public Member Fields

	public TextMeshPro title;
	
	#endregion
	
	#region public Methods

	public virtual void onKeyDown(KeyCode keyCode)
	{
		switch(keyCode)
		{
			case KeyCode.Escape: close(); break;
		}
	}

	void close()
	{
		Audio.Play("Cancel", 0f);
		hide();
	}

	public void show()
	{
		gameObject.SetActive(true);
		onShow();
	}

	public void hide()
	{
		
		if (onHide() == true)
		{
			gameObject.SetActive(false);
			if (Application.isPlaying)
			{
				UI.Instance.SendMessage("OnHide", this, SendMessageOptions.DontRequireReceiver);
			}

			if (OnClose != null)
			{
				OnClose();
			}
		}
	}

	protected virtual void onShow()
	{
		if(OnShow != null)
		{
			OnShow(this);
		}

		transform.localScale = Vector3.one * 1.1f;
		// SetId tags the tween with this GameObject as its DOTween id.
		transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.InOutBack).SetId(gameObject);

	}

	protected virtual bool onHide() { return true; }

	public void setParams(params object[] args)
	{
		// Args alternate key and value; for example ("Title", "Options") sets the title text. An
		// odd count logs an error and applies nothing.
		if (args.Length % 2 == 0)
		{
			for (int i = 0; i < args.Length; i += 2)
			{
				onParam((string)args[i], args[i + 1]);
			}
		}
		else
		{
			Log.Error("Args's count must be even");
		}
	}

	protected virtual void onParam(string key, object obj)
	{
		if (key.Equals("Title") == true && title != null)
		{
			title.text = (string)obj;
		}
	}
	#endregion
}

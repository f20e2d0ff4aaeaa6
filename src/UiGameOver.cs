/*
 * Game-over window. On show it fades the message out after 1 s, then reveals the town button and
 * starts a 10-second countdown that returns to town at zero. A video-ad button offers a revival
 * while an ad is ready and the player has not revived yet. Escape opens the options window as a
 * paused window instead of closing this one. A game-over analytics event is sent, and any
 * exception it throws is ignored.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;

using UnityEngine.Cloud.Analytics;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class UIGameOver : UIWindow
{
	public TextMeshPro gameOverText;
	public GameObject toTownButton;
	public GameObject videoAdButton;
	public TextMeshPro leftTimeText;
	int leftTime;




	public override void onKeyDown(KeyCode keyCode)
	{
		// blocking back button	
		if(keyCode == KeyCode.Escape)
		{
			UI.Show<UIOption>().IsPauseWindow = true;
			GameMap.Pause = true;
			// The pause is lifted by the options window's close callback.
			UI.Find<UIOption>().OnClose		= ()=>{GameMap.Pause = false;};
		}
	}
	
	protected override void onShow()
	{
		base.onShow();

		leftTime	= 10;

		gameOverText.SetAlpha(1);
		toTownButton.SetActive(false);
		videoAdButton.SetActive(ADManager.IsReadyVideoAD && GameMap.Player.RevivalCount == 0);
		
		// To lobby move guide.
		DOTween.To((alpha)=>{gameOverText.SetAlpha(alpha);}, 1, 0, 0.5f).SetDelay(1.0f).OnComplete(()=>
		{
			toTownButton.SetActive(true);

			// The window may be inactive when the fade ends, so it is re-enabled. The countdown
			// only starts when the whole hierarchy is active, since a coroutine can't start on an
			// inactive object.
			if(gameObject.activeSelf == false)
			{
				gameObject.Enable();
			}
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine("coLeftTime");
			}
		}).SetId(gameObject);

		try
		{
			UnityAnalytics.CustomEvent("GameOver", new Dictionary<string, object>
				{
					{ "Gold", Inventory.Gold },
					{ "Class",	((Unit.Class)Character.Current.Class).ToString() },
					{ "Species",	((Unit.Species)Character.Current.Species).ToString() },
					{ "PlayerLevel",	Character.Current.Level },
					{ "MapLevel",	GameMap.LevelName }
				}
			);
		}
		catch(System.Exception)
		{
		}
	}

	/// <summary>
	/// Shows leftTime, waits a second, then decrements. Starting at 10, it shows 10 down to 1 and
	/// goes to town after the tenth second.
	/// </summary>
	IEnumerator coLeftTime()
	{
		while(true)
		{
			leftTimeText.SetText(leftTime);
			yield return new WaitForSeconds(1);
			
			leftTime--;
			if(leftTime <= 0)
			{
				onClickTown(null);
				break;
			}
		}
	}




	void onClickVideoAD(tk2dUIItem item)
	{
		ADManager.ShowVideoAD(
			(result)=>
			{
				if(result == ShowResult.Finished)
				{
					GameMap.Player.revival();
					hide();
				}
			}
			, true
		);
	}

	void onClickTown(tk2dUIItem item)
	{
		GameMap.Clear();
		UserData.Save();

		UI.Show<UIMain>();
		gameObject.SetActive(false);

		hide();
	}

	protected override bool onHide()
	{
		// Stopped by name to match how it was started. Killing the fade also keeps its OnComplete
		// from restarting the countdown after hiding.
		StopCoroutine("coLeftTime");
		DOTween.Kill(gameObject);

		return base.onHide();
	}
}

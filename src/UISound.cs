/*
 * Keeps a volume level under KEY in PlayerPrefs, shows it on a tk2d scrollbar's progress bar and
 * passes it to Audio.SetVolume through OnChangeValue. OnEnable loads the stored value, defaulting
 * to 1. Start finds the scrollbar. Update then writes the value into the bar once, and afterwards
 * applies the bar whenever it differs from oldProgressValue. Clicking toggles between zero and the
 * last level above zero.
 */
using UnityEngine;
using SimpleJson;


[ExecuteInEditMode]
public class UISound : MonoBehaviour
{
	#region Member Fields

	public string KEY;

	public GameObject button;

	public tk2dSprite disabledSprite;
	
	public GameObject sliderBackground;
	private tk2dUIScrollbar tk2dSliderBackground;

	public GameObject sliderButton;
	
	public GameObject sliderProgress;

	/// <summary>
	/// The last level above zero, restored on unmute: 0.4, then a click gives 0, then another click
	/// gives 0.4 again.
	/// </summary>
	private float oldProgressValue;

	private float progressValue;

	private bool inited = false;
	
	#endregion
	
	#region Unity lifecycle
	
	void OnEnable()
	{
		if( Application.isPlaying)
		{
			oldProgressValue = progressValue = PlayerPrefs.GetFloat(KEY, 1);

			inited = true;
		}
	}

	void OnDisable()
	{
		if (Application.isPlaying)
		{
			// Flushes the levels written with SetFloat to disk.
			PlayerPrefs.Save();
		}
	}

	void Start()
	{
		if(sliderBackground != null)
		{
			tk2dSliderBackground = sliderBackground.GetComponent<tk2dUIScrollbar>();
		}
	}
	void Update()
	{
		if (Application.isPlaying)
		{
			if(tk2dSliderBackground != null)
			{
				if(inited)
				{
					tk2dSliderBackground.highlightProgressBar.Value = oldProgressValue;
				}

				if(oldProgressValue != tk2dSliderBackground.highlightProgressBar.Value || inited)
				{
					OnScrollingStart(tk2dSliderBackground.highlightProgressBar);
					inited = false;
				}
			}
		}
	}
	#endregion
	
	void onClick(tk2dUIItem uiItem)
	{
		if(tk2dSliderBackground != null)
		{
			if(tk2dSliderBackground.highlightProgressBar.Value <= 0)
			{
				oldProgressValue = oldProgressValue <= 0 ? 1 : oldProgressValue;
				tk2dSliderBackground.highlightProgressBar.Value = oldProgressValue;
			}
			else
			{
				tk2dSliderBackground.highlightProgressBar.Value = 0;
			}

			OnScrollingStart(tk2dSliderBackground.highlightProgressBar);
		}
		else
		{
			// Without a scrollbar, only the stored level decides: a level above zero mutes, and
			// zero restores full volume.
			OnScrollingStart(progressValue <= 0 ? 1f : 0f);
		}
	}

	void updateThumbButtonPosition()
	{
		if(sliderBackground != null)
		{
			Vector3 pos = sliderProgress.transform.position;
			// Puts the thumb at the right edge of the progress fill.
			pos.x += sliderProgress.renderer.bounds.size.x;
			tk2dSliderBackground.thumbTransform.position = pos;
		}
	}

	void OnScrollingStart(tk2dUIProgressBar progressBar)
	{
		OnScrollingStart(progressBar.Value);
	}

	void OnScrollingStart(float value)
	{
		if (0 < value)
		{
			oldProgressValue = value;
		}

		
		PlayerPrefs.SetFloat(KEY, value);


		updateThumbButtonPosition();

		if (disabledSprite != null)
		{
			disabledSprite.gameObject.SetActive(value <= 0 ? true : false);
		}

		progressValue = value;

		OnChangeValue(value);
	}
	
	public virtual void OnChangeValue(float value)
	{
		Audio.SetVolume(KEY, value);

	}
}

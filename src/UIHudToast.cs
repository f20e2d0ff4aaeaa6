using UnityEngine;
using TMPro;

/// <summary>
/// A short message on screen that hides itself after a while.
/// </summary>
public class UIHudToast : MonoBehaviour
{
    static int showing;

    public TextMeshPro text;
    public float duration = 1.5f;

    float leftTime;

    /// <summary>
    /// True while a toast is on screen.
    /// </summary>
    public static bool IsShowing
    {
        get { return 0 < showing; }
    }

    public UIHudToast show(string message)
    {
        text.text = message;
        leftTime = duration;
        gameObject.SetActive(true);
        return this;
    }

    public UIHudToast audio(string audioName)
    {
        Audio.Play(audioName);
        return this;
    }

    void OnEnable()
    {
        showing++;
    }

    void OnDisable()
    {
        showing--;
    }

    void Update()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}

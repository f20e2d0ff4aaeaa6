/*
 * Options window that also serves as the pause window: IsPauseWindow switches the pause object and
 * the title text. The joystick choice is saved in PlayerPrefs as the clicked button's name.
 * refreshJoystick reads that choice back (A by default), dims the option not chosen, and applies
 * it to the live joystick only in pause mode. Exit map clears the map, hides the game-over UI and
 * returns to the main window.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class UIOption : UIWindow
{
    public GameObject pauseObject;

    #region GAME

    public GameObject inactiveTypeA;
    public GameObject inactiveTypeB;

    protected override void onShow()
    {
        base.onShow();

        // Every show starts in plain option mode.
        IsPauseWindow = false;
        refreshJoystick();
    }

    protected override bool onHide()
    {
        return base.onHide();
    }

    public bool IsPauseWindow
    {
        get
        {
            return pauseObject.activeInHierarchy;
        }
        set
        {
            title.text = value ? T.UI.Pause : T.UI.Option;
            pauseObject.SetActive(value);
        }
    }

    void onClickJoystick(tk2dUIItem item)
    {
        // The button's object name is what gets stored, so joystick buttons must be named after
        // UIJoystick.Type values for TryParse to read them back.
        PlayerPrefs.SetString(Key.JoystickType, item.name);

        refreshJoystick();
    }

    void onClickExitMap(tk2dUIItem item)
    {
        GameMap.Clear();
        UI.Find<UITop>().hideCompleteButton();
        UI.Find<UIGameOver>().hide();
        UI.Show<UIMain>();

        base.hide();
    }

    private void refreshJoystick()
    {
        var joystickType = PlayerPrefs.GetString(Key.JoystickType, UIJoystick.Type.A.ToString()).TryParse<UIJoystick.Type>();
        // Each inactive overlay covers the type that is not chosen: B selected shows A's overlay,
        // and A selected shows B's.
        inactiveTypeA.SetActive(joystickType == UIJoystick.Type.B);
        inactiveTypeB.SetActive(joystickType == UIJoystick.Type.A);

        // The live joystick only changes in pause mode.
        if (IsPauseWindow)
        {
            UI.Find<UIJoystick>().JoystickType = joystickType;
        }
    }

    #endregion
}

/*
 * Main menu window that switches between a main group of character slots and a room group, using
 * short alpha cross-fades. Picking a filled slot selects that character and opens the room.
 * Opening the room also builds a hidden pooled player linked to the character and sets it as
 * GameMap.Player, so stat panels have a player to read. Escape returns from the room to the main
 * group. From the main group, Escape shows a close ad whose callback sets a flag that Update turns
 * into a quit.
 */
using UnityEngine;
using DG.Tweening;

public class UIMain : UIWindow, UIScrollItemClickListener
{
    public GameObject plain;
    public UIGroup main;
    public UIGroup room;

    public UISkinedPlayer skinedRoomPlayer;

    public UICharacterSlots characterSlots;

    public static float TweenTime = 0.075f;
    private float RoomX = -17f;
    private float MainX = 0f;
    private Ease ease = Ease.OutQuad;

    private PlayerBase dummyPlayerForStat;

    protected override void Awake()
    {
        base.Awake();
        main.findRenderers();

        // The room group is enabled and then disabled right away, so it ends Awake hidden.
        room.Enable();
        room.Disable();
    }
    bool exitGame;
    void Update()
    {
        // The close-ad callback only sets exitGame; the quit itself happens in the next Update of
        // this window.
        if (exitGame)
        {
            exitGame = false;
            Application.Quit();
        }
    }

    #region GENERAL

    protected override void onShow()
    {
        base.onShow();
        var top = UI.Find<UITop>();
        top.reset();

        UI.Find<UIJoystick>().hide();
        Audio.StopBGM("BGM1");
    }

    public void showRoom()
    {
        // Earlier fades are killed without completing, so two cross-fades never run at once. A
        // killed fade-out never reaches its OnComplete group swap.
        DOTween.Kill(main.gameObject, false);
        DOTween.Kill(room.gameObject, false);

        // Each half lasts TweenTime, 0.075 s, so a full switch takes 0.15 s. Main fades to 0, the
        // groups swap active state, then the room fades from 0 to 1.
        DOTween.To((value) =>
        {
            main.Alpha = value;
        }, 1, 0, TweenTime).SetEase(ease).OnComplete(() =>
        {
            main.gameObject.SetActive(false);
            room.gameObject.SetActive(true);

            DOTween.To((value) =>
            {
                room.Alpha = value;
            }, 0, 1, TweenTime).SetEase(ease).SetId(room.gameObject);
        }).SetId(main.gameObject);

        skinedRoomPlayer.setCharacter(Character.Current);

        // The dummy is a pooled object named after the class. Its item list and skill cache are
        // cleared before linking so nothing carries over from its last use.
        dummyPlayerForStat = ObjectPool.Obtain(((Unit.Class)Character.Current.Class).ToString(), null).GetComponent<PlayerBase>();
        dummyPlayerForStat.item.clear();
        dummyPlayerForStat.skill.ClearCache();
        dummyPlayerForStat.linkData(Character.Current, true);
        GameMap.Player = dummyPlayerForStat;

        // The dummy stays inactive; it exists only to supply stats through GameMap.Player.
        dummyPlayerForStat.gameObject.SetActive(false);
    }

    public void showMain()
    {
        DOTween.Kill(main.gameObject, false);
        DOTween.Kill(room.gameObject, false);

        DOTween.To((value) =>
        {
            room.Alpha = value;
        }, 1, 0, TweenTime).SetEase(ease).OnComplete(() =>
        {
            room.gameObject.SetActive(false);
            main.gameObject.SetActive(true);

            DOTween.To((value) =>
            {
                main.Alpha = value;
            }, 0, 1, TweenTime).SetEase(ease).SetId(main.gameObject);
        }).SetId(room.gameObject);
    }

    public void UpdateUI()
    {
        characterSlots.updateUI();
    }

    #endregion

    public void onClickScrollItem(UIScrollItem item)
    {
        // An index at or past the character count is an empty slot. For example, with 2
        // characters, slot 2 opens CreateCharacter, while slot 1 chooses that character and opens
        // the room.
        if (Character.Count <= item.Index && 0 <= item.Index)
        {
            UI.Show("CreateCharacter");
        }
        else
        {
            Character.Choose(item.Index);
            showRoom();
        }

        Audio.Play("Button");
    }

    void onClickRemoveCharacter(tk2dUIItem item)
    {
        // The remove button sits under the scroll item whose Index picks the character.
        var index = item.transform.parent.GetComponent<UIScrollItem>().Index;
        UI.Show<UICharacterRemove>().set(Character.Get(index));
    }

    void onClickDungeon(tk2dUIItem item)
    {
        UI.Show<UIWorldMap>();
    }

    public override void onKeyDown(KeyCode keyCode)
    {
        if (keyCode == KeyCode.Escape)
        {
            // The room is checked before the main group; if neither is active, Escape does
            // nothing.
            if (IsRoom)
            {
                showMain();
            }
            else if (IsMain)
            {
                ADManager.ShowCloseAD(() =>
                    {
                        exitGame = true;
                    });
            }
        }
    }

    bool IsMain
    {
        get
        {
            // activeInHierarchy is also false while this window itself is inactive.
            return main.gameObject.activeInHierarchy;
        }
    }

    bool IsRoom
    {
        get
        {
            return room.gameObject.activeInHierarchy;
        }
    }
}

/*
 * Level node on the world map. updateUI parses the level number from the object's name, picks a
 * sprite from the stored score or the lock state, and sets IsUnlock. IsUnlock also switches the
 * collider. Clicks on an unlocked node go to the world map; clicks on a locked node play an error
 * sound. Color tints the node and its road sprites together.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class UILevelButton : UIRequireLevel
{
    [HideInInspector]
    public tk2dBaseSprite[] hiddenLevelRoad;

    [HideInInspector]
    public tk2dBaseSprite sprite;

    public virtual void updateUI()
    {
        // The level comes from the GameObject name, so each button must be named in the format
        // LevelManager.StringToLevel parses.
        int level = LevelManager.StringToLevel(name);
        var score = LevelManager.GetScore(level);

        // Any positive score counts as unlocked without asking LevelManager. Scores above 3 use
        // the same sprite as a score of 3.
        if (0 < score)
        {
            if (score == 1) sprite.spriteId = Score1ID;
            else if (score == 2) sprite.spriteId = Score2ID;
            else if (score == 3) sprite.spriteId = Score3ID;
            else sprite.spriteId = Score3ID;
            IsUnlock = true;
        }
        else
        {
            // Only levels without a score ask LevelManager whether they are open.
            IsUnlock = LevelManager.IsUnlock(level);
            if (IsUnlock)
            {
                sprite.spriteId = UnlockID;
            }
            else
            {
                sprite.spriteId = LockID;
            }
        }
    }

    /// <summary>
    /// These are sprite ids in the button sprite's collection. They are static, so every level
    /// button shares them.
    /// </summary>
    protected static int Score1ID = 71;
    protected static int Score2ID = 72;
    protected static int Score3ID = 73;

    protected static int UnlockID = 70;
    protected static int LockID = 64;

    /// <summary>
    /// 상호작용 여부 (클릭가능여부)
    /// </summary>
    public bool IsUnlock
    {
        get
        {
            return _isUnlock;
        }
        set
        {
            _isUnlock = value;
            // The collider is switched together with the flag.
            this.collider.enabled = value;
        }
    }

    private bool _isUnlock;

    public void onClick(tk2dUIItem item)
    {
        if (IsUnlock)
        {
            UI.Find<UIWorldMap>().onClickLevel(item);

            Audio.Play("Button");
        }
        else
        {
            Audio.Play("Error");
        }
    }

    /// <summary>
    /// 색상
    /// </summary>
    public Color Color
    {
        get
        {
            return sprite.color;
        }
        set
        {
            sprite.color = value;
            // Road sprites get the same tint as the node, and a null array is skipped.
            if (hiddenLevelRoad != null)
            {
                for (int i = 0; i < hiddenLevelRoad.Length; ++i)
                {
                    hiddenLevelRoad[i].color = value;
                }
            }
        }
    }
}

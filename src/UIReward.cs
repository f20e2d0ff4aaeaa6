/*
 * Chest reward screen. setItems copies the level's reward table, pads it with gold entries,
 * shuffles it, and lays out one closed chest per entry. If no entry has a code value above 2, the
 * completion callback runs at once and no chests are built. canOpen gates opening: the first chest
 * can open, and after that one more per fully watched video ad, which also shakes the closed
 * chests. The prize comes from the shared reward list at click time, not from the chest clicked.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;

public class UIReward : UIWindow
{
    public UIChest chestTemplete;
    public UIGrid chestList;
    public GameObject oneMoreButton;

    System.Action onComplete;
    Reward<Item.Code> rewards;
    bool canOpen;

    protected override void onShow()
    {
        base.onShow();
    }

    public void setItems(string levelName, bool fillGold, System.Action onCompleteChoose)
    {
        this.onComplete = onCompleteChoose;
        oneMoreButton.SetActive(false);
        canOpen = true;

        var level = LevelManager.StringToLevel(levelName);
        bool hasItem = false;
        var reward = WorldInfo.Get(levelName).reward;
        for (int i = 0; i < reward.Count; ++i)
        {
            // Only entries whose code value is above 2 make the screen worth showing.
            if ((int)reward[i].item > 2)
            {
                hasItem = true;
                break;
            }
        }
        if (hasItem)
        {
            // The table is deep-cloned so added gold and removed picks never change WorldInfo's
            // data.
            rewards = reward.DeepClone();
            bool hasGold = false;
            for (int i = 0; i < rewards.Count; ++i)
            {
                if (rewards[i].item == Item.Code.Gold)
                {
                    hasGold = true;
                    break;
                }
            }
            // Gold is added only when the table has no gold entry already.
            if (!hasGold)
            {
                float totalChance = 0;
                for (int i = 0; i < rewards.Count; ++i)
                {
                    totalChance += rewards[i].chance;
                }
                // Added gold always totals half the existing chance. A table of 6 entries with
                // chances summing 60 gets one gold entry at 30. A table of 3 entries summing 60
                // gets 2 gold entries at 15 each, bringing it to 5. Each amount is level × 10 × a
                // random 0.5–1.5, truncated, so level 4 gives 20 to 60 gold.
                if (rewards.Count >= 5)
                {
                    rewards.add(Item.Code.Gold, totalChance / 2, (int)(level * 10 * MathUtil.random(0.5f, 1.5f)));
                }
                else
                {
                    int diffCount = 5 - rewards.Count;
                    for (int i = 0; i < diffCount; ++i)
                    {
                        rewards.add(Item.Code.Gold, totalChance / 2 / diffCount, (int)(level * 10 * MathUtil.random(0.5f, 1.5f)));
                    }
                }
            }
            rewards.shuffle();
        }
        else
        {
            // The chests from an earlier call stay as they were, since the return comes before the
            // rebuild.
            onComplete();
            onCompleteChoose = null;
            return;
        }

        // Old chests go back to the pool before one new chest per reward is cloned. Every new
        // chest is named "closed", and that name is how clicks and shuffles tell chests apart.
        chestList.transform.ReleaseChildrenPool();
        for (int i = 0; i < rewards.Count; ++i)
        {
            ObjectPool.Clone(chestTemplete, chestList.transform).name = "closed";
        }

        chestList.updateGrid();
    }

    void onClickChest(tk2dUIItem item)
    {
        // Opened chests ignore clicks, so each draws at most one reward, and only one chest opens
        // per choice: the first, then one after each watched video.
        if (item.name.Equals("opened") || !canOpen) return;
        canOpen = false;

        // The prize is taken from the reward list when clicked, so the chest's position has no
        // bearing on what it gives.
        var selecteditem = rewards.chooseAndRemove();

        item.GetComponent<UIChest>().open(selecteditem, 1);

        // Renaming marks this chest so later clicks and shuffles skip it.
        item.name = "opened";

        // show one more video button
        if (ADManager.IsReadyVideoAD)
        {
            oneMoreButton.SetActive(true);
        }
    }

    void onClickOneMore(tk2dUIItem item)
    {
        // Only a fully watched video reshuffles the closed chests and lets one more open.
        ADManager.ShowVideoAD((result) =>
        {
            if (result == ShowResult.Finished)
            {
                canOpen = true;
                showSuffle();
            }
        });
        // The button hides whether or not the video finishes. After a skipped video, canOpen stays
        // false, so no further chest can open and the button cannot return.
        oneMoreButton.SetActive(false);
    }

    void showSuffle()
    {
        var parent = chestList.transform;
        // The list is reshuffled, then each closed chest is reset and slides to x = 0 and back to
        // its own saved x over 0.5 s in total.
        rewards.shuffle();
        for (int i = 0; i < parent.childCount; ++i)
        {
            var chest = parent.GetChild(i);
            if (!chest.name.Equals("opened"))
            {
                chest.GetComponent<UIChest>().close();
                float originalX = chest.localPosition.x;
                chest.DOLocalMoveX(0f, 0.25f).SetEase(Ease.InSine).OnComplete(() =>
                {
                    chest.DOLocalMoveX(originalX, 0.25f).SetEase(Ease.OutSine);
                });
            }
        }
    }
}

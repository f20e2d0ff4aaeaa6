using UnityEngine;
using TMPro;

/// <summary>
/// A reward chest: closed, or open with the reward it gave.
/// </summary>
public class UIChest : MonoBehaviour, IPoolItem
{
    public TextMeshPro rewardText;

    /// <summary>
    /// Gives count times the entry's amount, gold to the purse and items one by one to the bag, and
    /// shows what was given.
    /// </summary>
    public void open(Reward<Item.Code>.Entry reward, int count)
    {
        int amount = reward.count * count;
        if (reward.item == Item.Code.Gold)
        {
            Inventory.Gold += amount;
            rewardText.text = amount.ToGold();
        }
        else
        {
            for (int i = 0; i < amount; i++)
            {
                Inventory.Add((int)reward.item, 1);
            }
            rewardText.text = reward.item.GetData().Name;
        }
    }

    public void close()
    {
        rewardText.text = "";
    }

    /// <summary>
    /// A chest taken again from the pool starts closed.
    /// </summary>
    public void AwakePoolItem()
    {
        close();
    }

    public void OnReleasePoolItem()
    {
    }
}

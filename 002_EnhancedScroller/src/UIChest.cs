using UnityEngine;

/// <summary>
/// A reward chest: closed, or open with the reward it gave.
/// </summary>
public class UIChest : MonoBehaviour
{
    public void open(Reward<Item.Code>.Entry reward, int count)
    {
        throw new System.NotImplementedException();
    }

    public void close()
    {
        throw new System.NotImplementedException();
    }
}

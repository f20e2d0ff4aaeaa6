using UnityEngine;

/// <summary>
/// A coin dropped on the field; picking it up adds its value to the gold. A coin that lands within
/// the hero's pet's pick-up range is the pet's next target.
/// </summary>
public class Gold : FieldItemBase
{
    /// <summary>
    /// Coin values, largest first.
    /// </summary>
    public static int[] Types = new int[] { 100, 10, 1 };

    public int Value;

    protected override void onGround()
    {
        Pet pet = GameMap.Player != null ? GameMap.Player.pet : null;
        if (pet != null && pet.targetGold == null && Extensions.DistanceX(transform.position, GameMap.Player.transform.position) <= pet.PickUpRange)
        {
            pet.targetGold = this;
        }
    }

    public override void pickUp(Collider2D picker)
    {
        Inventory.Gold += Value;
        base.pickUp(picker);
    }
}

/*
 * Runs level 0-1 with a Genie equipped in the pet slot and its waves stopped, then checks pickups.
 * Drop places pooled gold or items by hand. The hero picks up what lands near it. The pet picks a
 * coin within its range as targetGold and brings it back. The hero's ItemPickup.OnPickUp is hooked
 * so the pickups can be seen, and Engine.Run moves time forward.
 */
using UnityEngine;
using Xunit;

public class PetTests
{
    static T Drop<T>(string prefab, float x) where T : FieldItemBase
    {
        T item = ObjectPool.Obtain(prefab).GetComponent<T>();
        item.transform.position = new Vector3(x, 1, 0);
        // Each drop starts at height 1 with an upward speed of 1, so it rises a little before it
        // falls.
        item.velocityY = 1;
        return item;
    }

    [Fact]
    public void The_hero_picks_up_drops_and_the_pet_fetches_coins_in_its_range()
    {
        Game.Boot();
        // The pet is equipped before GameMap.Start, so the hero starts the level with the Genie.
        Character.Current.equip((int)ItemSlot.Type.Pet, new ItemSlot { Code = (int)Item.Code.Genie, Count = 1, Level = 1 });
        GameMap.Start("0-1");
        GameMap.Current.StopAllCoroutines();
        PlayerBase hero = GameMap.Player;
        Pet pet = hero.pet;
        Assert.Equal(3, pet.PickUpRange);
        System.Collections.Generic.List<FieldItemBase> picked = new System.Collections.Generic.List<FieldItemBase>();
        hero.GetComponent<ItemPickUp>().OnPickUp = picked.Add;

        Drop<Gold>("Gold", 0).Value = 10;
        FieldItem ring = Drop<FieldItem>("FieldItem", 0);
        ring.Code = Item.Code.PowerRing;
        Engine.Run(1);
        Assert.Equal(10, Inventory.Gold);
        Assert.Equal((int)Item.Code.PowerRing, Inventory.Get(0).Code);
        Assert.NotEmpty(picked);
        hero.transform.position = new Vector3(3, 0, 0);
        Engine.Run(3);
        // After the hero moves to x 3, the pet follows it to somewhere between 2 and 3.5.
        Assert.InRange(pet.transform.position.x, 2f, 3.5f);

        // With the pet near x 3 and a PickUpRange of 3, the coin at 5.5 is in range and the one at
        // 9 is not.
        Gold near = Drop<Gold>("Gold", 5.5f), far = Drop<Gold>("Gold", 9);
        near.Value = far.Value = 5;
        Engine.Run(0.7f);
        Assert.Same(near, pet.targetGold);
        GameMap.Pause = true;
        float x = pet.transform.position.x;
        Engine.Run(1);
        // While the game is paused the pet does not move.
        Assert.Equal(x, pet.transform.position.x);
        GameMap.Pause = false;
        Engine.Run(3);
        // Gold is 10 + 5 = 15. The coin at 9 is still active, and the pet has come back near the
        // hero.
        Assert.Equal(15, Inventory.Gold);
        Assert.True(far.gameObject.activeSelf);
        Assert.InRange(pet.transform.position.x, 2f, 4f);
    }
}

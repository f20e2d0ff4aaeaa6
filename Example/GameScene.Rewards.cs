// The host example's scene, after a level: game over and the rewards.
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildRewards()
    {
        // Both buttons send to the game-over window itself and sit side by side at y -2, at x -1
        // and 1. Each gets a Text child as its label.
        UIGameOver over = Window<UIGameOver>("GameOver");
        over.gameOverText = Text("GameOverText", over.gameObject, "GAME OVER");
        over.leftTimeText = Text("LeftTime", over.gameObject, "");
        over.toTownButton = Button("ToTown", over.gameObject, over.gameObject, "onClickTown", -1, -2).gameObject;
        over.videoAdButton = Button("VideoAD", over.gameObject, over.gameObject, "onClickVideoAD", 1, -2).gameObject;
        Text("Text", over.toTownButton, "To town");
        Text("Text", over.videoAdButton, "Revive");

        UIReward reward = Window<UIReward>("Reward");
        reward.chestList = Node("Chests", reward.gameObject, typeof(UIGrid)).GetComponent<UIGrid>();
        // The chest grid spaces its entries 0.2 apart along x only.
        reward.chestList.spacing = new Vector2(0.2f, 0);
        // The chest button becomes the template that UIReward keeps in chestTemplete, and its
        // click sends onClickChest to the reward window.
        GameObject chest = Button("Chest", reward.gameObject, reward.gameObject, "onClickChest", 0, 2).gameObject;
        reward.chestTemplete = chest.AddComponent<UIChest>();
        reward.chestTemplete.rewardText = Text("Reward", chest, "");
        // The template is deactivated so that the template object itself never shows.
        chest.SetActive(false);
        reward.oneMoreButton = Button("OneMore", reward.gameObject, reward.gameObject, "onClickOneMore", 0, -2).gameObject;
        Text("Text", reward.oneMoreButton, "One more");
    }
}

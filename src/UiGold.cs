/*
 * Shows current gold and refreshes whenever the inventory reports a change. The handler is added
 * on enable and removed on disable, so disabled labels stop receiving updates.
 */
using UnityEngine;
using TMPro;

public class UIGold : MonoBehaviour
{
	public TextMeshPro gold;




	void OnEnable()
	{
		Inventory.OnChanged += updateUI;

		updateUI();
	}

	void OnDisable()
	{
		Inventory.OnChanged -= updateUI;
	}

	void updateUI()
	{
		gold.text = Inventory.Gold.ToString();
	}
}

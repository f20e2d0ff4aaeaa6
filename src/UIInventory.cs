/*
 * Grid of inventory slots. At runtime Start adds one item per bag slot in five columns, and
 * updateUI refreshes every slot. Clicking a non-empty slot opens the item detail window for that
 * inventory entry.
 */
using tk2dRuntime.TileMap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIInventory : UIScroll, UITabClickListener
{
    public static int CurrentBag;
	
	UIItemSlot[] slots;




	void Start()
	{
		if (Application.isPlaying)
		{
			Column = 5;
			for(int i=0;i<Inventory.BagSize;++i)
			{
				addItem();
			}
		}
	}

	public void updateUI()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}

		// The template is detached so the child search below can't pick it up as a slot.
		templete.transform.SetParent(null);
		
		// Slots are searched once, inactive ones included, and the array is reused on later
		// refreshes.
		if(slots == null)
		{
			slots	= contentContainer.transform.FindAllInChildren<UIItemSlot>(true);
		}
		
		for(int i = 0; i < slots.Length; ++i)
		{
			slots[i].updateUI();
		}
	}

	public void onClickTab(UITabItem item)
    {

    }

	public void onClickItem(tk2dUIItem item)
    {
		UIItemSlot slot = item.GetComponent<UIItemSlot>();
		if(Inventory.IsEmpty(Inventory.Get(slot.SlotIndex)) == false)
		{	
			ItemSlot itemSlot	= Inventory.Get(slot.SlotIndex);
			UI.Show<UIItemDetail>().setItem(itemSlot);
		}
    }
}

/*
 * Shows a dungeon's drop table and runs a start callback when the window is clicked. set returns
 * the scroll's pooled items, adds one drop sprite per entry from the dungeon's world info, and
 * lays out the scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDungeonDetail : UIWindow
{
	public UIScroll dropItemScroll;
	
	System.Action onClickStart;




	public UIDungeonDetail	set(string dungeonName, System.Action onClickStart)
	{
		this.onClickStart	= onClickStart;

		dropItemScroll.releaseAllItems();
		List<Item.DropChance> dropList	= WorldInfo.Get(dungeonName).getDropItems();
		for(int i=0;i<dropList.Count;++i)
		{
			dropItemScroll.addItem().GetComponent<UIDropItemSprite>().set(dropList[i].Code, dropList[i].Chance);
		}
		
		// The scroll is laid out at unit scale and the window's scale is restored afterwards, so
		// the current window scale does not skew the measured positions.
		Vector3	originScale	= transform.localScale;
		transform.localScale	= Vector3.one;
		dropItemScroll.updateUI();
		transform.localScale	= originScale;
		
		return	this;
	}




	void	onClick(tk2dUIItem item)
	{
		// The window is hidden before the callback runs.
		hide();
		if(onClickStart != null)
		{
			onClickStart();
		}
	}
}

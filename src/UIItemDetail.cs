/*
 * Item detail window for owned items and shop items. setItem fills the title, option rows, sell or
 * buy price and upgrade controls, and records the shown item in Current. An ItemSlot passed to
 * setItem(ItemSlot) is kept in playersItem, and sell and upgrade act on it directly; buying works
 * only while it is null. An upgrade runs in steps: doUpgrade checks gold and starts a 1.5 s gauge,
 * then onCompleteUpgrading rolls the result, charges gold and saves, and after a delay it reloads
 * or hides. playersItem and the callbacks are cleared when the object is disabled.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIItemDetail : UIWindow
{
	/// <summary>
	/// Snapshot of the shown item. UpgradeChance scales the data's chance by 100, so 0.25 reads as
	/// 25.
	/// </summary>
	public struct ItemInfo
	{
		internal EncInt	code;
		public EncInt	Level;
		public bool		IsShopItem;

		public Item.Code Code
		{
			get
			{
				return (Item.Code)code.Value;
			}
		}

		public float UpgradeChance
		{
			get
			{
				return Code.GetData().GetUpgradeChance(Level) * 100.0f;
			}
		}
		
		public int UpgradePrice
		{
			get
			{
				return Code.GetData().GetUpgradePrice(Level);
			}
		}

	}
	/// <summary>
	/// Overwritten at the end of each setItem(Item.Data…) call; Level holds the clamped level.
	/// </summary>
	public ItemInfo	Current	= new ItemInfo();

	System.Action OnCompleteSell;
	System.Action OnCompleteEquip;
	System.Action<bool> OnCompleteUpgrade;
	

	List<UIItemOption> optionList = new List<UIItemOption>();

	public UIItemDetailSprite	currentItem;
	public GameObject maxText;
	public UIBuyButton buyButton;

	public UIItemSprite			upgradeBefore;
	public UIUpgradeResultSprite	upgradeResult;
	public GameObject				upgradeObject;
	public UIUpgradeButton			upgradeButton;
	public GameObject				upgradingObject;
	public UIGauge					upgradingGauge;

	public GameObject sellButton;
	public TMPro.TextMeshPro sellPrice;

	
	public UIGrid			optionParent;
	public UIItemOption 	optionTemplete;
	public tk2dUILayout		layout;
	/// <summary>
	/// Bounds are captured in Awake so each setItem can reset them before Reshape, which applies
	/// offsets; without the reset, each call would shift the previous result again.
	/// </summary>
	Vector3 layoutOriginMin;
	Vector3 layoutOriginMax;





	protected override void Awake()
	{
		// The template row is hidden so only pooled clones show in the option grid.
		optionTemplete.gameObject.SetActive(false);
		layoutOriginMin	= layout.GetMinBounds();
		layoutOriginMax	= layout.GetMaxBounds();
	}

	/// <summary>
	/// Returns the pooled rows, hides the upgrade visuals and kills tweens and delayed calls keyed
	/// to this object, so a pending delayed reload or hide from an upgrade can't fire after
	/// closing.
	/// </summary>
	protected override bool onHide()
	{
		releaseUIItemOptions();

		upgradingObject.Disable();
		upgradeBefore.Disable();
		upgradeResult.Disable();
		upgradeObject.Disable();
		DOTween.Kill(gameObject);
		return base.onHide();
	}

	void OnDisable()
	{
		OnCompleteEquip	= OnCompleteSell = null;
		OnCompleteUpgrade	= null;
		// With playersItem cleared, the next setItem(Code/Data) call treats the item as not owned.
		playersItem	= null;
	}




	/// <summary>
	/// Rows go back to the object pool, and the list is cleared so they are not released twice.
	/// </summary>
	void releaseUIItemOptions()
	{
		for(int i=0;i<optionList.Count; ++i)
		{
			ObjectPool.Release(optionList[i].gameObject);
		}
		optionList.Clear();

	}

	public UIItemDetail	setOnCompleteSell(System.Action callBack)
	{
		OnCompleteSell	= callBack;
		return	this;
	}

	public UIItemDetail	setOnCompleteEquip(System.Action callBack)
	{
		OnCompleteEquip	= callBack;
		return	this;
	}

	public UIItemDetail	setOnCompleteUpgrade(System.Action<bool> callBack)
	{
		OnCompleteUpgrade	= callBack;
		return	this;
	}
	public ItemSlot	playersItem;
	
	/// <summary>
	/// Keeps the slot reference, so selling and upgrading change this inventory entry in place.
	/// </summary>
	public UIItemDetail	setItem(ItemSlot item)
	{
		playersItem	= item;
		return	setItem((Item.Code)item.Code, item.Level);
	}

	public UIItemDetail	setItem(Item.Code code, int level = 1, bool isShopItem = false)
	{
		return	setItem(code.GetData(), level, isShopItem);
	}
	
	public UIItemDetail	setItem(Item.Data itemData, int level = 1, bool isShopItem = false)
	{
		// All layout work happens at unit scale, and the original scale is restored near the end.
		Vector3	originScale = transform.localScale;
		transform.localScale = Vector3.one;
		optionParent.Enable();
		upgradeResult.Disable();
		upgradeBefore.Disable();
		currentItem.Enable();

		releaseUIItemOptions();
		
		switch(itemData.Grade)
		{
		case Item.Grade.Unique:
			title.color = Item.GradeColor.Unique;
			break;
		case Item.Grade.Legendary:
			title.color = Item.GradeColor.Legendary;
			break;
		case Item.Grade.Epic:
			title.color = Item.GradeColor.Epic;
			break;
		case Item.Grade.Common:default:
			title.color = Item.GradeColor.Common;
			break;
		}
		
		StringBuild.Clear();
		StringBuild.Append(itemData.Name);
		// Levels above 1 append "+N" in a color that fades from white toward red: green and blue
		// drop by about 28.33 per level. Level 4 gives 255−85=170, which is "<#FFAAAA> +3", and
		// the bytes reach 0 around level 10.
		if(1 < level)
		{
			StringBuild.Append("<#FF");
			StringBuild.Append(((int)Mathf.Clamp(255 - 28.33333333f * (level - 1), 0, 255)).ToString("X2"));
			StringBuild.Append(((int)Mathf.Clamp(255 - 28.33333333f * (level - 1), 0, 255)).ToString("X2"));
			StringBuild.Append("> +");
			StringBuild.Append(level-1);
		}
		title.text			= StringBuild.ToString();

		// isMax is decided before clamping, so an over-range level still counts as max; that level
		// is then logged and clamped to MaxLevel.
		bool isMax = itemData.MaxLevel <= level;
		if(itemData.MaxLevel < level)
		{
			Log.Error("Overflow item's level " +itemData.Code + "," + level);
			level = itemData.MaxLevel;
		}

		int shownOptionCount = 0;
		// Each reported option gets a pooled row, and the count drives the layout height below.
		itemData.loop(level, false, (Option option, float value, bool canUp, float nextValue) => {

			UIItemOption uiOption = ObjectPool.Clone(optionTemplete, optionParent.transform);
			optionList.Add(uiOption);

			uiOption.set(option, value, canUp, nextValue);
			shownOptionCount++;
		});

		layout.SetBounds(layoutOriginMin, layoutOriginMax);
		// Shifts the layout's min Y by min(3−0.5·count, 1.5)−0.5. With up to 3 options that is
		// 1.0, with 5 options it is 0 and with 8 options it is −1.5, so more options extend the
		// panel downward.
		layout.Reshape(new Vector3(0, Mathf.Min(3 - shownOptionCount * 0.5f, 1.5f) - 0.5f, 0), Vector3.zero, true);

		Vector3	optionOriginScale = transform.localScale;
		transform.localScale	= Vector3.one;
		optionParent.updateGrid();
		transform.localScale	= optionOriginScale;

		// The sell price is half the data price, at least 1, formatted as currency with no
		// decimals; a price of 30 shows "$ 15". The Replace only inserts the space when the
		// culture's symbol is "$".
		sellPrice.text	= Mathf.Max(1.0f, itemData.Price * 0.5f).ToString("C0").Replace("$", "$ ");
		sellButton.SetActive(!isShopItem);
		buyButton.SetActive(isShopItem);
		if(isShopItem) buyButton.set(itemData.Price);
		
		upgradeObject.Enable();
		// The upgrade button appears only for owned items below max; maxText shows at or above
		// max.
		upgradeButton.SetActive(!isMax && playersItem != null);
		maxText.SetActive(isMax);
		
		Current.code			= (int)itemData.Code;
		Current.Level			= level;
		Current.IsShopItem		= isShopItem;
		transform.localScale	= originScale;

		currentItem.set(itemData.Code, level);

		return	this;
	}

	/// <summary>
	/// Each option row shows its next-level value.
	/// </summary>
	public void previewUpgrade()
	{
		for(int i=0;i<optionList.Count; ++i)
		{
			optionList[i].showUpgradeValue();
		}
	}



	#region private methods
	/// <summary>
	/// Runs only when no owned slot is shown. Gold and a free inventory slot are both checked
	/// before the price is taken, even though auto-equip may succeed. The item is equipped if
	/// possible, otherwise added to the inventory at level 1, and then everything is saved.
	/// </summary>
	void	onBuy()
	{
		if(playersItem == null)
		{
			Item.Data itemData	= Current.Code.GetData();
			if(Inventory.Gold < itemData.Price)
			{
				UI.Toast(T.Message.NotEnoughGold).audio("Error");
				return;
			}
			
			if(Inventory.HasEmptySlot == false)
			{
				UI.Toast(T.Message.InventoryFull).audio("Error");
				return;
			}
			Inventory.Gold -= itemData.Price;
			tryAutoEquip(itemData.Code, ()=>
			{
			}, ()=>
			{
				Inventory.Add((int)itemData.Code, 1);
			});

			Audio.Play("Cash");
			UserData.SaveAll();
			hide();
		}
	}
	
	void	onSell()
	{
		// Acts on playersItem, so the window must have been opened with setItem(ItemSlot); the
		// slot is emptied in place.
		Inventory.Gold += playersItem.GetSellPrice();
		playersItem.Clear();

		UserData.SaveAll();
		hide();

		UI.Find<UICharacterDetail>().updateUI();
	}
	
	public void onStartUpgrade()
	{
		doUpgrade();
	}
	
	/// <summary>
	/// Back to the idle view: the blink tween stops, the before-sprite is reset to full alpha and
	/// hidden, and the current item shows again.
	/// </summary>
	public void onCacelUpgrade()
	{
		upgradeObject.Enable();
		upgradeButton.SetActive(playersItem != null);
		upgradingObject.Disable();
		DOTween.Kill(upgradeBefore.gameObject);
		upgradeBefore.Alpha	= 1.0f;
		upgradeBefore.Disable();
		
		currentItem.Enable();
	}


	void	doUpgrade()
	{
		// Only the price is checked here; the gold is taken in onCompleteUpgrading after the roll.
		if(Inventory.Gold < playersItem.GetUpgradePrice())
		{
			UI.Toast(T.Message.NotEnoughGold);
			Audio.Play("Error");
			return;
		}

		Audio.Play("Upgrade");
		currentItem.Disable();
		upgradeBefore.Enable();
		upgradeBefore.set(Current.Code, Current.Level-1);
		// Blinks the before-sprite: a 0.5 s alpha tween played 3 times yoyo (0→1, 1→0, 0→1) lasts
		// 1.5 s, matching the gauge, and ends fully visible.
		DOTween.To(
			(v)=>{upgradeBefore.Alpha=v;}
			, 0,1
			, 0.5f
		).SetLoops(3, LoopType.Yoyo)
			.SetEase(Ease.InOutSine)
			.SetId(upgradeBefore.gameObject);
		
		upgradeResult.Disable();
		upgradeButton.Disable();
		upgradingObject.Enable();
		upgradingGauge.play(1.5f, onCompleteUpgrading);
	}

	/// <summary>
	/// Equips a newly bought level-1 item with a fresh unique id on the current character. It calls
	/// onFail when class or species, required level or free slots rule it out, and onComplete
	/// otherwise.
	/// </summary>
	void	tryAutoEquip(Item.Code code, System.Action onComplete, System.Action onFail)
	{
		if(!code.GetData().canEquip(Character.Current.Class, Character.Current.Species))
		{
			onFail();
			return;
		}
		
		if(Character.Current.Level < code.GetData().RequireLevel)
		{
			onFail();
			return;
		}
		
		Item.Slot	slot	= code.GetData().Slot;
		ItemSlot equipItem	= new ItemSlot();
		equipItem.Code		= (int)code;
		equipItem.Count		= 1;
		equipItem.Level		= 1;
		equipItem.UniqueID	= Inventory.CreateUniqueID();
		// Weapon: slot 1 if free. Otherwise the item in slot 1 moves to slot 2, any item already
		// in slot 2 goes back to the inventory, and the new weapon takes slot 1.
		if(slot == Item.Slot.Weapon)
		{
			int	equipSlotIdx	= 1;
			if(Character.Current.isEquip(equipSlotIdx) == false)
			{
				Character.Current.equip(equipSlotIdx, equipItem);
				onComplete();
				return;
			}
			
			//	is equiped in weapon hand?
			ItemSlot	shield	= Character.Current.dequip(equipSlotIdx);
			
			//	has equipped shield?
			equipSlotIdx	= 2;
			if(Character.Current.isEquip(equipSlotIdx))
			{
				ItemSlot	equipped	= Character.Current.dequip(equipSlotIdx);
				Inventory.Add(equipped.Code, equipped.Level);
			}
			Character.Current.equip(equipSlotIdx, shield);
			Character.Current.equip(equipSlotIdx-1, equipItem);
			onComplete();
			return;
		}
		else if(slot == Item.Slot.Ring)
		{
			// Rings try slot 6, then 7, and fall through to onFail when both are occupied.
			int	equipSlotIdx	= 6;
			if(Character.Current.isEquip(equipSlotIdx) == false)
			{
				Character.Current.equip(equipSlotIdx, equipItem);
				onComplete();
				return;
			}
			
			equipSlotIdx	= 7;
			if(Character.Current.isEquip(equipSlotIdx) == false)
			{
				Character.Current.equip(equipSlotIdx, equipItem);
				onComplete();
				return;
			}
		}
		else
		{
			// Other items use the slot number equal to their Item.Slot value and fail if it is
			// occupied.
			if(Character.Current.isEquip((int)slot) == false)
			{
				Character.Current.equip((int)slot, equipItem);
				onComplete();
				return;
			}
		}
		onFail();
	}
	
	void	onCompleteUpgrading()
	{
        upgradeResult.Enable();
		// The result is rolled first, then the price is charged before the level changes. LevelUp
		// raises the level and LevelDown lowers it. Stash empties the slot and hides the options
		// and sell button. Any other result leaves the slot as it is.
		Item.UpgradeResult result	= playersItem.SimulationUpgrade();
		Inventory.Gold -= playersItem.GetUpgradePrice();
		switch(result)
		{
		case Item.UpgradeResult.LevelUp: Audio.Play ("Fanfare"); playersItem.Level++; break;
		case Item.UpgradeResult.LevelDown: playersItem.Level--; break;
		case Item.UpgradeResult.Stash:
			playersItem.Clear();
			optionParent.Disable();
			sellButton.Disable();
			Audio.Play("Berak");
			break;
			
		}
		upgradeResult.set(Current.Code, playersItem.Level-1);
		upgradeResult.play(result);
		upgradingObject.Disable();

		// After 1.5 s a stashed item closes the window; otherwise the window reloads from the
		// updated slot. Both calls ignore time scale and are keyed to this object so onHide can
		// cancel them.
		if(result == Item.UpgradeResult.Stash)
		{
			DOVirtual.DelayedCall(1.5f, hide, true).SetId(gameObject);
		}
		else{

			DOVirtual.DelayedCall(1.5f, ()=> setItem(playersItem), true).SetId(gameObject);
		}

		UI.Find<UICharacterDetail>().updateUI();

		UserData.SaveAll();
	}

	void	reloadItem()
	{
		setItem(playersItem);
	}
	#endregion
}

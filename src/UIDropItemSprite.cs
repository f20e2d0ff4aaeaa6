/*
 * Shows one drop entry: the item icon, the name tinted by its grade, and the drop chance.
 */
using TMPro;

public class UIDropItemSprite : UIItemSprite
{
	public TextMeshPro nameText;
	public TextMeshPro chanceText;
	public  void	set(Item.Code code, float chance)
	{
		set(code);

		switch(code.GetData().Grade)
		{
		case Item.Grade.None:case Item.Grade.Common:
			nameText.color	= Item.GradeColor.Common;
			break;
		case Item.Grade.Epic:
			nameText.color	= Item.GradeColor.Epic;
			break;
		case Item.Grade.Legendary:
			nameText.color	= Item.GradeColor.Legendary;
			break;
		case Item.Grade.Unique:
			nameText.color	= Item.GradeColor.Unique;
			break;
		}

		nameText.text	= code.GetData().Name;
		// chance is printed as given with a "%" appended, so a value of 12.5 shows "12.5%"; it is
		// not multiplied by 100 here.
		chanceText.SetText(chance + "%");

		if(itemSprite != null)
		{
			itemSprite.scale =  UnityEngine.Vector3.one;
		}
	}
}

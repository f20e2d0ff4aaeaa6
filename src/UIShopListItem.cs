/*
 * One entry in the shop list. It keeps the code for the shop's click handler, shows the name,
 * price and an icon named after the code, and can scale the icon automatically.
 */
using UnityEngine;
using TMPro;

public class UIShopListItem : UIScrollItem
{
    public TextMeshPro name;
    public TextMeshPro price;

    public tk2dSprite icon;

    public Item.Code code;

    public bool autoScale;

    public virtual void set(Item.Code code)
    {
        this.code = code;

        Item.Data data = code.GetData();

        name.text = data.Name;
        // The price uses the same currency format as the pet list, with a space after the dollar
        // sign.
        price.text = data.Price.ToString("C0").Replace("$", "$ ");

        icon.spriteId = icon.GetSpriteIdByName(code.ToString());

        // With autoScale on, the icon is doubled, unless the height GetSize reports after doubling
        // is 100 or more; then it goes back to 1.
        if (autoScale)
        {
            icon.scale = Vector3.one * 2f;
            if (icon.GetSize().y >= 100)
            {
                icon.scale = Vector3.one;
            }
        }
    }
}

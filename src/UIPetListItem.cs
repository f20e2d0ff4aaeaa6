/*
 * One entry in the pet list. It keeps the code for the pet window's click handler and shows the
 * pet's name, price and animated skeleton.
 */
using UnityEngine;
using TMPro;
using Spine.Unity;

public class UIPetListItem : UIScrollItem
{
    public UISpineAnimation pet;

    public TextMeshPro itemName;
    public TextMeshPro price;

    public Item.Code code;

    public bool autoScale;

    public virtual void set(Item.Code code)
    {
        this.code = code;

        Item.Data data = code.GetData();

        itemName.text = data.Name;
        // "C0" formats as currency with no decimals under the current culture, and a space is
        // inserted after a dollar sign. Under en-US, 1500 becomes "$ 1,500".
        price.text = data.Price.ToString("C0").Replace("$", "$ ");

        pet.set(ObjectPool.GetResource<SkeletonDataAsset>(code.ToString()));
    }
}

/*
 * Shows one item inside a UI group. Pets get a Spine skeleton loaded from the object pool by the
 * item code's name, and every other item gets a tk2d sprite looked up by its sprite name. The
 * visual that is not used is turned off. Sprite items are scaled by their size, and the shadow is
 * placed and sized from the scaled sprite's rendered bounds. A null field is skipped, so any of
 * the four parts can be left unassigned.
 */
using UnityEngine;
using TMPro;
using Spine.Unity;

public class UIItemSprite : UIGroup
{
    public tk2dSprite itemSprite;
    public UISpineAnimation itemSpine;
    public TextMeshPro itemLevel;
    public tk2dSprite shadowSprite;

    public virtual void set(Item.Code code, int level = 0)
    {
        Item.Data item = code.GetData();

        if (item.Slot == Item.Slot.Pet)
        {
            if (itemSprite != null)
            {
                itemSprite.Disable();
            }

            if (null != itemSpine)
            {
                itemSpine.Enable();

                // The skeleton asset is looked up by the item code's enum name, so every pet code
                // needs a pooled resource with that exact name.
                itemSpine.set(ObjectPool.GetResource<SkeletonDataAsset>(item.Code.ToString()));

                if (null != shadowSprite)
                {
                    // Pets get a fixed shadow height and scale, because the skeleton's size is not
                    // measured here.
                    shadowSprite.transform.SetLocalY(0.45f);
                    shadowSprite.scale = new Vector3(0.7f, 0.6f);
                }
            }
        }
        else
        {
            if (itemSprite != null)
            {
                itemSprite.Enable();
                itemSprite.spriteId = itemSprite.GetSpriteIdByName(item.SpriteName);
                itemSprite.scale = Vector3.one;
                // The smaller side decides the scale: a 40x64 sprite has a minimum of 40, which is
                // at most 48, so it is doubled; a 64x80 sprite is scaled by 1.5.
                if (Mathf.Min(itemSprite.GetSize().x, itemSprite.GetSize().y) <= 48)
                {
                    itemSprite.scale = Vector3.one * 2f;
                }
                else
                {
                    itemSprite.scale = Vector3.one * 1.5f;
                }

                // Bounds are read after the scale is chosen, so the shadow below follows the final
                // on-screen size.
                var srBounds = itemSprite.renderer.bounds;
                if (null != shadowSprite)
                {
                    shadowSprite.transform.SetWorldY(srBounds.min.y + 0.05f);
                    var size = srBounds.size / 2;
                    // The shadow is half the sprite's bounds, with its height capped at 1.6 times
                    // its width. For example, bounds of 2x4 halve to 1x2, and y becomes min(1.6,
                    // 2) = 1.6.
                    size.y = Mathf.Min(size.x * 1.6f, size.y);
                    shadowSprite.scale = size;
                }
            }

            if (null != itemSpine)
            {
                itemSpine.Disable();
            }
        }

        if (itemLevel != null)
        {
            // A level of 0 or less hides the label, but the text is still set to "+0" or a
            // negative value.
            itemLevel.SetActive(level > 0);
            itemLevel.text = "+" + level;
        }
    }
}

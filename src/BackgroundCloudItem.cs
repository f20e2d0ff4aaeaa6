/*
 * On each pool activation, shows a cloud sprite picked at random from a fixed id list and
 * remembers its width, so `Left` and `Right` give its horizontal extent around its position.
 */
using UnityEngine;

public class BackgroundCloudItem : FlowableBackgroundItem
{
    public float Right { get { return transform.position.x + width;}}
    public float Left  { get { return transform.position.x - width;}}

    /// <summary>
    /// Looked up once on the first activation and reused afterwards.
    /// </summary>
    private tk2dBaseSprite sprite;
    private int[] spriteID = new int[]{16, 17, 18, 19};

    [HideInInspector]
    public float width = 0f;

	public override void AwakePoolItem()
    {
        base.AwakePoolItem();

        if (sprite == null)
        {
            sprite = this.GetComponent<tk2dSprite>();
        }

        sprite.spriteId = spriteID.Random();

        // Width is measured only while it is still 0, so later random sprites keep the first
        // measurement.
        if (width == 0f)
        {
            width = sprite.renderer.bounds.size.x;
        }
    }
}

/// <summary>
/// The item shown in the item detail window.
/// </summary>
public class UIItemDetailSprite : UIItemSprite
{
}

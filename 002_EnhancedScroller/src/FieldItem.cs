/// <summary>
/// An item dropped on the field.
/// </summary>
public class FieldItem : FieldItemBase
{
    public Item.Code Code;
}

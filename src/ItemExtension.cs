/// <summary>
/// Catalogue lookups on item codes and types.
/// </summary>
public static class ItemExtension
{
    public static Item.Data GetData(this Item.Code code)
    {
        return Item.GetData(code);
    }

    public static bool IsMeleeWeapon(this Item.Type type)
    {
        return type == Item.Type.Sword;
    }
}

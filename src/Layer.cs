/// <summary>
/// Layer numbers and the masks of layers the game casts against.
/// </summary>
public static class Layer
{
    public const int UI = 5;
    public const int Platform = 8;
    public const int Monster = 9;
    public const int MonsterHead = 10;
    public const int MonsterArmor = 11;
    public const int MonsterWeapon = 12;
    public const int FieldItem = 13;
    public const int Ragdoll = 14;

    public const int UIMask = 1 << UI;
    public const int PlatformMask = 1 << Platform;
    public const int FieldItemMask = 1 << FieldItem;
    public const int MonsterMasks = 1 << Monster | 1 << MonsterHead | 1 << MonsterArmor;
    public const int MonsterPlatformMasks = MonsterMasks | PlatformMask;
}

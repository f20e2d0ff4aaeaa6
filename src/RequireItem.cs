using ProtoBuf;

/// <summary>
/// An item a level asks the player to hold.
/// </summary>
[ProtoContract]
public class RequireItem
{
    [ProtoMember(1)]
    public Item.Code code;
    [ProtoMember(2)]
    public int count;
}

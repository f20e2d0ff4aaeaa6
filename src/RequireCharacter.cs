using ProtoBuf;

/// <summary>
/// The character a level asks for; None or 0 asks nothing of that part.
/// </summary>
[ProtoContract]
public class RequireCharacter
{
    [ProtoMember(1)]
    public Unit.Species species;
    [ProtoMember(2)]
    public Unit.Class Class;
    [ProtoMember(3)]
    public int level;
}

using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The saved characters.
/// </summary>
[ProtoContract]
public class CharacterDataList : SaveData
{
    [ProtoMember(1, OverwriteList = true)]
    public List<CharacterData> list = new List<CharacterData>();
}

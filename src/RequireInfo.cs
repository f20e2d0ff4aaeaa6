using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// What unlocks a level: scores on other levels (all of them, or any one with levelORlevel), items
/// and a character.
/// </summary>
[ProtoContract]
public class RequireInfo
{
    [ProtoContract]
    public class LevelScore
    {
        [ProtoMember(1)]
        public int level;
        [ProtoMember(2)]
        public int score;
    }

    [ProtoMember(1)]
    public bool levelORlevel;
    [ProtoMember(2, OverwriteList = true)]
    public List<LevelScore> levelList = new List<LevelScore>();
    [ProtoMember(3, OverwriteList = true)]
    public List<RequireItem> itemList = new List<RequireItem>();
    [ProtoMember(4)]
    public RequireCharacter character = new RequireCharacter();
}

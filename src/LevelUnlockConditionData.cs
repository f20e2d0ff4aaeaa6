using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Unlock rules by level, as the level editor writes them; a level without a rule reads null.
/// </summary>
[ProtoContract]
public class LevelUnlockConditionData
{
    [ProtoMember(1, OverwriteList = true)]
    public Dictionary<int, RequireInfo> rules = new Dictionary<int, RequireInfo>();

    public RequireInfo this[int level]
    {
        get
        {
            RequireInfo info;
            return rules.TryGetValue(level, out info) ? info : null;
        }
        set
        {
            rules[level] = value;
        }
    }
}

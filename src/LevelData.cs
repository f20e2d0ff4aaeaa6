using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The player's score per level; a level never scored reads 0.
/// </summary>
[ProtoContract]
public class LevelData
{
    [ProtoMember(1, OverwriteList = true)]
    public Dictionary<int, int> scores = new Dictionary<int, int>();

    public int this[int level]
    {
        get
        {
            int score;
            return scores.TryGetValue(level, out score) ? score : 0;
        }
        set
        {
            scores[level] = value;
        }
    }
}

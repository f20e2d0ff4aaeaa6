using UnityEngine;
using System.IO;

/// <summary>
/// Holds the player's per-level scores and the unlock rules, both static; Load and LoadRequire must
/// run before IsUnlock or GetScore touch them.
/// </summary>
public static class LevelManager
{
    const bool UseSubLevel = true;
    const bool UseHiddenLevel = true;

    static LevelUnlockConditionData _requireData;
    static LevelData _data;

    static string DBKey = "Level";

    private static LevelSerializerEditor serializerEditor = new LevelSerializerEditor();
    private static LevelSerializer serializer = new LevelSerializer();

    /// <summary>
    /// Hidden levels are shifted by this offset, so any level number at or above it is treated as
    /// hidden when converting back to text.
    /// </summary>
    static int HiddenLevelStart = 10000000;

    /// <summary>
    /// 스테이지 언락 유무 체크
    /// </summary>
    /// <param name="level"></param>
    /// <param name="characterCheck">캐릭터 조건 체크가 필요한 경우</param>
    /// <param name="itemCheck">유니크 조건체크가 필요한 경우</param>
    /// <returns></returns>
    public static bool IsUnlock(int level, System.Predicate<RequireItem> itemCheck = null, 
                                           System.Predicate<RequireCharacter> characterCheck = null)
    {
        // The first ten level numbers are always open, whatever the scores or unlock data say.
        int defaultLevelCount = 10;
        if (level <= defaultLevelCount)
            return true;

        // A null entry means no unlock rule exists for this level, so it falls back to the score
        // of the level ten numbers earlier.
        RequireInfo info = _requireData[level];

        #region check with score
        // 이전 레벨의 언락여부에 따라 다음 레벨이 언락 된다
        if (info == null)
        {
            // level 보다 높은 점수면 언락
            if(_data[level - defaultLevelCount] > 0)
                return true;

            return false;
        }

        // 레벨중 하나만 만족해도 ok
        if (info.levelORlevel)
        {
            // With levelORlevel set, reaching the required score on any one listed level is enough;
            // otherwise every listed level must reach its score. The item and character rules
            // below apply either way.
            bool anyLevel = false;
            for (int i = 0; i < info.levelList.Count; i++)
            {
                // level 보다 높은 점수면 언락
                if (_data[info.levelList[i].level] >= info.levelList[i].score)
                    anyLevel = true;
            }
            if (!anyLevel)
                return false;
        }

        // 모든 레벨 언락 조건 체크
        for (int i = 0; i < info.levelList.Count && !info.levelORlevel; i++)
        {
            if (_data[info.levelList[i].level] < info.levelList[i].score)
                return false;
        }
        #endregion

        #region check with items
        // Item and character rules are only checked when the caller passes a predicate, so a null
        // predicate skips that rule entirely.
        if (itemCheck != null)
        {
            // 언락조건 아이템이 하나라도 부족하면 언락 불가
            for (int i = 0; i < info.itemList.Count; i++)
            {
                if (!itemCheck(info.itemList[i]))
                    return false;
            }
        }
        #endregion

        #region check with character
        if (characterCheck != null)
        {
            if (!characterCheck(info.character))
                return false;
        }

        #endregion

        return true;
    }

    /// <summary>
    /// Scores below 1 are ignored, so a failed run never overwrites a saved score and a level with
    /// score 0 stays counted as not cleared.
    /// </summary>
    public static void SetScore(int level, int score)
    {
        if (score >= 1)
            _data[level] = score;
    }

    public static int GetScore(int level)
    {
        return _data[level];
    }

    /// <summary>
    /// level's score data save to db
    /// </summary>
    public static void Save()
    {
        // _data to stream
        MemoryStream stream = new MemoryStream();
        // Scores are serialized, then stored in DB as Base64 text under DBKey; Load reverses these
        // same steps.
        serializer.Serialize(stream, _data);

        // save for database
        DB.Set(DBKey, System.Convert.ToBase64String(stream.ToArray()));

        stream.Close();
    }

    /// <summary>
    /// level's score data load from db
    /// </summary>
    public static void Load()
    {
        string dbStr = DB.Get<string>(DBKey);

        if (!string.IsNullOrEmpty(dbStr))
        {
            // Saved data is read into the existing object when there is one; with no saved string
            // a fresh LevelData replaces it.
            if (_data == null)
                _data = new LevelData();

            // string to stream
            MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(dbStr));

            // stream to LevelData
            serializer.Deserialize(stream, _data, _data.GetType());
            stream.Close();
        }
        else
        {
            _data = new LevelData();
        }
    }

    public static void LoadRequire()
    {
        GameData.Open();

        // Unlock rules come from game data rather than player data, and an empty entry leaves an
        // empty rule set.
        string dbStr = GameData.Get<string>("LevelUnlock");

        if (!string.IsNullOrEmpty(dbStr))
        {
            // string to stream
            MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(dbStr));

            _requireData = new LevelUnlockConditionData();

            // stream to LevelUnlockConditionData
            serializerEditor.Deserialize(stream, _requireData, _requireData.GetType());
            stream.Close();
        }
        else
        {
            _requireData = new LevelUnlockConditionData();
        }
        Log.Text("level requires:" + dbStr);
    }

    /// <summary>
    /// level unlock requirement
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static RequireInfo GetRequire(int level)
    {
        // Unlock rules are loaded on first use here, but IsUnlock reads _requireData without this
        // check.
        if (_requireData == null)
            LoadRequire();

        return _requireData[level];
    }

    /// <summary>
    /// convert text to int level, use at event text from stage
    /// text exam : 16-4 => return int(16 * 10 + 4)
    /// 
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static int StringToLevel(string name)
    {
        bool isHidden = false;
        int subLevel = 0;
        // Any "H" in the text marks it hidden, and both "Hidden" and "H" are stripped before
        // parsing.
        if (name.Contains("Hidden") || name.Contains("H"))
        {
            isHidden = true;
            name = name.Replace("Hidden", string.Empty).Replace("H", string.Empty);
        }

        if (name.Contains("-"))
        {
            string[] result = name.Split('-');
            name = result[0];
            subLevel = result[1].ToInt();
        }

        // Example: "16-4" gives 16 * 10 + 4 = 164; "H3" gives 30 + 10000000 = 10000030. The sub
        // level must stay below 10 to round-trip.
        int level = name.ToInt() * 10 + subLevel; // 10, 20, 30, 40..., 100, 101, 102, ..., 109, 110,...
        if (isHidden)
            level += HiddenLevelStart;

        return level;
    }


    /// <summary>
    /// convert int level to text, use at event text to stage
    /// text exam : int(16 * 10 + 4) => return 16-4
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static string LevelToString(int level)
    {
        bool isHidden = false;
        if (level >= HiddenLevelStart)
        {
            isHidden = true;
            level -= HiddenLevelStart;
        }

        int subLevel = level % 10;
        level = level / 10;
        string name = isHidden ? "H" : string.Empty;
        name += level.ToString();

        // Sub level 0 is left out, so 160 becomes "16", not "16-0".
        if (subLevel > 0)
            name += "-" + subLevel;

        return name;
    }
}

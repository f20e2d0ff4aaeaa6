/*
 * Keeps a static roster of character records, with one of them chosen as current, and stores the
 * whole roster under one UserData key. CreateCharacter builds a level-1 record, appends it and
 * returns its index, which Choose, Get and Remove(int) then take.
 */
using System.Collections.Generic;

public class Character
{
    static string DBKey = "Character";
    static CharacterData _current;

    static CharacterDataList _data = new CharacterDataList();
    static List<CharacterData> _characters { get { return _data.list; } }
  
    public static int CreateCharacter(Unit.Species species , Unit.Class Class)
    {
        CharacterData data = new CharacterData();
        data.Class = (int) Class;
        data.Species = (int) species;
        data.Level = 1;
       
        // Skill.Init appends active skills with a positive default level to this list, so it
        // should run before characters are created.
        var skills = UnitInfo.GetData(Class).DefaultSkills;
        for (int i = 0; i < skills.Count; i++)
        {
            // Skill i is set to level 1 and equipped in slot i, so the third default skill fills
            // slot 2.
            data.setSkillLevel( (int) skills[i] , 1);
            data.equipSkillSlot(i, (int) skills[i]);
        }
              
        ItemSlot slot = new ItemSlot ();
        slot.Code = (int) UnitInfo.GetData(Class).DefaultWeapon;      
        slot.Count = 1;
        slot.Level = 1;
        slot.UniqueID = Inventory.CreateUniqueID();
        data.equip((int)EquipParts.Right , slot);

        _characters.Add(data);

        // The new record is always last: a roster of two before the call returns 2. Removing an
        // earlier record shifts this index down by one.
        return _characters.Count - 1;
    }

    public static void Choose(int index)
    {
        // An index past the end is logged and replaced by 0, so index 5 with three records selects
        // the first.
        if (_characters.Count <= index)
        {
            Log.Error("Index Overflow");
            index = 0;
        }
        _current = _characters[index];
    }

	public static bool Remove (CharacterData data)
	{
		return _characters.Remove (data);
	}

    public static bool Remove(int index)
    {
        if (index < _characters.Count)
        {
            _characters.RemoveAt(index);
            return true;
        }
        return false;
    }
    
    public static CharacterData Current
    {
        get { return _current; }
    }
      

    public static int Count
    {
        get { return List.Count; }
    }

    public static CharacterData Get(int index)
    {
        return List[index];
    }

    static List<CharacterData> List
    {
        get { return _characters; }
    }

    public static void ResetPassiveSkill(CharacterData data)
    {
        // 패시브 스킬들 초기화 시켜준다. 
        EnumUtil.Loop<Skill.Code>((code) => {

            // Codes below 10000 make up the passive block of Skill.Code. Only skills the record
            // already holds are set to 0, and none are added.
            int key = (int)code;
            if (key < 10000 && data._skills.ContainsKey(key))
            {
                data._skills[key] = 0;
            }
        });
    }

    public static void Save()
    {
        UserData.Update(_data, DBKey);
    }

    public static void Load()
    {
        UserData.Select(_data, DBKey);
    }
}

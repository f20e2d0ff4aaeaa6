/// <summary>
/// A unit's skills: each one's level, values and cooldown.
/// </summary>
public class CachedSkill
{
    public class Entry
    {
        public int Level
        {
            get { throw new System.NotImplementedException(); }
        }

        public float TotalValue
        {
            get { throw new System.NotImplementedException(); }
        }

        public float this[Option option]
        {
            get { throw new System.NotImplementedException(); }
        }
    }

    public Entry this[Skill.Code code]
    {
        get { throw new System.NotImplementedException(); }
    }

    public void loadSkillData(CharacterData data, bool reset)
    {
        throw new System.NotImplementedException();
    }

    public void ClearCache()
    {
        throw new System.NotImplementedException();
    }

    public void reduceCoolDown(float time, bool all)
    {
        throw new System.NotImplementedException();
    }

    public void fillLeftCoolDown(Skill.Code code)
    {
        throw new System.NotImplementedException();
    }

    public void resetAllCoolDown()
    {
        throw new System.NotImplementedException();
    }

    public float getLeftCoolDown(Skill.Code code)
    {
        throw new System.NotImplementedException();
    }

    public float getCoolDown(Skill.Code code)
    {
        throw new System.NotImplementedException();
    }
}

/*
 * Forwards to Skill.Init, which loads the skill tables only once.
 */
using UnityEngine;
using SimpleJson;

public static class SkillInfo
{   
    public static void Init()
    {
        Skill.Init();
    }

}

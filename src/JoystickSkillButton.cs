/*
 * A skill slot button that shows its slot's skill icon, MP cost and cooldown fill. It sends its
 * click message only for a short, nearly still tap. The slot number comes from the object name,
 * and the button refreshes when either skill tree UI reports a refresh. coTimer counts time since
 * the last Press, UpdateTouch tracks the farthest the finger has moved, and Release checks both
 * against its limits.
 */
using UnityEngine;
using System.Collections;

public class JoystickSkillButton : tk2dUIItem
{
    public tk2dRadialSprite coolDown;
    public tk2dBaseSprite skillIcon;
    public TMPro.TextMeshPro requireMPText;

    float touchedTime;
    float longestDistance;

    int skillSlot;
    int skill;

    Skill.Code code;

    public bool activeSkillButton = true;

    void OnEnable()
    {
        if (activeSkillButton)
        {
            // The object's name is the slot number.
            skillSlot = this.name.ToInt();
        }

        // Removing before adding keeps repeated enables from stacking duplicate handlers.
        UIActiveSkillTree.OnCompleteRefresh -= refrshButton;
        UIActiveSkillTree.OnCompleteRefresh += refrshButton;

        UISkillTree.OnCompleteRefresh -= refrshButton;
        UISkillTree.OnCompleteRefresh += refrshButton;

        if (Character.Current != null)
            refrshButton();

        StopCoroutine("coTimer");
        StartCoroutine("coTimer");
    }

    void refrshButton()
    {
        if (activeSkillButton)
        {
            skill = Character.Current.getSkillSlotSkill(skillSlot);
            // A skill of 0 means an empty slot: the icon and cooldown are hidden and no update
            // loop is started.
            code = (Skill.Code)skill;

            skillIcon.gameObject.SetActive(skill != 0);
            coolDown.gameObject.SetActive(skill != 0);

            // Stopping first ensures at most one coUpdate runs after a refresh.
            StopCoroutine("coUpdate");

            if (skill != 0 && GameMap.IsPlaying)
            {
                skillIcon.SetSprite(code.ToString());

                // The cost is rounded, reduced by the ManaMastery fraction, and rounded again. For
                // example, 20 with 0.1 becomes 18 and shows "MP:18".
                float requireMP = Mathf.RoundToInt(GameMap.Player.skill[code][Option.RequireMP]);
                requireMP -= requireMP * GameMap.Player.skill[Skill.Code.ManaMastery].TotalValue;

                requireMPText.SetText("MP:" + Mathf.RoundToInt(requireMP));

                StartCoroutine("coUpdate");
            }
        }
    }

    IEnumerator coUpdate()
    {
        yield return null;

        while (true)
        {
            float left = GameMap.Player.skill.getLeftCoolDown(code);
            float cool = GameMap.Player.skill.getCoolDown(code);
            // Fill grows from 0 to 1 as cooldown ends; a zero cooldown shows full.
            coolDown.Value = cool > 0 ? (cool - left) / cool : 1;

            yield return null;
            // Two yields per pass refresh the fill every second frame.
            yield return null;
        }
    }

    public override bool Press(tk2dUITouch touch)
    {
        if (base.Press(touch))
        {
            longestDistance = 0;
            touchedTime = 0;
            return true;
        }

        return false;
    }

    public override void UpdateTouch(tk2dUITouch touch)
    {
        // The distance is measured in UI world units from the press point to the current touch.
        longestDistance = Mathf.Max(longestDistance, Vector3.Distance(uiCamera.ScreenToWorldPoint(touchedPosition), uiCamera.ScreenToWorldPoint(touch.position)));
        base.UpdateTouch(touch);
    }

    public override void Release()
    {
        // A click needs under 0.2 units of movement and at most 0.25 s. A finger that drifts 0.3
        // units sends nothing.
        if (longestDistance < 0.2f && touchedTime <= 0.25f)
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
            longestDistance = 0;
            touchedTime = 0;
        }

        isPressed = false;
    }

    IEnumerator coTimer()
    {
        while (true)
        {
            yield return null;
            touchedTime += Time.deltaTime;
        }
    }
}

/*
 * Stat panel filled from GameMap.Player; it does nothing while there is no player. STR, INT and
 * DEX each show their value plus any positive item bonus. Equipment slots are refreshed, and the
 * tab returns to the first page. The label whose object name equals the class's main stat is made
 * bold and underlined, and the other labels lose those styles.
 */
using UnityEngine;
using TMPro;

public class UIPlayerStat : MonoBehaviour
{
    public UITab tab;

    public TextMeshPro level;
    public UIGauge exp;
    public TextMeshPro hp;
    public TextMeshPro mp;
    public TextMeshPro str;
    public TextMeshPro wiz;
    public TextMeshPro dex;
    public TextMeshPro skillPoint;
    public TextMeshPro strLabel;
    public TextMeshPro wizLabel;
    public TextMeshPro dexLabel;

    public UIItemEquipSlot[] itemSlots;

    public void updateUI()
    {
        if (GameMap.Player == null)
            return;

        // The skill cache is cleared first, so the values read below are not taken from a stale
        // cache.
        GameMap.Player.skill.ClearCache();

        level.SetText(GameMap.Player.Level);
        exp.set(GameMap.Player.NextEXP, GameMap.Player.EXP);
        hp.SetText((int)GameMap.Player.MaxHP);
        mp.SetText((int)GameMap.Player.MaxMP);
        skillPoint.SetText(GameMap.Player.SkillPoint);

        // The item bonus is appended only when positive. For example, STR 12 with an item bonus of
        // 3 reads "12+3", and a bonus of 0 shows just "12".
        var bstr = (int)GameMap.Player.item[Option.STR];
        str.SetText(GameMap.Player.STR);
        if (bstr > 0)
        {
            str.text += "+" + bstr;
        }

        var bint = (int)GameMap.Player.item[Option.INT];
        wiz.SetText(GameMap.Player.INT);
        if (bint > 0)
        {
            wiz.text += "+" + bint;
        }

        var bdex = (int)GameMap.Player.item[Option.DEX];
        dex.SetText(GameMap.Player.DEX);
        if (bdex > 0)
        {
            dex.text += "+" + bdex;
        }

        for (int i = 0; i < itemSlots.Length; ++i)
        {
            itemSlots[i].updateUI();
        }

        // Each refresh returns the tab to its first page.
        tab.setItem(0);

        var mainStat = UnitInfo.GetData(GameMap.Player.Class).MainStat;

        // The label's GameObject name must equal the MainStat string exactly; the comparison is
        // ordinal and case-sensitive.
        if (strLabel.name.Equals(mainStat))
        {
            strLabel.fontStyle |= FontStyles.Bold;
            strLabel.fontStyle |= FontStyles.Underline;
        }
        else
        {
            // Each flag is checked before the XOR, so the XOR only clears a set style and never
            // turns it on.
            if ((strLabel.fontStyle & FontStyles.Bold) == FontStyles.Bold)
                strLabel.fontStyle ^= FontStyles.Bold;
            if ((strLabel.fontStyle & FontStyles.Underline) == FontStyles.Underline)
                strLabel.fontStyle ^= FontStyles.Underline;
        }

        if (wizLabel.name.Equals(mainStat))
        {
            wizLabel.fontStyle |= FontStyles.Bold;
            wizLabel.fontStyle |= FontStyles.Underline;
        }
        else
        {
            if ((wizLabel.fontStyle & FontStyles.Bold) == FontStyles.Bold)
                wizLabel.fontStyle ^= FontStyles.Bold;
            if ((wizLabel.fontStyle & FontStyles.Underline) == FontStyles.Underline)
                wizLabel.fontStyle ^= FontStyles.Underline;
        }

        if (dexLabel.name.Equals(mainStat))
        {
            dexLabel.fontStyle |= FontStyles.Bold;
            dexLabel.fontStyle |= FontStyles.Underline;
        }
        else
        {
            if ((dexLabel.fontStyle & FontStyles.Bold) == FontStyles.Bold)
                dexLabel.fontStyle ^= FontStyles.Bold;
            if ((dexLabel.fontStyle & FontStyles.Underline) == FontStyles.Underline)
                dexLabel.fontStyle ^= FontStyles.Underline;
        }
    }
}

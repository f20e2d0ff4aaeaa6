using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using TMPro;

/// <summary>
/// One option line of the item detail window.
/// </summary>
public class UIItemOption : MonoBehaviour
{
    public TextMeshPro label;
    public TextMeshPro value;
    public TextMeshPro upgradeValue;

    /// <summary>
    /// Shows the option's name, spaced between words ("AttackSpeed" gives "Attack Speed", "STR"
    /// stays), and value; the next level's value waits, hidden, for showUpgradeValue and is empty
    /// at the last level.
    /// </summary>
    public void set(Option option, float value, bool canUp, float nextValue)
    {
        label.text = Regex.Replace(option.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        this.value.text = format(option, value);
        upgradeValue.text = canUp ? "> " + format(option, nextValue) : string.Empty;
        upgradeValue.Disable();
    }

    public void showUpgradeValue()
    {
        upgradeValue.Enable();
    }

    /// <summary>
    /// Percent options (Option.IsPercent) as percents: 0.05 gives "5%".
    /// </summary>
    static string format(Option option, float value)
    {
        return option.IsPercent() ? (value * 100).ToString("0.#", CultureInfo.InvariantCulture) + "%" : value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}

using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Option values of projectiles and effects by name, loaded once from Jsons/Effect.
/// </summary>
public static class EffectInfo
{
    static Dictionary<string, Dictionary<Option, float>> _data;

    /// <summary>
    /// The effect's option value, or defaultValue when its data has none.
    /// </summary>
    public static float Get(MagicBall effect, Option option, float defaultValue)
    {
        if (_data == null)
        {
            _data = new Dictionary<string, Dictionary<Option, float>>();
            foreach (var pair in JSONObject.Parse(Resources.Load<TextAsset>("Jsons/Effect").text))
            {
                _data[pair.Key] = new Dictionary<Option, float>();
                foreach (var value in pair.Value.Obj)
                {
                    _data[pair.Key][value.Key.TryParse<Option>()] = (float)value.Value.Number;
                }
            }
        }
        Dictionary<Option, float> options;
        float result;
        return _data.TryGetValue(effect.name, out options) && options.TryGetValue(option, out result) ? result : defaultValue;
    }
}

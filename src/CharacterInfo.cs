/*
 * Loads the saved character list once; later calls return at once.
 */
using SimpleJson;
using UnityEngine;

public  static class CharacterInfo
{
    static bool _inited = false;

    public static void Init()
    {
        if (_inited)
        {
            return;
        }
        _inited = true;

        Character.Load();
    }
}

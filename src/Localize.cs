/*
 * Gives static access to one LocalizeDataAsset, loaded from Resources under the name Localize and
 * reused after the first load. The reading methods load it on demand. AddTerm and AddLanguage use
 * it only as already loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Localize
{
    const string DataPath = "Assets/Standard Assets/Util/Localize/Resources/Localize.asset";
    static LocalizeDataAsset data;

    public static LocalizeDataAsset OpenData() {
        if (data != null) {
            return data;
        }
        // If no asset of that type is found, data stays null and the next call tries again.
        data = Resources.Load ("Localize", typeof(ScriptableObject)) as LocalizeDataAsset;
        return data;
    }

    public static void Clear () {
        OpenData ();
        data.clear ();
    }

    public static string Get(string key){
        OpenData ();
        return data.get (key);
    }

    public static void AddTerm (int lanIndex, string key, string value) {
        data.add (lanIndex, key, value);
    }

    public static void AddLanguage (string language) {
        data.addLanguage (language);
    }

    public static List<string> GetTerms () {
        OpenData ();
        return data.getTerms ();
    }
}

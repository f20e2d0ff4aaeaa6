/*
 * Stores localized strings as a ScriptableObject, with a list of languages and a list of terms
 * that each hold one value per language position. Editing code fills these lists through
 * addLanguage and add, and a value's index matches its language's position in the languages list.
 * Lookups go through get, which on first use builds a key-to-string cache for the device language
 * with English fallback. Only clear resets the caches, so terms added after the first get or
 * getTerms stay unseen until it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LocalizeDataAsset : ScriptableObject {

    [Serializable]
    public class Term {
        public string key;
        public List<string> values = new List<string>();
    }

    [Serializable]
    public class Language {
        public string code;
        public string name;
    }

    [SerializeField]
    List<Language> languages = new List<Language>();

    [SerializeField]
    List<Term> terms = new List<Term>();

    Dictionary<string, string> _cachedTerms = new Dictionary<string, string>();
    List<string> _cachedTermKyes = new List<string>();

    public void init() {
        // A non-empty cache means init already ran. With no terms, the cache stays empty and is
        // rebuilt on every call.
        if (0 < _cachedTerms.Count) {
            return;
        }
        string PackCode, LanCode;
        GoogleLanguages.UnPackCodeFromLanguageName(Application.systemLanguage.ToString(), out PackCode, out LanCode);
        int defaultIndex = getLanguageIndex("English");
        int systemIndex = getLanguageIndex(Application.systemLanguage.ToString());
        if (systemIndex == -1) systemIndex = defaultIndex;
        _cachedTerms.Clear();
        for (int i = 0; i < terms.Count; i++) {
            // For example, a systemIndex of 3 on a term with two values gives an empty string,
            // which then falls back to English.
            string str = 0 <= systemIndex && systemIndex < terms [i].values.Count ? terms [i].values [systemIndex] : string.Empty;
            // An empty or missing translation in the device language falls back to English, if there is one.
            if (string.IsNullOrEmpty (str) && 0 <= defaultIndex && defaultIndex < terms [i].values.Count) {
                str = terms [i].values [defaultIndex];
            }
            // Dictionary.Add throws if two terms share a key, but add never creates duplicate
            // keys.
            _cachedTerms.Add (terms [i].key, str);
        }
    }

    public void add (int lanIndex, string key, string value) {
        Term term = terms.Find(delegate(Term x) {
            return x.key.Equals (key);
        });
        if (term == null) {
            term = new Term ();
            term.key = key;
            terms.Add (term);
        }
        // Pads with empty strings until lanIndex is valid; for example, lanIndex 2 on an empty
        // list adds three entries.
        while (term.values.Count <= lanIndex) {
            term.values.Add (string.Empty);
        }
        term.values [lanIndex] = value;
    }

    public string get (string key) {
        init ();
        if (_cachedTerms.ContainsKey (key)) {
            return _cachedTerms [key];
        }
        return string.Empty;
    }

    public void clear () {
        terms.Clear ();
        _cachedTerms.Clear ();
        _cachedTermKyes.Clear ();
    }

    public void addLanguage (string language)
    {
        string PackCode, LanCode;
        GoogleLanguages.UnPackCodeFromLanguageName (language, out PackCode, out LanCode);
        int index = languages.FindIndex (delegate(Language x) {
            return x.code.Equals (LanCode);
        });
        if (index < 0) {
            Language newLanguage = new Language ();
            // getLanguageIndex matches on name, which holds the pack code, while code holds
            // LanCode and is used to skip duplicates.
            newLanguage.name = PackCode;
            newLanguage.code = LanCode;
            languages.Add (newLanguage);
        }
    }

    public int getLanguageIndex (string language)
    {
        return languages.FindIndex (delegate(Language x) {
            return x.name.Equals (language);
        });
    }

    public List<string> getTerms(){
        if (_cachedTermKyes.Count == 0) {
            for (int i = 0; i < terms.Count; i++) {
                _cachedTermKyes.Add (terms [i].key);
            }
        }
        return _cachedTermKyes;
    }
}

/*
 * Checks that Localize picks a term in the device language and falls back to English, including
 * tables missing a term or lacking English. Each test sets Application.systemLanguage and restores
 * English in finally, so later tests read English.
 */
using UnityEngine;
using Xunit;

public class LocalizeTests
{
    [Fact]
    public void Terms_come_in_the_device_language_with_English_as_the_fallback()
    {
        Fresh.Start(typeof(Localize));
        Assert.Equal("Pause", T.UI.Pause);
        // The fresh table knows Pause, but Hello is unknown and reads as empty.
        Assert.Equal("", Localize.Get("Hello"));
        Application.systemLanguage = SystemLanguage.Korean;
        try
        {
            Localize.Clear();
            Localize.AddLanguage("Korean");
            Localize.AddLanguage("English");
            Localize.AddTerm(0, "Hello", "Hello");
            Localize.AddTerm(1, "Hello", "Annyeong");
            Localize.AddTerm(0, "Bye", "Bye");
            Localize.AddTerm(1, "Bye", "");

            // With Korean as the device language, Hello reads Annyeong from index 1; Bye is empty
            // there and falls back to Bye.
            Assert.Equal("Annyeong", Localize.Get("Hello"));
            Assert.Equal("Bye", Localize.Get("Bye"));
            Assert.Equal(new[] { "Hello", "Bye" }, Localize.GetTerms());

            Localize.Clear();
            Assert.Empty(Localize.GetTerms());
            // With French and no languages added, Hello reads its index-0 value.
            Application.systemLanguage = SystemLanguage.French;
            Localize.AddTerm(0, "Hello", "Hello");
            Localize.AddTerm(1, "Hello", "Annyeong");
            Assert.Equal("Hello", Localize.Get("Hello"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    [Fact]
    public void A_term_missing_in_the_device_language_or_a_table_without_English_still_reads()
    {
        Fresh.Start(typeof(Localize));
        Application.systemLanguage = SystemLanguage.Korean;
        try
        {
            Localize.Clear();
            Localize.AddLanguage("Korean");
            Localize.AddTerm(0, "Pause", "Pause");
            // A table holding only Korean still returns its lone entry.
            Assert.Equal("Pause", Localize.Get("Pause"));

            Fresh.Start(typeof(Localize));
            // An empty data asset is served as "Localize"; without English, Hello reads Annyeong
            // and an empty Bye stays empty.
            Resources.Register("Localize", new LocalizeDataAsset());
            Localize.OpenData();
            Localize.AddLanguage("Korean");
            Localize.AddTerm(0, "Hello", "Annyeong");
            Localize.AddTerm(0, "Bye", "");
            Assert.Equal("Annyeong", Localize.Get("Hello"));
            Assert.Equal("", Localize.Get("Bye"));
        }
        finally
        {
            Application.systemLanguage = SystemLanguage.English;
        }
    }
}

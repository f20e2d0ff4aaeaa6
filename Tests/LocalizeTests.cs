using UnityEngine;
using Xunit;

public class LocalizeTests
{
    [Fact]
    public void Terms_come_in_the_device_language_with_English_as_the_fallback()
    {
        Fresh.Start(typeof(Localize));
        Assert.Equal("Pause", T.UI.Pause);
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

            Assert.Equal("Annyeong", Localize.Get("Hello"));
            Assert.Equal("Bye", Localize.Get("Bye"));
            Assert.Equal(new[] { "Hello", "Bye" }, Localize.GetTerms());

            Localize.Clear();
            Assert.Empty(Localize.GetTerms());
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
}

namespace T
{
    /// <summary>
    /// UI texts in the device language, taken from Localize by their Keys entry.
    /// </summary>
    public static class UI
    {
        public static string Pause { get { return Localize.Get(Keys.UI__Pause.ToString()); } }
        public static string Option { get { return Localize.Get(Keys.UI__Option.ToString()); } }
        public static string ChooseSpecies { get { return Localize.Get(Keys.UI__ChooseSpecies.ToString()); } }
        public static string ChooseClass { get { return Localize.Get(Keys.UI__ChooseClass.ToString()); } }
    }
}

namespace T
{
    /// <summary>
    /// Message texts in the device language, taken from Localize by their Keys entry.
    /// </summary>
    public class Message
    {
        public static string NotEnoughMP { get { return Localize.Get(Keys.Message__NotEnoughMP.ToString()); } }
        public static string NotEnoughGold { get { return Localize.Get(Keys.Message__NotEnoughGold.ToString()); } }
        public static string InventoryFull { get { return Localize.Get(Keys.Message__InventoryFull.ToString()); } }
        public static string Test { get { return Localize.Get(Keys.Message__Test.ToString()); } }
    }
}

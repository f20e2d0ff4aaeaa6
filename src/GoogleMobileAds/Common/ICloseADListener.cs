namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The buttons of the close-ad dialog, reported by the Java side through CloseADListener.
    /// </summary>
    public interface ICloseADListener
    {
        void onClickAD();

        void onClickExit();

        void onClickCancel();
    }
}

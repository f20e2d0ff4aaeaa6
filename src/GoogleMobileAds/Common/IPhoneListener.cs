namespace GoogleMobileAds.Common
{
    /// <summary>
    /// The phone's answers, reported by the Java side through PhoneListener.
    /// </summary>
    public interface IPhoneListener
    {
        void onGetAccount(string account);

        void onGetInternalPath(string path);

        void onIsRooting(bool isRooting);
    }
}

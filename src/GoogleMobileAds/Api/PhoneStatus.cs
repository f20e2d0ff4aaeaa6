using UnityEngine;
using GoogleMobileAds.Android;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Asks the Java plug-in for the phone's account, internal path and root state. The answers come
    /// back through PhoneListener, and each getter returns the latest one (empty or false before any).
    /// </summary>
    public class PhoneStatus : IPhoneListener
    {
        private AndroidJavaObject phoneStatus;

        private string account = string.Empty;
        private string internalPath = string.Empty;
        private bool rooting;

        public PhoneStatus()
        {
            phoneStatus = new AndroidJavaObject("com.google.unity.ads.PhoneStatus", new PhoneListener(this));
        }

        public string getAccount()
        {
            phoneStatus.Call("getAccount");
            return account;
        }

        public string getInternalPath()
        {
            phoneStatus.Call("getInternalPath");
            return internalPath;
        }

        public bool isRooting()
        {
            phoneStatus.Call("isRooting");
            return rooting;
        }

        public void onGetAccount(string account)
        {
            this.account = account;
        }

        public void onGetInternalPath(string path)
        {
            internalPath = path;
        }

        public void onIsRooting(bool isRooting)
        {
            rooting = isRooting;
        }
    }
}

/*
 * Receives phone-status callbacks from Java through AndroidJavaProxy and passes each result
 * unchanged to the wrapped IPhoneListener.
 */
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
    internal class PhoneListener : AndroidJavaProxy
    {
        IPhoneListener listener;

        internal PhoneListener(IPhoneListener listener)
            : base("com.google.unity.ads.IPhoneStatusListener")
        {
            this.listener = listener;
        }

        /// <summary>
        /// Method names must match the Java interface, because the proxy dispatches calls by name.
        /// </summary>
        void onGetAccount(string account)
        {
            listener.onGetAccount(account);
        }

        void onGetInternalPath(string path)
        {
            listener.onGetInternalPath(path);
        }

        void onIsRooting(bool isRooting)
        {
            listener.onIsRooting(isRooting);
        }
    }
}

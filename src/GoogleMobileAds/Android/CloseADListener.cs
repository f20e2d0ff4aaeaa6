/*
 * Bridges a Java listener interface to C#: the Java side calls these methods by name through
 * AndroidJavaProxy, and each one forwards to the wrapped ICloseADListener.
 */
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{

    internal class CloseADListener : AndroidJavaProxy
    {
        private ICloseADListener listener;

        /// <summary>
        /// The string must match the full name of the Java interface.
        /// </summary>
        internal CloseADListener(ICloseADListener listener)
                : base("com.google.unity.ads.ICloseADListener")
        {
            this.listener = listener;
        }

        private void onClickAD()
        {
            listener.onClickAD();
        }

        private void onClickExit()
        {
            listener.onClickExit();
        }

        private void onClickCancel()
        {
            listener.onClickCancel();
        }
    }
}

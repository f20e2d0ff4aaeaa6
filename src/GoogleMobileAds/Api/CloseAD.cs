using System;
using UnityEngine;
using GoogleMobileAds.Android;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The Java plug-in's close-ad dialog: an ad with exit and cancel buttons, shown when the player
    /// leaves the game. Its buttons come back through CloseADListener.
    /// </summary>
    public class CloseAD : ICloseADListener
    {
        private AndroidJavaObject closeAD;

        private Action onClickExitCloseAD;

        public CloseAD()
        {
            closeAD = new AndroidJavaObject("com.google.unity.ads.CloseAD", new CloseADListener(this));
        }

        /// <summary>
        /// Shows the dialog; onClickExit runs when the player chooses to exit.
        /// </summary>
        public void show(Action onClickExit)
        {
            onClickExitCloseAD = onClickExit;
            closeAD.Call("show");
        }

        public void onClickAD()
        {
            MonoBehaviour.print("CloseAD ad clicked");
        }

        public void onClickExit()
        {
            if (onClickExitCloseAD != null)
            {
                onClickExitCloseAD();
            }
        }

        /// <summary>
        /// The dialog is dismissed, so the exit action is dropped.
        /// </summary>
        public void onClickCancel()
        {
            onClickExitCloseAD = null;
        }
    }
}

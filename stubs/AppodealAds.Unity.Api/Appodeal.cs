// Stands in for the ad network: no fill. Every load fails, nothing can be shown, permissions are granted.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int NON_SKIPPABLE_VIDEO = 2;
        public const int REWARDED_VIDEO = 4;

        private static int initializedTypes;
        private static IInterstitialAdListener interstitialListener;
        private static IRewardedVideoAdListener rewardedVideoListener;

        public static void initialize(string appKey, int adTypes)
        {
            // Unlike the SDK, which loads ads in the background and reports later, this stub
            // reports a failed load at once: here to a listener that is already set, and in the
            // setters to one set afterwards.
            initializedTypes |= adTypes;
            if ((adTypes & INTERSTITIAL) != 0)
                interstitialListener?.onInterstitialFailedToLoad();
            if ((adTypes & REWARDED_VIDEO) != 0)
                rewardedVideoListener?.onRewardedVideoFailedToLoad();
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
            if ((initializedTypes & INTERSTITIAL) != 0)
                listener?.onInterstitialFailedToLoad();
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
            if ((initializedTypes & REWARDED_VIDEO) != 0)
                listener?.onRewardedVideoFailedToLoad();
        }

        // IPermissionGrantedListener is declared in the game's own assembly (src/), which this one cannot
        // reference, so the listener is answered through late binding.
        public static void requestAndroidMPermissions(dynamic listener)
        {
            listener.writeExternalStorageResponse(0);
            listener.accessCoarseLocationResponse(0);
        }

        public static void disableNetwork(string network)
        {
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void disableWriteExternalStoragePermissionCheck()
        {
        }

        public static bool canShow(int adTypes)
        {
            return false;
        }

        public static bool isLoaded(int adTypes)
        {
            return false;
        }

        public static bool show(int adTypes)
        {
            return false;
        }

        public static void Reset()
        {
            initializedTypes = 0;
            interstitialListener = null;
            rewardedVideoListener = null;
        }
    }
}

/*
 * Drives the Appodeal ads, and its behaviour depends on the active scene's build index. In scene
 * 1, Start registers interstitial callbacks and records in bannerLoaded whether an interstitial is
 * ready. ShowADS then stores a target scene, shows the interstitial, and the close or click
 * callback loads that scene; if no interstitial can be shown, ShowADS loads the scene straight
 * away. In other scenes, Start plays a loading animation, registers rewarded-video callbacks, and
 * shows a rewarded video at once if one is available. A finished reward adds 300 money
 * through the GetMoney/SetMoney pair and returns to scene 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class MainAdsScript : MonoBehaviour, INonSkippableVideoAdListener, IInterstitialAdListener, IRewardedVideoAdListener, IPermissionGrantedListener
{
    /// <summary>
    /// Read by MyBodyScript before it calls ShowADS. It is set true when an interstitial loads or
    /// is showable at start, and false when a load fails.
    /// </summary>
    public bool bannerLoaded;
    /// <summary>
    /// The scene to load after an interstitial or video ends in scene 1. Only ShowADS assigns it,
    /// so it stays 0 until ShowADS has shown an ad.
    /// </summary>
    private int indexScene;

    public Transform prefPanelError;
    public GameObject panelLoad;
    /// <summary>
    /// Set when a rewarded video is shown, and checked in onRewardedVideoLoaded so the video
    /// is not shown a second time. A finished reward clears it.
    /// </summary>
    private bool onShow;

    private void Awake()
    {
        // Awake runs before any Start, so the permission request is made before initialize is
        // called.
        Appodeal.requestAndroidMPermissions(this);
    }

    private void Start()
    {
        Appodeal.initialize("YOUR_APPODEAL_APP_KEY", Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            Appodeal.setInterstitialCallbacks(this);
        }
        else
        {
            panelLoad.GetComponent<Animation>().Play("LoadScene");
            Appodeal.setRewardedVideoCallbacks(this);
        }

        Appodeal.disableNetwork("applovin");
        Appodeal.disableNetwork("adcolony");
        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableWriteExternalStoragePermissionCheck();

        // In scene 1 nothing is shown here; the interstitial waits for ShowADS. Every other scene
        // tries to show a video immediately.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (Appodeal.canShow(Appodeal.INTERSTITIAL))
            {
                bannerLoaded = true;
            }
        }
        else
        {
            if (Appodeal.canShow(Appodeal.REWARDED_VIDEO))
            {
                onShow = true;
                Appodeal.show(Appodeal.REWARDED_VIDEO);
            }
        }
    }

    public void onNonSkippableVideoLoaded()
    {
        if (Appodeal.isLoaded(Appodeal.NON_SKIPPABLE_VIDEO))
        {
        }
    }
    public void onNonSkippableVideoFailedToLoad()
    {
        bannerLoaded = false;
    }
    public void onNonSkippableVideoFinished()
    {
        // Like the interstitial callbacks, ending a video in scene 1 continues to the scene that
        // ShowADS stored.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            SceneManager.LoadScene(indexScene);
        }
    }
    public void onNonSkippableVideoToLoad()
    {
        bannerLoaded = true;
    }
    public void onNonSkippableVideoShown()
    {
    }
    public void onNonSkippableVideoClosed(bool finished)
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            SceneManager.LoadScene(indexScene);
        }
    }

    public void onRewardedVideoLoaded()
    {
        // In scene 3 a rewarded-video load event shows the video, but only if it is loaded,
        // showable and not already shown.
        if (SceneManager.GetActiveScene().buildIndex == 3 && Appodeal.isLoaded(Appodeal.REWARDED_VIDEO) && !onShow && Appodeal.canShow(Appodeal.REWARDED_VIDEO))
        {
            onShow = true;
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }
    public void onRewardedVideoFinished(int amount, string name)
    {
        // Reads the real balance, adds 300, stores it with a save, and returns to scene 2.
        // Example: a true balance of 1000 with a random delta of 200 stores 1500 under "money" and
        // 200 under "delta_money".
        int allMoney = GetMoney();
        allMoney += 300;
        SetMoney(allMoney, true);
        onShow = false;
        SceneManager.LoadScene(2);
    }
    public void onRewardedVideoFailedToLoad()
    {
        // A failed load or a closed video in scene 3 both fall back to scene 2, so the player
        // always leaves that scene.
        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            SceneManager.LoadScene(2);
        }
    }
    public void onRewardedVideoShown()
    {
    }
    public void onRewardedVideoClosed(bool finished)
    {
        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            SceneManager.LoadScene(2);
        }
    }

    public void onInterstitialLoaded(bool isPrecache)
    {
        bannerLoaded = true;
    }
    public void onInterstitialFailedToLoad()
    {
        bannerLoaded = false;
    }
    public void onInterstitialShown()
    {
    }
    /// <summary>
    /// A close or a click both continue to indexScene, but only in scene 1; in other scenes the
    /// callback changes nothing.
    /// </summary>
    public void onInterstitialClosed()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            SceneManager.LoadScene(indexScene);
        }
    }
    public void onInterstitialClicked()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            SceneManager.LoadScene(indexScene);
        }
    }

    public void ShowADS(int scene)
    {
        // indexScene is assigned before the ad is shown, so the close callback already has a
        // target. When no interstitial can be shown, the scene is loaded directly.
        if (Appodeal.canShow(Appodeal.INTERSTITIAL))
        {
            indexScene = scene;
            SendError("Банер показать");
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }

    public void SendError(string textMasage)
    {
    }

    private void SetMoney(int money, bool save)
    {
        //Защита из маркета
        int delta = Random.Range(-1000, 5000);
        // Stores money plus a random offset, and the offset under a separate key. Unity's integer
        // Random.Range excludes its maximum, so the offset lies between -1000 and 4999. Both keys
        // must always be written together, or GetMoney returns a wrong value.
        money += delta;

        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.SetInt("delta_money", delta);
        if (save) PlayerPrefs.Save();
    }

    private int GetMoney()
    {
        //Защита из маркета
        int money = PlayerPrefs.GetInt("money");
        // Undoes SetMoney's offset by subtracting "delta_money" from "money". When neither key
        // exists, both reads return 0, so the result is 0.
        money -= PlayerPrefs.GetInt("delta_money");
        return money;
    }

    public void writeExternalStorageResponse(int result)
    {
        // A result of 0 is logged as granted, and any other value as refused; the result is only
        // logged.
        if (result == 0)
        {
            Debug.Log("WRITE_EXTERNAL_STORAGE permission granted");
        }
        else
        {
            Debug.Log("WRITE_EXTERNAL_STORAGE permission grant refused");
        }
    }

    public void accessCoarseLocationResponse(int result)
    {
        if (result == 0)
        {
            Debug.Log("ACCESS_COARSE_LOCATION permission granted");
        }
        else
        {
            Debug.Log("ACCESS_COARSE_LOCATION permission grant refused");
        }
    }
}

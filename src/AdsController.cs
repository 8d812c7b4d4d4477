/*
 * Sets up OneSignal push notifications and keeps an AdMob interstitial loaded for showing. Start
 * initialises OneSignal and requests the first ad. Each close event requests a replacement, so a
 * new ad starts loading as soon as the shown one is dismissed. The ad unit ID is read from
 * ReadFromTxt.instance._Interstitial when that string is non-empty, and otherwise falls back to
 * the inspector field adMobInterstitialID.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsController : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so other scripts can reach this component through it from their Start
    /// onward.
    /// </summary>
    public static AdsController instance;
    public string adMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public string adMobInterstitialIDIos = "something";

    InterstitialAd interstitial;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {

        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();

        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

        loadAdMobIntertitial();
    }

    // Called when a notification is opened.
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        RequestInterstitial();
    }

    public void loadAdMobIntertitial()
    {
        RequestInterstitial();
    }

    public void showAdMobIntertitial()
    {
        // Nothing is shown if the current ad has not finished loading; the call does not queue a
        // later show.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
    
    private void RequestInterstitial()
    {
        string idAd;
        if (ReadFromTxt.instance._Interstitial != string.Empty)
        {
            idAd = ReadFromTxt.instance._Interstitial;
        }
        else
        {
            idAd = adMobInterstitialID;
        }
        // Each request releases the previous ad object and replaces it with a fresh one.
        if (interstitial != null)
        {
            interstitial.OnAdClosed -= HandleInterstitialClosing;
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(idAd);
        AdRequest request = new AdRequest.Builder()
            .Build();
        interstitial.LoadAd(request);
        // Subscribed on each new ad object, so the close handler triggers exactly one reload per
        // shown ad.
        interstitial.OnAdClosed += HandleInterstitialClosing;
    }
}

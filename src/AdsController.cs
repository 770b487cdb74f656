/*
 * Wraps two ad SDKs: MoPub rewarded videos and a Tapjoy offerwall placement. Start requests the
 * first video, and load, fail, expiry and failed-play events switch AdsAvailable on or off.
 * ShowRewardedVideo records which purpose the video serves, clears the reward flag, shows the
 * video and requests the next one at once. The reward event sets the flag, and the close event
 * reports it together with the ad id through EventManager. On the Tapjoy side, connecting creates
 * the "Offerwall" placement and requests content; earned currency is added to the saved coins.
 */
using UnityEngine;
using System.Collections.Generic;
using TapjoyUnity;


public class AdsController : MonoBehaviour
{

    /// <summary>
    /// Set only by the first Awake; later instances leave it pointing at the first one.
    /// </summary>
    public static AdsController Instance;

    /// <summary>
    /// True from a load event until the next show, failure, expiry or failed play.
    /// </summary>
    public bool AdsAvailable = false;
    /// <summary>
    /// Set when Tapjoy content is ready; nothing in this class sets it back to false.
    /// </summary>
    public bool TapjoyAdsAvailable = false;
    public enum REWARDED_VIDEO_IDS
    { EARN_COINS, DUPLICATE_EARN_COINS, CONTINUE };

    /// <summary>
    /// Ad unit used for every MoPub request and show call in this class.
    /// </summary>
    private string _rewardedVideoAdUnit = "YOUR_MOPUB_AD_UNIT_ID";

    /// <summary>
    /// Purpose of the video now showing; its enum name goes into the close event and the Tenjin
    /// event name.
    /// </summary>
    private REWARDED_VIDEO_IDS _CurrentAd;
    /// <summary>
    /// Cleared on each show and set by the reward event; the close handler reports it as success.
    /// </summary>
    private bool _RewardReceived;

    /// <summary>
    /// Null until Tapjoy reports a successful connect.
    /// </summary>
    private TJPlacement tapjoyPlacement;

    #region Unity lifecycle

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void Start()
    {

        // Initializes rewarded video support before the first request on the next line.
        MoPub.initializeRewardedVideo();

        MoPub.requestRewardedVideo(_rewardedVideoAdUnit, GetMediationSettings());
    }

    


    /// <summary>
    /// Unity runs OnEnable before Start, so these handlers are attached before the first request.
    /// OnDisable removes each of them, so a disabled controller receives no callbacks.
    /// </summary>
    void OnEnable()
    {
        // Listen to all impression-related events
        MoPubManager.onRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
        MoPubManager.onRewardedVideoFailedEvent += onRewardedVideoFailedEvent;
        MoPubManager.onRewardedVideoExpiredEvent += onRewardedVideoExpiredEvent;
        MoPubManager.onRewardedVideoShownEvent += onRewardedVideoShownEvent;
        MoPubManager.onRewardedVideoFailedToPlayEvent += onRewardedVideoFailedToPlayEvent;
        MoPubManager.onRewardedVideoReceivedRewardEvent += onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
        MoPubManager.onRewardedVideoLeavingApplicationEvent += onRewardedVideoLeavingApplicationEvent;


        //TAPJOY events
        Tapjoy.OnConnectSuccess += onTapjoyConnectSuccessEvent;
        Tapjoy.OnEarnedCurrency += onTapjoyOnEarnedCurrencyResponse;
        TJPlacement.OnContentReady += onTapjoyOnContentReadyEvent;
        TJPlacement.OnContentDismiss += onTapjoyOnContentDismissEvent;

    }

    void OnDisable()
    {
        MoPubManager.onRewardedVideoLoadedEvent -= onRewardedVideoLoadedEvent;
        MoPubManager.onRewardedVideoFailedEvent -= onRewardedVideoFailedEvent;
        MoPubManager.onRewardedVideoExpiredEvent -= onRewardedVideoExpiredEvent;
        MoPubManager.onRewardedVideoShownEvent -= onRewardedVideoShownEvent;
        MoPubManager.onRewardedVideoFailedToPlayEvent -= onRewardedVideoFailedToPlayEvent;
        MoPubManager.onRewardedVideoReceivedRewardEvent -= onRewardedVideoReceivedRewardEvent;
        MoPubManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
        MoPubManager.onRewardedVideoLeavingApplicationEvent -= onRewardedVideoLeavingApplicationEvent;

        Tapjoy.OnConnectSuccess -= onTapjoyConnectSuccessEvent;
        Tapjoy.OnEarnedCurrency -= onTapjoyOnEarnedCurrencyResponse;
        TJPlacement.OnContentReady -= onTapjoyOnContentReadyEvent;
        TJPlacement.OnContentDismiss -= onTapjoyOnContentDismissEvent;
    }

    #endregion


    #region Util

    /// <summary>
    /// Both fields are set before showing, so the reward and close events that follow see this
    /// video's id and a fresh flag.
    /// </summary>
    public void ShowRewardedVideo(REWARDED_VIDEO_IDS video_id)
    {

        _CurrentAd = video_id;
        _RewardReceived = false;
        MoPub.showRewardedVideo(_rewardedVideoAdUnit);
        // Stays false until the request below produces a load event.
        AdsAvailable = false;
        // Starts loading the next video right away, so one can be ready for the next call.
        MoPub.requestRewardedVideo(_rewardedVideoAdUnit, GetMediationSettings());

    }

    public void ShowTapjoyOfferwall()
    {
      
            tapjoyPlacement.ShowContent();

    
    }

    #endregion


    #region tapjoy event handler methods

    /// <summary>
    /// Adds the amount to the saved coins, raises two events with source OFFERWALL and saves, in
    /// that order.
    /// </summary>
    void onTapjoyOnEarnedCurrencyResponse(string currencyId, int amount)
    {
        Debug.Log("TAPJOY: earned currency: " + amount + " | " + currencyId);
        PDSaveManager.Coins += amount;
        EventManager.TriggerEvent("CoinsWonOfferwall", new PDGameCoinEvent { amount = amount, source = "OFFERWALL" });
        EventManager.TriggerEvent("PDCoinReceived", new PDGameCoinEvent { amount = amount, source = "OFFERWALL" });
        PDSaveManager.SaveData();
    }

    /// <summary>
    /// The placement can only be created once connected. The balance query follows the content
    /// request.
    /// </summary>
    void onTapjoyConnectSuccessEvent()
    {
        Debug.Log("TAPJOY: connected");
        tapjoyPlacement = TJPlacement.CreatePlacement("Offerwall");
        if (tapjoyPlacement != null)
        {
            tapjoyPlacement.RequestContent();
        }
        Tapjoy.GetCurrencyBalance();
    }



    /// <summary>
    /// Uses the stored placement rather than the argument. After dismissal it queries the balance
    /// and requests new content, so the offerwall can be shown again.
    /// </summary>
    void onTapjoyOnContentDismissEvent(TJPlacement placement)
    {
        Debug.Log("TAPJOY: content dismiss");
        Tapjoy.GetCurrencyBalance();
        tapjoyPlacement.RequestContent();
    }

    void onTapjoyOnContentReadyEvent(TJPlacement placement)
    {
        Debug.Log("TAPJOY: content ready");
        TapjoyAdsAvailable = true;
    }
    #endregion


    #region MOPUB event handler methods



    void onRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO onRewardedVideoShownEvent: " + adUnitId);

    }


    /// <summary>
    /// Builds a new list on each call, with AdColony's confirmation and result dialogs turned off.
    /// It is passed with every request.
    /// </summary>
    private List<MoPubMediationSetting> GetMediationSettings()
    {
        // Configure mediation settings
        var adColonySetting = new MoPubMediationSetting("AdColony");
        adColonySetting.Add("withConfirmationDialog", false);
        adColonySetting.Add("withResultsDialog", false);
        return new List<MoPubMediationSetting> { adColonySetting };
    }

    /// <summary>
    /// Marks a video ready and broadcasts VideoLoaded with an empty argument.
    /// </summary>
    void onRewardedVideoLoadedEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO onRewardedVideoLoadedEvent: " + adUnitId);
        AdsAvailable = true;
        EventManager.TriggerEvent("VideoLoaded", new GameEventArg());
    }


    /// <summary>
    /// Only marks the video unavailable. This class requests videos only in Start and
    /// ShowRewardedVideo.
    /// </summary>
    void onRewardedVideoFailedEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO MOPUB onRewardedVideoFailedEvent: " + adUnitId);
        AdsAvailable = false;
    }

    /// <summary>
    /// An expired video can no longer be shown, so availability is cleared.
    /// </summary>
    void onRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO MOPUB onRewardedVideoExpiredEvent: " + adUnitId);
        AdsAvailable = false;
    }

    /// <summary>
    /// Playback failed after a show; availability is cleared like the other failure cases.
    /// </summary>
    void onRewardedVideoFailedToPlayEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO MOPUB onRewardedVideoFailedToPlayEvent: " + adUnitId);
       
        AdsAvailable = false;
    }

    /// <summary>
    /// Sends a Tenjin event named from the current ad, such as "Rewarded Ad: CONTINUE" with value
    /// "1", and flags the reward for the close handler.
    /// </summary>
    void onRewardedVideoReceivedRewardEvent(MoPubManager.RewardedVideoData rewardedVideoData)
    {
        Debug.Log("REWARDED VIDEO MOPUB onRewardedVideoReceivedRewardEvent: " + rewardedVideoData);
        Tenjin.getInstance(PixelDodgeManager.TENJIN_API_KEY).SendEvent("Rewarded Ad: " + this._CurrentAd.ToString(), "1");
        _RewardReceived = true;
    }

    void onRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO MOPUB onRewardedVideoClosedEvent: " + adUnitId);
        // Fires on every close; success tells whether the reward event came first, and
        // listeners pick the reward using eventCall.
        EventManager.TriggerEvent("VideoAdCompleted", new PDVideoAdEvent { success = _RewardReceived, eventCall = _CurrentAd.ToString() });
    }


    void onRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("REWARDED VIDEO MOPUB onRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
   
    #endregion

}

/*
 * Persistent singleton around the IronSource ad SDK and outbound links. One frame after start, it
 * subscribes ad callbacks, initializes the SDK, preloads an interstitial, and queues
 * cross-promotion and the privacy window. A completed rewarded video posts a day-achievement
 * update, notifies the tracker and sends VIDEO_REWARD with nowRewardType before resetting that
 * field. The Click methods open fixed URLs through Application.OpenURL.
 */
using System.Collections;
using System.Collections.Generic;
using Percent.Event;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using NorvelixLibrary;

public class M_ThirdPartyManager : MonoBehaviour {
    public const string SuperSonicIOS = "YOUR_IRONSOURCE_IOS_APP_KEY";
    public const string SuperSonicAndroid = "YOUR_IRONSOURCE_ANDROID_APP_KEY";

    /// <summary>
    /// Must be assigned, because the rewarded-video callback calls triggerSeeAdsReward on it.
    /// </summary>
    public Percent.Event.PercentTracker percentTracker;
    /// <summary>
    /// Used by Share and must be assigned before Share is called.
    /// </summary>
    public UniShare uniShare;

    /// <summary>
    /// Read and then reset to RewardType.Empty in RewardedVideoAdRewardedEvent. It must therefore
    /// be set before the reward callback fires, and each reward consumes it once.
    /// </summary>
    public RewardType nowRewardType;

    private string facebookLink = "https://social.example/studio/";
    private string youtubeLink = "https://video.example/channel/studio";
    private string moreGamesLinkAOS = "https://store.example/apps/dev?id=0000000000";
    private string moreGamesLinkIOS = "https://apps.example/developer/id0000000000";
    private string rateLinkAOS = "market://details?id=com.example.forrest"; 
    private string rateLinkIOS = "https://apps.example/developer/id0000000001"; 
    private string policyLink = "http://www.studio.example/privacyPolicy";
    private string uniqueUserId = "forrest";

    private string extraHiddenLink = "https://video.example/channel/studio";
    private string extraFacebookLink = "https://social.example/studio/";
    private string extraYoutubeLink = "https://video.example/channel/studio";
    private string extraFacebookLinkAfterGameOver = "https://social.example/studio/";
    private string extraYoutubeLinkAfterGameOver = "https://video.example/channel/studio";

    private static M_ThirdPartyManager instance = null;
    public static M_ThirdPartyManager Instance {
        get {
            return(instance);
        }

        set {
        }
    }

    /// <summary>
    /// Duplicates are destroyed in Awake, so their Start never runs and SDK events are subscribed
    /// by the first instance only.
    /// </summary>
    private void Awake() {
        if( instance == null ) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            DestroyImmediate(gameObject);
            DestroyImmediate(this);
        }
    }

    private IEnumerator Start() {
        // Waits one frame so the other Awake and Start calls of that frame run before the SDK is
        // set up.
        yield return null;

        ADInit();
        ShowCrossMarketing();
        ShowPrivacy();
    }

    private void GameServiceInit() {
    }

    public void UpdateLeaderBoard(string leaderboardID, long score) {
    }

    public void UpdateAchievement(string achievementID) {         
    }

    public void ShowLeaderBoard() {
    }

    public void ShowAchievement() {
    }

    private void InAppInit() {
    }

    public void PurchaseItem(string itemID) {
    }

    public void RestoreItem() {
    }

    private void ADInit() {
        // Handlers are attached before init so that SDK callbacks raised during or after
        // initialization reach them.
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialShowSuccess;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialSuccess;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialLoadFail;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialShowFail;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialClosed;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        // Initialized with the Android key regardless of platform.
        IronSource.Agent.init (SuperSonicAndroid);
        IronSource.Agent.setUserId(uniqueUserId);
        IronSource.Agent.validateIntegration ();
        // Preloads the first interstitial so ShowInterstitialAd has one ready; InterstitialClosed
        // loads the next one after each close.
        IronSource.Agent.loadInterstitial();
    }

    public void InterstitialShowSuccess() {
        Debug.Log("JordanInterstitialShowSuccess");  
    }
    
    public void InterstitialSuccess() {    
        Debug.Log("JordanInterstitialSuccess");    
    }
    
    public void InterstitialLoadFail(IronSourceError error) {
        Debug.Log("JordanInterstitialSuccess" + error);      
    }
    
    public void InterstitialShowFail(IronSourceError error) {
        Debug.Log("JordanInterstitialSuccess" + error);      
    }

    public void ShowInterstitialAd() {
        IronSource.Agent.showInterstitial();
    }

    private void InterstitialClosed() {
        IronSource.Agent.loadInterstitial();
    }

    public void ShowRewardAd() {
        // Checks availability first; otherwise it re-runs init with the Android key before calling
        // showRewardedVideo.
        if(IronSource.Agent.isRewardedVideoAvailable()) {
            IronSource.Agent.showRewardedVideo();
        } else {
            IronSource.Agent.init (SuperSonicAndroid);
            IronSource.Agent.showRewardedVideo();            
        }
    }

    private void VideoAvailabilityChangedEvent(bool available) {
    }

    private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
        // The day-achievement pair (5, 1) goes out first, then VIDEO_REWARD carries nowRewardType,
        // and only after that is the field cleared, so listeners see the real type.
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT, this, new KeyValuePair<int, int>(5, 1));        
        percentTracker.triggerSeeAdsReward();
        M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.VIDEO_REWARD, this, nowRewardType);
        nowRewardType = RewardType.Empty;
    }

    private void RewardedVideoAdOpenedEvent() {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    public void ClickExtraFacebook() {
        Application.OpenURL(extraFacebookLink);
    }

    public void ClickExtraYoutube() {
        Application.OpenURL(extraYoutubeLink);
    }

    public void ClickExtraHidden() {       
        Application.OpenURL(extraHiddenLink);
    }

    public void ClickPolicy() {
        Application.OpenURL(policyLink);
    }

    public void ClickFacebookAfterGameOver() {
        Application.OpenURL(extraFacebookLinkAfterGameOver);
    }

    public void ClickYoutubeAfterGameOver() {
        Application.OpenURL(extraYoutubeLinkAfterGameOver);
    }
    

    /// <summary>
    /// Store and more-games links always use the AOS fields; no platform check is made.
    /// </summary>
    public void ClickRate() {
        Application.OpenURL(rateLinkAOS);        
    }

    public void ClickMoreGame() {
        Application.OpenURL(moreGamesLinkAOS);
    }

    public void Share() {
        uniShare.TakeScreenshotAndShare();
    }

    public void ShowPrivacy() {
        // Called from Start after ShowCrossMarketing; both go straight to Percent.CrossPromotion.
        Percent.CrossPromotion.showPrivacyWindow(true);
    }

    public void ShowCrossMarketing() {
        Percent.CrossPromotion.addShowAdsToQueue();
    }
}

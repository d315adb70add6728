/*
 * Shows interstitial and rewarded-video ads from Chartboost and AdMob, and sends the player to
 * MainScene once an ad has played or none is available. On each scene load it resets its flags and
 * caches any ad it does not hold. Start subscribes the Chartboost callbacks and caches again. A
 * no_ads balance above zero sets dontShowAds, which skips all of this.
 * showVideoOrInterstitialThenLoadMainScene tries a rewarded video, then a video interstitial, then
 * a static interstitial from either provider, and the failure, dismiss and close callbacks carry
 * on down the same chain until an ad shows or goToScene runs. The shared flags decide which
 * callback redirects and whether Chartboost may show at all, and WaitForAd acts as a two-second
 * fallback.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Attribute whose constructor takes a Type and discards it; it stores no data, so applying it only
/// marks the member it is placed on.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}

/// <summary>
/// Main Ad Manager Class
/// </summary>
public class AdManager : MonoBehaviour {

	/// <summary>
	/// is an ad showing right now? Because we cant have two ads show at the same time!
	/// </summary>
	public bool adShownAlready;

	/// <summary>
	/// was the Ad button pressed. (AD Button takes you to another scene after ad finishes.
	/// </summary>
	public bool videoButtonPressed;

	/// <summary>
	/// is the menu (buy / quit ) showing when the game ends.
	/// </summary>
	public bool inRetryScreen;

	/// <summary>
	/// the percentage someone got to before dying
	/// </summary>
	public int progressPercentage;

	private BannerView bannerView;
	/// <summary>
	/// Created and replaced only by RequestInterstitial. Several methods call IsLoaded on it with
	/// no null check, so they need RequestInterstitial to have run first.
	/// </summary>
	private InterstitialAd interstitial;

	/// <summary>
	/// Redrawn on each showVideoOrInterstitialThenLoadMainScene call. True prefers Chartboost's
	/// static interstitial over AdMob when either could show, and false the reverse. The failure
	/// callbacks reuse the last draw.
	/// </summary>
	private bool useChartboost = true;

	/// <summary>
	/// status of ad caching
	/// </summary>
	private bool isChartboostRandomStaticInterstitialAdReady = false;
	private bool isChartboostStaticInterstitialAdReady = false;
	private bool isChartboostVideoInterstitialAdReady = false;
	private bool isChartboostRewardedVideoReady = false;
	/// <summary>
	/// OnLevelWasLoaded calls RequestBanner while this is false; HandleAdLoaded and
	/// HandleAdFailedToLoad set it.
	/// </summary>
	private bool isAdMobBannerReady = false;
	private bool isAdMobInterstitialReady = false;

	/// <summary>
	/// Set when an AdMob interstitial opens. While it is true, Chartboost load failures start no
	/// further ad or scene change; the next scene load resets it.
	/// </summary>
	private bool disableRedirect;
	/// <summary>
	/// Set when a rewarded video is dismissed while RetryAtButton exists, so WaitForAd leaves the
	/// player on the retry screen.
	/// </summary>
	private bool disableAutoRedirect;
	/// <summary>
	/// Set by WaitForAd when its wait ends. Until the next scene load clears it, both shouldDisplay
	/// callbacks answer false, so a late Chartboost ad is refused.
	/// </summary>
	private bool cancelAllChartboostAds;
	/// <summary>
	/// Only ever set to true here, so once a no_ads balance is seen, ads stay off for the life of
	/// this object.
	/// </summary>
	private bool dontShowAds;

	/// <summary>
	/// where to place ads on the UI, we only pass a location to the 
	/// ad providers and they attach ads to those spots.
	/// </summary>
	private ChartboostSDK.CBLocation randomAdLocation = ChartboostSDK.CBLocation.GameScreen;
	/// <summary>
	/// Each ad kind has its own location, so the shared Chartboost callbacks can tell which cache
	/// or load they report on.
	/// </summary>
	private ChartboostSDK.CBLocation staticInterstitalAdLocation = ChartboostSDK.CBLocation.HomeScreen;
	private ChartboostSDK.CBLocation videoInterstitalAdLocation = ChartboostSDK.CBLocation.GameOver;
	private ChartboostSDK.CBLocation rewardedVideoAdLocation = ChartboostSDK.CBLocation.Default;

	/// <summary>
	/// don't destroy on load
	/// </summary>
	void Awake ()
	{
		// Keeps the manager across scene loads, so its subscriptions, cached ads and flags carry
		// into MainScene and back.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// when the level is loaded we want to setup all of the Ad related objects
	/// </summary>
	/// <param name="level">Level.</param>
	void OnLevelWasLoaded(int level) 
	{
		// 0 = Sound, 1 = No Sound, as in SettingsManager; a missing key reads as 0.
		int soundPrefValue = PlayerPrefs.GetInt (SettingsManager.soundPref);

		// Any nonzero value pauses all audio, so a value other than 0 or 1 also counts as No
		// Sound.
		if (soundPrefValue != 0) {
			AudioListener.pause = true;
		} else {
			AudioListener.pause = false;
		}
			
		// The balance is read only once the store is initialized; before that the check is skipped
		// and dontShowAds keeps its value.
		if (NovaSpinAssets.storeInitialized) {
			int noAdBalance = Soomla.Store.StoreInventory.GetItemBalance ("no_ads");
			if (noAdBalance > 0) {
				this.dontShowAds = true;
				// Returning here leaves every flag and cached ad untouched.
				return;
			}
		}

		this.adShownAlready = false;
		this.videoButtonPressed = false;
		this.inRetryScreen = false;
		this.disableRedirect = false;
		this.disableAutoRedirect = false;
		this.cancelAllChartboostAds = false;
		this.progressPercentage = 0;

		// Only locations without a cached ad are requested. The ready flag is cleared first, and
		// didCacheInterstitial sets it again.
		if (!ChartboostSDK.Chartboost.hasInterstitial (randomAdLocation)) {
			this.isChartboostRandomStaticInterstitialAdReady = false;
			ChartboostSDK.Chartboost.cacheInterstitial(randomAdLocation);
		}

		if (!ChartboostSDK.Chartboost.hasInterstitial (staticInterstitalAdLocation)) {
			this.isChartboostStaticInterstitialAdReady = false;
			ChartboostSDK.Chartboost.cacheInterstitial(staticInterstitalAdLocation);
		}

		if (!ChartboostSDK.Chartboost.hasInterstitial (videoInterstitalAdLocation)) {
			this.isChartboostVideoInterstitialAdReady = false;
			ChartboostSDK.Chartboost.cacheInterstitial(videoInterstitalAdLocation);
		}

		if (!ChartboostSDK.Chartboost.hasRewardedVideo (rewardedVideoAdLocation)) {
			this.isChartboostRewardedVideoReady = false;
			ChartboostSDK.Chartboost.cacheRewardedVideo(rewardedVideoAdLocation);
		}

		// The interstitial is null only before the first request. After that RequestInterstitial
		// replaces it whenever it is not loaded, as after a close.
		if (this.interstitial == null) {
			this.RequestInterstitial();
		}

		if (!this.isAdMobBannerReady) {
			this.RequestBanner ();
		}

		this.adShownAlready = false;
		this.videoButtonPressed = false;
		this.inRetryScreen = false;
		this.progressPercentage = 0;
	}

	/// <summary>
	/// Chartboost integration happens in this method. Subscribe to events for ad lifecycle management.
	/// Track the availability of the ad.
	/// Cache aad
	/// </summary>
	void Start ()
	{
		// If dontShowAds is already set when Start runs, no Chartboost handler is ever subscribed
		// for this object.
		if (this.dontShowAds)
			return;

		// Chartboost asks these two before showing, so every Chartboost ad is gated on
		// inRetryScreen, adShownAlready and cancelAllChartboostAds.
		ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;

		ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
		ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;

		this.cacheAds ();
	}

	/// <summary>
	/// cache video and interstitials for all integrated ad providers.
	/// </summary>
	void cacheAds ()
	{
		if (this.dontShowAds)
			return;
		
		// Requests all four Chartboost locations without checking, unlike OnLevelWasLoaded.
		// RequestInterstitial then keeps an AdMob interstitial that is already loaded.
		ChartboostSDK.Chartboost.cacheInterstitial (randomAdLocation);
		ChartboostSDK.Chartboost.cacheInterstitial (staticInterstitalAdLocation);
		ChartboostSDK.Chartboost.cacheInterstitial (videoInterstitalAdLocation);
		ChartboostSDK.Chartboost.cacheRewardedVideo (rewardedVideoAdLocation);
		RequestInterstitial ();
	}

	/// <summary>
	/// show an interstitial if a random number 1-4 is 4. (happens frequently)
	/// </summary>
	public void showInterstitialRandom()
	{
		if (this.dontShowAds)
			return;
		
		// Integer Range excludes its upper bound, so the draw is 1 to 4 and an ad is requested
		// about one time in four.
		if (UnityEngine.Random.Range (1, 5) == 4) {
			ChartboostSDK.Chartboost.showInterstitial (randomAdLocation);
		}
	}
		
	/// <summary>
	/// show a video if one is cached, if not show other ads.
	/// If nothing is cached go to the main scene.
	/// </summary>
	public void showVideoOrInterstitialThenLoadMainScene()
	{
		if (this.dontShowAds) {
			this.goToScene("MainScene");
			return;
		}

		// Range(0, 2) yields 0 or 1, a fair coin flip.
		this.useChartboost = UnityEngine.Random.Range (0, 2) == 0;	
		
		if (ChartboostSDK.Chartboost.hasRewardedVideo (rewardedVideoAdLocation)) 
		{
			ChartboostSDK.Chartboost.showRewardedVideo (rewardedVideoAdLocation);
		} 
		else if (ChartboostSDK.Chartboost.hasInterstitial (videoInterstitalAdLocation)) 
		{
			ChartboostSDK.Chartboost.showInterstitial (videoInterstitalAdLocation);
		} 
		else if (ChartboostSDK.Chartboost.hasInterstitial (staticInterstitalAdLocation) || this.interstitial.IsLoaded()) 
		{
			// Prefer Chartboost's static ad and fall back to AdMob; the else branch does the
			// reverse.
			if(this.useChartboost)
			{
				if (ChartboostSDK.Chartboost.hasInterstitial (staticInterstitalAdLocation)) {
					ChartboostSDK.Chartboost.showInterstitial (staticInterstitalAdLocation);
				} else {
					this.ShowInterstitial ();
				}
			}
			else
			{
				if (this.interstitial.IsLoaded ()) {
					this.ShowInterstitial ();
				}else {
					ChartboostSDK.Chartboost.showInterstitial (staticInterstitalAdLocation);
				}
			}
		}
		else 
		{
			// Nothing is ready: request ads for next time and leave at once.
			this.cacheAds ();
			this.goToScene ("MainScene");
		}

		// Started on every branch. After goToScene has cleared inRetryScreen it only sets
		// cancelAllChartboostAds.
		StartCoroutine (WaitForAd (2f, "MainScene"));
	}

	void Update(){

	}
		
	private void didCacheInterstitial(ChartboostSDK.CBLocation location) 
	{
		// Both Equals and == are tried. The first matching location sets its own ready flag, and
		// an unknown location changes nothing.
		if (location.Equals (randomAdLocation) || location == randomAdLocation) {
			this.isChartboostRandomStaticInterstitialAdReady = true;
		} else if (location.Equals (videoInterstitalAdLocation) || location == videoInterstitalAdLocation) {
			this.isChartboostVideoInterstitialAdReady = true;
		} else if (location.Equals (staticInterstitalAdLocation) || location == staticInterstitalAdLocation) {
			this.isChartboostStaticInterstitialAdReady = true;
		}
	}

	private void didCacheRewardedVideo(ChartboostSDK.CBLocation location) 
	{
		// Only one rewarded-video location is used, so the location is not checked.
		this.isChartboostRewardedVideoReady = true;
	}

	private void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward)
	{
		this.goToScene ("MainScene");
	}

	private void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{

		this.isChartboostRewardedVideoReady = false;

		// Redirects only when the ad button began the flow and no AdMob interstitial has opened
		// since the last scene load; otherwise only the flag changes.
		if (!this.videoButtonPressed || this.disableRedirect)
			return;

		// If an ad has already displayed, the player moves on. Otherwise the same fallback
		// continues, starting from the video interstitial.
		if (adShownAlready) {
			this.goToScene ("MainScene");
		}
		else if (ChartboostSDK.Chartboost.hasInterstitial (this.videoInterstitalAdLocation)) 
		{
			ChartboostSDK.Chartboost.showInterstitial(this.videoInterstitalAdLocation);
		}
		else if (ChartboostSDK.Chartboost.hasInterstitial (this.staticInterstitalAdLocation) || this.interstitial.IsLoaded()) 
		{
			if(this.useChartboost)
			{
				if (ChartboostSDK.Chartboost.hasInterstitial (this.staticInterstitalAdLocation)) {
					ChartboostSDK.Chartboost.showInterstitial (this.staticInterstitalAdLocation);
				} else {
					this.ShowInterstitial ();
				}
			}
			else
			{
				if (this.interstitial.IsLoaded ()) {
					this.ShowInterstitial ();
				}else {
					ChartboostSDK.Chartboost.showInterstitial (staticInterstitalAdLocation);
				}
			}
		}else{
			this.cacheAds ();
			this.goToScene("MainScene");
		}
		
	}

	private void didDismissInterstitial(ChartboostSDK.CBLocation location)
	{
		// Redirects only when the ad button began the flow.
		if (this.videoButtonPressed) {
			this.goToScene("MainScene");
		}
	}
	private void didDismissRewardedVideo(ChartboostSDK.CBLocation location)
	{
		// Finding RetryAtButton means the retry screen is still up, so control returns there
		// instead of changing scene.
		GameObject retryAtButton = GameObject.Find ("RetryAtButton");

		if (retryAtButton != null)
		{
			// This stops WaitForAd from redirecting, and clearing the other flags lets a new press
			// start a fresh flow.
			this.disableAutoRedirect = true;
			this.adShownAlready = false;
			this.videoButtonPressed = false;
			UIManagerScript.buttonPressed = false;
			Text text = retryAtButton.transform.FindChild ("RetryAtText").GetComponent<Text> ();
			// For example, progressPercentage 42 gives the label "Retry (42%)".
			text.text = "Retry (" + this.progressPercentage + "%)";
		}
	}

	private void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{

		if (location.Equals (videoInterstitalAdLocation) || location == videoInterstitalAdLocation) {
			this.isChartboostVideoInterstitialAdReady = false;
		} else if (location.Equals (staticInterstitalAdLocation) || location == staticInterstitalAdLocation) {
			this.isChartboostStaticInterstitialAdReady = false;
		} else if (location.Equals (randomAdLocation) || location == randomAdLocation) {
			this.isChartboostRandomStaticInterstitialAdReady = false;
		}

		// A failed video interstitial falls back to a static interstitial from either provider. A
		// failed static one falls back to AdMob only when useChartboost is true. A failed
		// random-location ad only clears its flag.
		if (this.videoButtonPressed && !this.disableRedirect) {
		
			if (location.Equals (videoInterstitalAdLocation) || location == videoInterstitalAdLocation) {
				if (ChartboostSDK.Chartboost.hasInterstitial (this.staticInterstitalAdLocation) || this.interstitial.IsLoaded()) 
				{
					if(this.useChartboost)
					{
						if (ChartboostSDK.Chartboost.hasInterstitial (this.staticInterstitalAdLocation)) {
							ChartboostSDK.Chartboost.showInterstitial (this.staticInterstitalAdLocation);
						} else {
							this.ShowInterstitial ();
						}
					}
					else
					{
						if (this.interstitial.IsLoaded ()) {
							this.ShowInterstitial ();
						}else {
							ChartboostSDK.Chartboost.showInterstitial (this.staticInterstitalAdLocation);
						}
					}
				} else {
					this.cacheAds ();
					goToScene("MainScene");
				}
			}else if(location.Equals(staticInterstitalAdLocation) || location == staticInterstitalAdLocation){
				if ((this.interstitial.IsLoaded () && this.useChartboost)) {
					this.ShowInterstitial ();
				} else {
					this.cacheAds ();
					this.goToScene ("MainScene");
				}
			}
		}
	}

	private void didDisplayInterstitial(ChartboostSDK.CBLocation location) 
	{
		// Once an ad has displayed, Chartboost refuses further ads and didFailToLoadRewardedVideo
		// redirects instead of trying again.
		this.adShownAlready = true;
	}

	private void didDisplayRewardedVideo(ChartboostSDK.CBLocation location) 
	{
		this.adShownAlready = true;
	}

	/// <summary>
	/// after waitTime seconds it will show an interstitial or go to the given scene
	/// if no ad has been shown on the retry screen.
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	/// <param name="sceneName">Scene name.</param>
	IEnumerator WaitForAd(float waitTime, string sceneName)
	{
		yield return new WaitForSeconds (waitTime);
		this.cancelAllChartboostAds = true;

		// Acts only if the player is still on the retry screen, no ad has displayed and no
		// rewarded video was dismissed there.
		if (this.inRetryScreen && !this.adShownAlready && !this.disableAutoRedirect) 
		{
			if (this.interstitial.IsLoaded ()) {
				ShowInterstitial ();
			} else {
				cacheAds ();
				goToScene(sceneName);
			}
		}
	}

	IEnumerator WaitAndGoToMainScene(float waitTime, string sceneName)
	{
		yield return new WaitForSeconds (waitTime);

		// Needs an object named ScreenFadder with a SceneFadeInOut component in the current scene;
		// its loadScene does the actual load.
		GameObject screenFadder = GameObject.Find("ScreenFadder");
		screenFadder.GetComponent<SceneFadeInOut> ().loadScene (sceneName);
	}

	public void goToScene(string sceneName)
	{
		int soundPrefValue = PlayerPrefs.GetInt (SettingsManager.soundPref);

		if (soundPrefValue != 0) {
			AudioListener.pause = true;
		} else {
			AudioListener.pause = false;
		}

		this.videoButtonPressed = false;
		this.adShownAlready = false;
		this.inRetryScreen = false;
		// The load goes through the coroutine, so it happens after the zero-second wait resumes,
		// not within this call.
		StartCoroutine(WaitAndGoToMainScene(0f, sceneName));
	}

	bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
	{
		if (this.cancelAllChartboostAds) 
		{
			return false;
		}
		// Chartboost may show only on the retry screen, and only before any ad in this flow has
		// displayed.
		return this.inRetryScreen && !this.adShownAlready;
	}

	bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location)
	{
		if (this.cancelAllChartboostAds) 
		{
			return false;
		}
		return this.inRetryScreen && !this.adShownAlready;
	}

	private void RequestBanner()
	{

	}

	private void RequestInterstitial()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// A loaded interstitial is kept. Any other is destroyed before a new InterstitialAd takes its
		// place with the handlers subscribed on it.
		if (this.interstitial != null) {
			if (this.interstitial.IsLoaded ()) {
				return;
			}
			this.interstitial.Destroy ();
		}
		this.interstitial = new InterstitialAd (adUnitId);
		// The handlers are attached to each new instance because the previous one was just
		// replaced.
		this.interstitial.AdLoaded += HandleInterstitialLoaded;
		this.interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		this.interstitial.AdOpened += HandleInterstitialOpened;
		this.interstitial.AdClosing += HandleInterstitialClosing;
		this.interstitial.AdClosed += HandleInterstitialClosed;
		this.interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		this.interstitial.LoadAd(this.createAdRequest());
	}

	private AdRequest createAdRequest()
	{
		// A default request, with no targeting or extras added.
		return new AdRequest.Builder().Build();
	}

	private void ShowInterstitial()
	{
		// If nothing is loaded or an ad was already shown, make sure an interstitial is loading or
		// loaded, and leave for the main scene.
		if (this.interstitial.IsLoaded () && !this.adShownAlready) {
			// Shows at most one AdMob ad per flow; the else branch covers both nothing loaded and
			// an ad already shown.
			this.interstitial.Show ();
		} else {
			this.isAdMobInterstitialReady = false;
			this.RequestInterstitial ();
			goToScene ("MainScene");
		}
	}

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		this.isAdMobBannerReady = true;
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		this.isAdMobBannerReady = false;
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{

	}

	void HandleAdClosing(object sender, EventArgs args)
	{

	}

	public void HandleAdClosed(object sender, EventArgs args)
	{

	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
	}
	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		this.isAdMobInterstitialReady = true;
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		this.isAdMobInterstitialReady = false;
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		this.isAdMobInterstitialReady = false;
		// Opening marks the flow as served and sets disableRedirect, so a late Chartboost load
		// failure cannot start a second ad.
		this.adShownAlready = true;
		this.disableRedirect = true;
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{

	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		this.isAdMobInterstitialReady = false;
		this.adShownAlready = true;
		// An AdMob interstitial can be shown only once, so it is destroyed and a replacement is
		// requested at once.
		this.interstitial.Destroy();
		this.RequestInterstitial ();
		// Redirects only when the ad button began the flow; other closes leave the player where
		// they are.
		if (this.videoButtonPressed) {
			this.videoButtonPressed = false;
			this.goToScene ("MainScene");
		}
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		this.isAdMobInterstitialReady = false;
		// Leaving the app through the ad counts as the ad having been shown, as a close does.
		this.adShownAlready = true;

		if (this.videoButtonPressed) {
			this.videoButtonPressed = false;
			this.goToScene ("MainScene");
		}
	}
	#endregion
}

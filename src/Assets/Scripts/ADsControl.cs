/*
 * Shows a rewarded video from one of three ad networks (Unity Ads, AdMob, AdColony) and reports
 * the outcome through callbacks supplied by the caller. Awake starts all three SDKs and subscribes
 * to the AdMob and AdColony events. Initialize must come next: it stores the ad kind and callbacks
 * and requests AdMob and AdColony ads for that kind. Show waits, behind the go_Loading overlay and
 * the Initializing coroutine, until every network has answered, then picks a random starting
 * network and lets TryShow fall through to the others. Each network's finish handler clears
 * bl_Showing, hides the overlay and calls onClose, calling onRewarded first in the cases that
 * handler allows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;

public class ADsControl : MonoBehaviour {

	public const string st_UnityADsId					// 수익 ID
		= "YOUR_UNITY_ADS_GAME_ID";
	public const string st_ADMobId						// ADMob ID
		= "YOUR_ADMOB_APP_ID";
	/// <summary>
	/// Each ADSort value maps to one AdMob unit ID and one AdColony zone ID, and the switch
	/// statements below choose between them.
	/// </summary>
	public const string st_ADUnitTimeMachineId				// ADMob 시간 여행 ID
		= "YOUR_ADMOB_TIME_MACHINE_UNIT_ID";
	public const string st_ADUnitIncentiveId				// ADMob 인센티브 보상 ID
		= "YOUR_ADMOB_INCENTIVE_UNIT_ID";
	public const string st_ADUnitChrBuffId					// ADMob 캐릭터 강화 ID
		= "YOUR_ADMOB_CHR_BUFF_UNIT_ID";
	public const string st_ADTestId						// ADMob 테스트 ID
		= "ca-app-pub-3940256099942544/5224354917";
	public const string st_ADColonyId					// ADColony ID
		= "YOUR_ADCOLONY_APP_ID";
	public const string st_TimeMachineZoneId				// ADColony 시간 여행 ID
		= "YOUR_ADCOLONY_TIME_MACHINE_ZONE_ID";
	public const string st_IncentiveZoneId				// ADColony 인센티브 보상 ID
		= "YOUR_ADCOLONY_INCENTIVE_ZONE_ID";
	public const string st_ChrBuffZoneId					// ADColony 캐릭터 강화 ID
		= "YOUR_ADCOLONY_CHR_BUFF_ZONE_ID";

	public delegate void OnShow();
	public delegate void OnClose();
	/// <summary>
	/// bl_Finish is true when the viewer earned the reward: Unity Ads passes true only for a
	/// finished video, AdMob only calls it after its reward event, and AdColony passes its own
	/// success flag.
	/// </summary>
	public delegate void OnRewarded(bool bl_Finish);
	public delegate void OnEmpty();

	/// <summary>
	/// Show casts a random 0 to 2 to ADPlatform and TryShow steps forward by adding one, so the
	/// order of these values matters.
	/// </summary>
	public enum ADSort{TimeMachine, Incentive, ChrBuff};
	public enum ADPlatform{UnityADs, ADMob, ADColony};

	/// <summary>
	/// Set by Initialize and read whenever an AdMob or AdColony request is made, so it decides
	/// which unit or zone every later load targets.
	/// </summary>
	private ADSort adSort;
	/// <summary>
	/// Show toggles children 0 and 1 of this overlay: both are on while it waits for networks, and
	/// only child 1 is on while an ad plays.
	/// </summary>
	public GameObject go_Loading;

	private RewardBasedVideoAd rewardBasedVideo;
	private AdColony.InterstitialAd interstitialAd;

	/// <summary>
	/// The Initializing flags mean a request is pending, so that Show does not send a duplicate.
	/// </summary>
	private bool bl_ADMobInitializing;
	private bool bl_ADColonyInitializing;

	/// <summary>
	/// The Initialize flags mean the network has answered, whether it succeeded or failed. Show and
	/// the coroutine wait on these flags.
	/// </summary>
	private bool bl_ADMobInitialize;
	private bool bl_ADColonyInitialize;

	/// <summary>
	/// Cleared in TryShow when an AdMob ad starts, set by the reward event, and read when that ad
	/// closes.
	/// </summary>
	private bool bl_ADMobSuccess;
	private bool bl_ADColonySuccess;

	private OnShow onShow;
	private OnClose onClose;
	private OnRewarded onRewarded;
	private OnEmpty onEmpty;

	/// <summary>
	/// The network TryShow started from; the fallthrough stops when it comes back round to it.
	/// </summary>
	private ADPlatform ap_StartAd;
	private bool bl_Showing;

	private AudioControl audioControl;

	void Awake () {
		if (Advertisement.isSupported) {
			Advertisement.Initialize (st_UnityADsId);
		}

		MobileAds.Initialize (st_ADMobId);
		// Get singleton reward based video ad reference.
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so handlers should only be registered once.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoad;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

		// Set before any load is requested, so Show does not issue one itself; the first load
		// comes from Initialize.
		bl_ADMobInitializing = true;

		// All three zones are configured at once, so any ADSort can be requested later.
		AdColony.Ads.Configure (st_ADColonyId, null, new string[] { st_TimeMachineZoneId, st_IncentiveZoneId, st_ChrBuffZoneId } );
		AdColony.Ads.OnRequestInterstitial += OnRequestInterstitial;
		AdColony.Ads.OnRequestInterstitialFailed += OnRequestInterstitialFailed;
		AdColony.Ads.OnExpiring += OnExpiring;
		AdColony.Ads.OnRewardGranted += OnRewardGranted;

		bl_ADColonyInitializing = true;
	}

	// Use this for initialization
	void Start () {
		// The audio object is looked up by its instantiated name. When it is absent, button clicks
		// play no sound.
		GameObject go_audio = GameObject.Find ("Audio(Clone)");
		if (go_audio != null) {
			audioControl = go_audio.GetComponent<AudioControl> ();
		}
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Removes the SDK subscriptions made in Awake so the SDKs stop calling into a destroyed
	/// component.
	/// </summary>
	void OnDestroy(){
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoad;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;

		AdColony.Ads.OnRequestInterstitial -= OnRequestInterstitial;
		AdColony.Ads.OnRequestInterstitialFailed -= OnRequestInterstitialFailed;
		AdColony.Ads.OnExpiring -= OnExpiring;
		AdColony.Ads.OnRewardGranted -= OnRewardGranted;
	}

	/// <summary>
	/// Must run before Show, because Show and the handlers call the stored callbacks directly.
	/// </summary>
	public void Initialize(ADSort adSort, OnShow onShow, OnClose onClose, OnRewarded onRewarded, OnEmpty onEmpty){
		this.adSort = adSort;
		this.onShow = onShow;
		this.onClose = onClose;
		this.onRewarded = onRewarded;
		this.onEmpty = onEmpty;

		RequestRewardBasedVideo();

		AdColony.AdOptions ao = new AdColony.AdOptions ();
		ao.ShowPrePopup = false;
		ao.ShowPostPopup = false;
		switch (adSort) {
		case ADSort.TimeMachine:
			AdColony.Ads.RequestInterstitialAd (st_TimeMachineZoneId, ao);
			break;
		case ADSort.Incentive:
			AdColony.Ads.RequestInterstitialAd (st_IncentiveZoneId, ao);
			break;
		case ADSort.ChrBuff:
			AdColony.Ads.RequestInterstitialAd (st_ChrBuffZoneId, ao);
			break;
		}

	}

	/// <summary>
	/// StopCoroutine by string works here because Initializing is always started with the string
	/// overload.
	/// </summary>
	public void OnClickClose(){
		if (audioControl != null) {
			audioControl.PlayButtonClick ();
		}
		go_Loading.SetActive (false);
		StopCoroutine ("Initializing");
	}

	/// <summary>
	/// Polls every 0.5 seconds by restarting itself until Unity Ads is initialized and both AdMob
	/// and AdColony have answered. It then hides the overlay and calls Show again.
	/// </summary>
	IEnumerator Initializing(){
		yield return new WaitForSeconds (0.5f);
		if (Advertisement.isInitialized && bl_ADColonyInitialize && bl_ADMobInitialize) {
			go_Loading.SetActive (false);
			Show ();
		} else {
			StartCoroutine ("Initializing");
		}
	}	

	/// <summary>
	/// Returns 0 while it is still waiting for a network (overlay shown, polling started), 1 when
	/// an ad started, and 2 when no network had an ad ready, in which case it calls onEmpty. The
	/// checks run in the order Unity Ads, AdMob, AdColony, and the first network that is not ready
	/// returns 0.
	/// </summary>
	public int Show(){
		if (!Advertisement.isInitialized) {
			go_Loading.SetActive (true);
			go_Loading.transform.GetChild (0).gameObject.SetActive (true);
			go_Loading.transform.GetChild (1).gameObject.SetActive (true);
			StartCoroutine ("Initializing");
			return 0;
		}

		if (!bl_ADMobInitialize) {
			if (!bl_ADMobInitializing) {
				RequestRewardBasedVideo ();
			}
			go_Loading.SetActive (true);
			go_Loading.transform.GetChild (0).gameObject.SetActive (true);
			go_Loading.transform.GetChild (1).gameObject.SetActive (true);
			StartCoroutine ("Initializing");
			return 0;
		}

		if (!bl_ADColonyInitialize) {
			// OnExpiring clears the AdColony ready flag without leaving a request pending, so this
			// path requests the current kind's zone again.
			if (!bl_ADColonyInitializing) {
				AdColony.AdOptions ao = new AdColony.AdOptions ();
				ao.ShowPrePopup = false;
				ao.ShowPostPopup = false;
				switch (adSort) {
				case ADSort.TimeMachine:
					AdColony.Ads.RequestInterstitialAd (st_TimeMachineZoneId, ao);
					break;
				case ADSort.Incentive:
					AdColony.Ads.RequestInterstitialAd (st_IncentiveZoneId, ao);
					break;
				case ADSort.ChrBuff:
					AdColony.Ads.RequestInterstitialAd (st_ChrBuffZoneId, ao);
					break;
				}
			}
			go_Loading.SetActive (true);
			go_Loading.transform.GetChild (0).gameObject.SetActive (true);
			go_Loading.transform.GetChild (1).gameObject.SetActive (true);
			StartCoroutine ("Initializing");
			return 0;
		}

		// With int arguments, Random.Range excludes the upper bound, so the starting network is 0,
		// 1 or 2, meaning UnityADs, ADMob or ADColony.
		ap_StartAd = (ADPlatform)UnityEngine.Random.Range (0, 3);
		if (TryShow (ap_StartAd)) {
			go_Loading.SetActive (true);
			go_Loading.transform.GetChild (0).gameObject.SetActive (false);
			go_Loading.transform.GetChild (1).gameObject.SetActive (true);

			bl_Showing = true;
			return 1;
		} else {
			onEmpty ();
			return 2;
		}
	}

	public bool isShowing(){
		return bl_Showing;
	}

	/// <summary>
	/// Tries one network and, if it has nothing ready, calls itself with the next one. It returns
	/// true as soon as an ad is shown and false once it reaches ap_StartAd again. For example,
	/// starting at ADMob with no video loaded, it calls itself with ADColony.
	/// </summary>
	bool TryShow(ADPlatform adPlatform){
		switch (adPlatform) {
		case ADPlatform.UnityADs:
			if (Advertisement.IsReady ("rewardedVideo")) {
				ShowOptions so = new ShowOptions {
					resultCallback = HandleShowResult
				};
				Advertisement.Show ("rewardedVideo", so);

				onShow ();

				return true;
			}
			break;
		case ADPlatform.ADMob:
			if (rewardBasedVideo.IsLoaded ()) {
				rewardBasedVideo.Show ();

				// Reset here so that a reward from an earlier showing does not count for this one.
				bl_ADMobSuccess = false;

				onShow ();

				return true;
			}
			break;
		case ADPlatform.ADColony:
			// AdColony is treated as ready when OnRequestInterstitial has stored an ad.
			if (interstitialAd != null) {
				AdColony.Ads.ShowAd (interstitialAd);

				return true;
			}
			break; 
		}

		adPlatform = (ADPlatform)((int)adPlatform + 1);
		if ((int)adPlatform > Enum.GetNames (typeof(AdPosition)).Length) {
			adPlatform = ADPlatform.UnityADs;
		}

		if (adPlatform == ap_StartAd) {
			return false;
		} else {
			return TryShow (adPlatform);
		}
	}

	/// <summary>
	/// Only Finished grants the reward; a skipped or failed video just closes.
	/// </summary>
	void HandleShowResult(ShowResult result){
		switch(result){
		case ShowResult.Finished:
			
			bl_Showing = false;
			go_Loading.SetActive (false);

			onRewarded (true);
			onClose ();
			break;
		case ShowResult.Skipped:
		case ShowResult.Failed:
			bl_Showing = false;
			go_Loading.SetActive (false);

			onClose ();
			break;
		}
	}

	/// <summary>
	/// The result arrives through HandleRewardBasedVideoLoad or HandleRewardBasedVideoFailedToLoad.
	/// </summary>
	void RequestRewardBasedVideo(){
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the rewarded video ad with the request.
		switch (adSort) {
		case ADSort.TimeMachine:
			rewardBasedVideo.LoadAd (request, st_ADUnitTimeMachineId);
			break;
		case ADSort.Incentive:
			rewardBasedVideo.LoadAd (request, st_ADUnitIncentiveId);
			break;
		case ADSort.ChrBuff:
			rewardBasedVideo.LoadAd (request, st_ADUnitChrBuffId);
			break;
		}
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;

		// Only the fact that a reward fired matters here; HandleRewardBasedVideoClosed reads this
		// flag.
		bl_ADMobSuccess = true;
	}

	private void HandleRewardBasedVideoLoad(object sender, EventArgs args)
	{
		bl_ADMobInitializing = false;
		bl_ADMobInitialize = true;
	}

	/// <summary>
	/// A failed load still counts as an answer, so Show stops waiting. TryShow then sees IsLoaded
	/// return false and moves on to another network.
	/// </summary>
	private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		bl_ADMobInitializing = false;
		bl_ADMobInitialize = true;
	}

	/// <summary>
	/// Requests the next video at once so one is loading for the next Show. onRewarded fires only
	/// if the reward event ran during this showing.
	/// </summary>
	private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		RequestRewardBasedVideo();

		bl_Showing = false;
		go_Loading.SetActive (false);

		if (bl_ADMobSuccess) {
			onRewarded (bl_ADMobSuccess);
		}
		onClose ();
	}

	void OnRequestInterstitial(AdColony.InterstitialAd ad){
		bl_ADColonyInitializing = false;
		bl_ADColonyInitialize = true;

		interstitialAd = ad;
	}

	/// <summary>
	/// As with AdMob, a failure counts as an answer, and the null ad makes TryShow skip AdColony.
	/// </summary>
	void OnRequestInterstitialFailed(){
		bl_ADColonyInitializing = false;
		bl_ADColonyInitialize = true;

		interstitialAd = null;
	}

	/// <summary>
	/// The expired ad is dropped and the ready flag cleared, so the next Show waits and requests
	/// the zone again.
	/// </summary>
	void OnExpiring(AdColony.InterstitialAd ad){
		bl_ADColonyInitializing = false;
		bl_ADColonyInitialize = false;

		interstitialAd = null;
	}

	/// <summary>
	/// Requests a fresh ad for the same zone before reporting, so the next AdColony showing has one
	/// loading.
	/// </summary>
	void OnRewardGranted(string zoneId, bool success, string name, int amount){
		AdColony.AdOptions ao = new AdColony.AdOptions ();
		ao.ShowPrePopup = false;
		ao.ShowPostPopup = false;
		AdColony.Ads.RequestInterstitialAd (zoneId, ao);

		bl_Showing = false;
		go_Loading.SetActive (false);

		onRewarded (success);
		onClose ();
	}
}

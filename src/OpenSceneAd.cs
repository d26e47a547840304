/*
 * Runs in the ad scene. It loads an interstitial and, alongside it, the main menu scene
 * additively, then shows the interstitial once it has loaded unless ads are removed. When the
 * interstitial closes, when ownership of Remove_Ads is found, or when about 300 frames pass
 * without showing it, Update unloads AdScene, sends a one-time tracking event and shows a bottom
 * banner if ads are not removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using EasyMobile;

public class OpenSceneAd : MonoBehaviour {

	private InterstitialAd _interstitialAd;
	private bool _adShow = false;
	private bool _adFinished = false;
	
	/// <summary>
	/// Counts frames, not seconds, while an interstitial exists and has not been shown. Passing 300
	/// gives up on showing it.
	/// </summary>
	public int time = 0;
	/// <summary>
	/// 0 until the store is initialized, then 1 if Remove_Ads is not owned and 2 if it is. Only the
	/// value 1 lets the interstitial show.
	/// </summary>
	public int adRemove;

	void Start(){

		if(InAppPurchasing.IsInitialized()){
			if(InAppPurchasing.IsProductOwned("Remove_Ads")){
				adRemove = 2;
			}else{
				adRemove = 1;
			}
		}

		StartCoroutine(LoadInterstitial());
		StartCoroutine(LoadGame());
	}
	
	IEnumerator LoadInterstitial(){
		yield return new WaitForEndOfFrame();
		string adUnitId ="ADMOB_INTERSTITIAL_AD_UNIT_ID_PLACEHOLDER";
		_interstitialAd = new InterstitialAd(adUnitId);
		_interstitialAd.OnAdClosed += HandleAdMobInterstitialClosed;
		
		var builder = new AdRequest.Builder();
		AdSettings settings = EM_Settings.Advertising; // get AdMob settings from Easy Mobile
		
		// In test mode the simulator and each configured test device ID, trimmed, are added as
		// test devices on the request.
		if (settings.AdMobEnableTestMode) {
			builder.AddTestDevice("SIMULATOR");// Add simulator as a test device
			
			for (int i = 0; i < settings.AdMobTestDeviceIds.Length; i++) {// Add devices that EM added earlier
				builder.AddTestDevice(EasyMobile.Internal.Helper.AutoTrimId(settings.AdMobTestDeviceIds[i]));
			}
		}
		AdRequest request = builder.Build();
		
		_interstitialAd.LoadAd(request);
	}

	void Update()
	{


		if(adRemove == 0){
			if(InAppPurchasing.IsInitialized()){
				if(InAppPurchasing.IsProductOwned("Remove_Ads")){
					// Destroying the ad and setting _adFinished makes the block below unload the
					// scene on this same frame.
					Advertising.RemoveAds();
					adRemove = 2;
					if(_interstitialAd != null){
						_interstitialAd.Destroy();
					}
					_interstitialAd = null;
					_adFinished = true;
				}else{
					adRemove = 1;
				}
			}
		}


		if(!_adShow){
			if(_interstitialAd != null) {
				time++;
				if(adRemove == 1){
					// Shows the ad only once it has loaded. Setting _adShow stops time from
					// counting, and time restarts at 0.
					if(_interstitialAd.IsLoaded()){
						_interstitialAd.Show();
						_adShow = true;
						time = 0;
					}
				}
			}
		}
		
		if(_adFinished || time > 300){
			StartCoroutine(UnloadAdScene());
			if(_interstitialAd != null){
				_interstitialAd.Destroy();
			}
			_interstitialAd = null;
			_adFinished = false;
			time = 0;
			AFScoreTrackEvent();
			if(Advertising.IsAdRemoved()){
				return;
			}
			Advertising.ShowBannerAd(BannerAdPosition.Bottom);
		}
	}
	
	public void AFScoreTrackEvent() {
		string eventName = @"MainScene";
		// The flag is stored under the event name itself, so the event is sent once per saved
		// preferences, not once per launch.
		int eventSent = PlayerPrefs.GetInt(eventName, 0);
		if (eventSent == 0) {
			AFWrapper.TrackEvent(eventName, @"1");
			PlayerPrefs.SetInt(eventName, 1);
		}
	}
	
	void HandleAdMobInterstitialClosed (object sender, System.EventArgs args){
		_interstitialAd.Destroy();
		_interstitialAd = null;
		// Only sets the flag. Update does the unloading on its next frame.
		_adFinished = true;
	}

	IEnumerator LoadGame()
	{	
		yield return SceneManager.LoadSceneAsync("MainMenu",LoadSceneMode.Additive);
	}
	
	IEnumerator UnloadAdScene()
	{
		yield return SceneManager.UnloadSceneAsync("AdScene");
	}
}

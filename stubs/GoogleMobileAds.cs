// Stand-in for the AdMob plug-in (GoogleMobileAds.Api), an ad service that is not rebuilt:
// an interstitial loads on a later frame, and once shown the viewer closes it two seconds later.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;

			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded, destroyed;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

		public void LoadAd(AdRequest request) => PlayerLoop.Later(() => loaded = !destroyed);

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Console.WriteLine("Interstitial ad shown: " + adUnitId);
			PlayerLoop.Later(() => { if (!destroyed) OnAdClosed?.Invoke(this, EventArgs.Empty); }, 120);
		}

		public void Destroy() => destroyed = true;
	}
}

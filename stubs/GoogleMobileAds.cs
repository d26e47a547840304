// Stand-in for the AdMob plug-in (GoogleMobileAds.Api), an ad service that is not rebuilt:
// an interstitial loads on a later frame, and once shown the viewer closes it two seconds later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> TestDevices { get; private set; } = new List<string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId)
			{
				request.TestDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() => request;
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

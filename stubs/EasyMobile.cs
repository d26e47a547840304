// Stand-in for the ads and purchases plug-in (EasyMobile); the ad networks and the store are
// services that are not rebuilt. Ads answer on a later frame. The store answers UNPAID: nothing is
// owned and every purchase fails, unless a test's own call has approved purchases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
	public enum RewardedAdNetwork { None }
	public enum InterstitialAdNetwork { None }
	public enum BannerAdPosition { Bottom }

	public class AdLocation
	{
		public static readonly AdLocation Default = new AdLocation();
	}

	public class AdSettings
	{
		public bool AdMobEnableTestMode;
		public string[] AdMobTestDeviceIds = new string[0];
	}

	public static class EM_Settings
	{
		public static AdSettings Advertising { get; } = new AdSettings();
	}

	public static class Advertising
	{
		static bool rewardedLoaded = true, interstitialLoaded = true, adRemoved;
		/// <summary>A test's own call: the viewer closes the next rewarded ads before the end.</summary>
		internal static bool viewerSkips;

		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdSkipped;
		public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;

		public static bool IsRewardedAdReady() => rewardedLoaded;

		/// <summary>Plays the ad; it completes (or is skipped) on a later frame, then the next one loads.</summary>
		public static void ShowRewardedAd()
		{
			if (!rewardedLoaded) return;
			rewardedLoaded = false;
			Console.WriteLine("Rewarded ad shown");
			PlayerLoop.Later(() =>
			{
				if (viewerSkips) RewardedAdSkipped?.Invoke(RewardedAdNetwork.None, AdLocation.Default);
				else RewardedAdCompleted?.Invoke(RewardedAdNetwork.None, AdLocation.Default);
				PlayerLoop.Later(() => rewardedLoaded = true);
			});
		}

		public static bool IsInterstitialAdReady() => interstitialLoaded && !adRemoved;

		public static void ShowInterstitialAd()
		{
			if (!IsInterstitialAdReady()) return;
			interstitialLoaded = false;
			Console.WriteLine("Interstitial ad shown");
			PlayerLoop.Later(() =>
			{
				InterstitialAdCompleted?.Invoke(InterstitialAdNetwork.None, AdLocation.Default);
				PlayerLoop.Later(() => interstitialLoaded = true);
			});
		}

		public static void ShowBannerAd(BannerAdPosition position)
		{
			if (!adRemoved) Console.WriteLine("Banner ad shown at " + position);
		}

		public static void RemoveAds() => adRemoved = true;

		public static bool IsAdRemoved() => adRemoved;

		internal static void Reset()
		{
			rewardedLoaded = interstitialLoaded = true;
			adRemoved = viewerSkips = false;
			RewardedAdCompleted = RewardedAdSkipped = null;
			InterstitialAdCompleted = null;
		}
	}

	public class IAPProduct
	{
		public string Name { get; internal set; }
	}

	public static class InAppPurchasing
	{
		static readonly IAPProduct[] products = { new IAPProduct { Name = "Remove_Ads" } };
		static readonly HashSet<string> owned = new HashSet<string>();
		internal static bool initialized = true;
		/// <summary>Only a test's own call sets this; no start, setting or host command does.</summary>
		internal static bool approved;

		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;

		public static bool IsInitialized() => initialized;

		public static bool IsProductOwned(string productName) => owned.Contains(productName);

		public static IAPProduct[] GetAllIAPProducts() => products;

		/// <summary>The store answers on a later frame: failed, unless purchases were approved.</summary>
		public static void Purchase(string productName)
		{
			IAPProduct product = Array.Find(products, p => p.Name == productName);
			PlayerLoop.Later(() =>
			{
				if (approved && product != null)
				{
					owned.Add(productName);
					PurchaseCompleted?.Invoke(product);
				}
				else PurchaseFailed?.Invoke(product);
			});
		}

		internal static void Reset()
		{
			owned.Clear();
			initialized = true;
			approved = false;
			PurchaseCompleted = PurchaseFailed = null;
		}
	}
}

namespace EasyMobile.Internal
{
	public static class Helper
	{
		/// <summary>A device id as typed into the settings, without surrounding blanks.</summary>
		public static string AutoTrimId(string id) => id?.Trim();
	}
}

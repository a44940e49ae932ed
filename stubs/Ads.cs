// Stand-ins for the ad services: Unity Ads (UnityEngine.Advertisements), the cross-promotion plug-in
// (Area730.CrossPromo) and MobileAdsManager. No ad is ever ready unless a test's own call makes it so;
// a shown ad closes at once with the result that the test chose. Banners and the promo window only
// record that they are shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static readonly HashSet<string> ReadyPlacements = new HashSet<string>();
		public static ShowResult NextResult = ShowResult.Failed;

		public static bool IsReady(string placementId) { return ReadyPlacements.Contains(placementId); }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady(placementId) ? NextResult : ShowResult.Failed;
			Engine.Log("ad " + placementId + ": " + result);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}
	}
}

namespace Area730.CrossPromo
{
	public class CrossPromoController : MonoBehaviour
	{
		public static CrossPromoController Instance;

		void Awake() { Instance = this; }

		public void ShowPromoWindow()
		{
			Engine.Log("promo window shown");
		}
	}
}

public class MobileAdsManager : MonoBehaviour
{
	public static MobileAdsManager Instance;
	public bool IsInterstitialReady, IsVideoReady, IsRewardedAdReady, IsRewardFinished, BannerShown;
	public event Action InterstitialClosed, RewardAdClosed;

	void Awake() { Instance = this; }

	public void ShowInterstitialAds(string placement)
	{
		Engine.Log("interstitial ad shown");
		if (InterstitialClosed != null) InterstitialClosed();
	}

	public void ShowRewardedAd()
	{
		Engine.Log("rewarded ad shown, finished: " + IsRewardFinished);
		if (RewardAdClosed != null) RewardAdClosed();
	}

	public void ShowBannerAds(TextAnchor position) { BannerShown = true; Engine.Log("banner shown"); }
	public void HideBannerAds() { BannerShown = false; Engine.Log("banner hidden"); }
}

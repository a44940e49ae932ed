/*
 * Shows the player's coin count and offers a rewarded video for coins. The Unity Ads placement is
 * tried first, with MobileAdsManager as the fallback. On either path, a finished video calls
 * SetCoins(20) and refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class UIAdsCoins : MonoBehaviour {

	public UILabel CoinText;

	void OnEnable()
	{
		// Re-read on every enable, so the label matches current data when the panel reopens.
		CoinText.text = GameData.GetCoins().ToString();
	}

	public void WatchAds()
	{
		if (Advertisement.IsReady("rewardedVideoTalkingDragon"))
		{
			var options = new ShowOptions { resultCallback = (result) => {
				
				if(result == ShowResult.Finished)
				{
					GameData.SetCoins(20);
					CoinText.text = GameData.GetCoins().ToString();
				}
				
			}};
			
			Advertisement.Show ("rewardedVideoTalkingDragon", options);
		}
		else if(MobileAdsManager.Instance != null && MobileAdsManager.Instance.IsRewardedAdReady)
		{
			// Subscribed just before showing; RewardedAdClosed removes this handler itself once
			// the ad closes.
			MobileAdsManager.Instance.RewardAdClosed += RewardedAdClosed;
			MobileAdsManager.Instance.ShowRewardedAd ();
		}
	}

	void RewardedAdClosed()
	{
		MobileAdsManager.Instance.RewardAdClosed -= RewardedAdClosed;
		// Skipped or failed videos grant nothing here either.
		if(MobileAdsManager.Instance.IsRewardFinished){
			GameData.SetCoins (20);
			CoinText.text = GameData.GetCoins().ToString();
		}
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
}

/*
 * Runs the main dragon scene's panels, sound toggle, camera switch and rewarded-ad coin flow. Each
 * panel opener sets GameData.UI_Panel_Show or pauses with Time.timeScale, and switches repeatSet
 * to Stop; the matching closer restores them. ClickAniButton refuses animation buttons while
 * UI_Panel_Show is set. Coin labels follow GameData.CoinChanged while enabled, and a rewarded ad
 * from either of two providers adds 20 coins. Update maps Escape to closing the first open panel
 * in a fixed order, or else to opening the exit panel with the game paused and muted.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Area730.CrossPromo;

public class TalkingSceneControl : MonoBehaviour {
	
	public DragonTalkingInput InputSet;
	public DragoLevelBody LevelSet;
	public GameObject UpgradePanel;
	public GameObject BuyDragonPanel;
	public GameObject NoCoinsPanel;
	public GameObject NoCoinsPanelTv;
	public GameObject GetCoinsPanel;
	public GameObject ExitPanel;
	public GameObject MoreAppPanel;
	public GameObject SelectLevel;
	public GameObject AudioImage;
	public UILabel CoinsLabel;
	public UILabel TvCoins;
	public GameObject FollowCamera;
	public GameObject StaticCamera;
	public UISprite ExchangeButton;
	public UIUpgrade UpgradeSet;
	int CurrentLevel = 1;
	public RepeatStateMachine repeatSet;
	
	
	void OnEnable () {
		// Paired with the removal in OnDisable, so the label is not updated by coin changes while
		// this object is disabled.
		GameData.CoinChanged += SetCoin;
	}
	void OnDisable () {
		GameData.CoinChanged -= SetCoin;
	}

	void SetCoin()
	{
		CoinsLabel.text = GameData.GetCoins().ToString();
	}
	void Start () {
		// Keeps the screen awake and caps rendering at 30 frames per second for the whole session.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 30;
		InitData();
	}
	
	void InitData()
	{
		// Caches the saved level of the current dragon type. CloseNoCoins and CloseNoCoinsTv
		// compare against it to notice a level change made while their panel was open.
		CurrentLevel = GameData.GetPlayerLevel(GameData.GetPlayerType());
		LevelSet.SetBody(CurrentLevel,false);
		if(GameData.GetAudio() == 0){
			AudioImage.SetActive(false);
		}else{
			AudioImage.SetActive(true);
		}
		if(!GameData.IsShowAdBefore){
			if(CrossPromoController.Instance)
			{
				Debug.Log("Area730.CrossPromo.CrossPromoController");
				CrossPromoController.Instance.ShowPromoWindow();
			}	
		}    
	}

	public void ExchangePlayer()
	{
		LevelSet.SetBody(CurrentLevel,false);
	}
	
	/// <summary>
	/// Taps are ignored while a panel is flagged open or the pointer is over UI; an unknown button
	/// name falls to default and does nothing.
	/// </summary>
	public void ClickAniButton(string ButtonName)
	{
		if(GameData.UI_Panel_Show)
		{
			return;
		}
		if(GameData.IsMouseOverUI){
			return;
		}
		switch (ButtonName) {
		case "Fly":
			InputSet.Fly();
			break;
		case "WalkRun":
			InputSet.WalkRun();
			break;
		case "Fire":
			InputSet.Fire();
			break;
		case "Sleep":
			InputSet.Sleep();
			break;
		case "JumpDeath":
			InputSet.JumpDeath();
			break;
		case "UpFall":
			InputSet.UpFall();
			break;
		default:
			break;
		}
	}
	
	
	//升级面板
	public void ShowUpgradePanel()
	{

		if(GameData.IsMouseOverUI){
			return;
		}

		// The panel opens only when InputSet's GetActionState returns true; otherwise the tap has
		// no effect.
		if(InputSet.GetActionState()){

			repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;

			GameData.UI_Panel_Show = true;
			
			UpgradePanel.SetActive(true);
		}
		
	}
	public void CloseUpgradePanel()
	{
		repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;

		UpgradePanel.SetActive(false);
		GameData.UI_Panel_Show = false;
	}
	
	
	
	
	//买小龙面板
	public void ShowBuyDragonPanel()
	{
		if(GameData.IsMouseOverUI){
			return;
		}

		if(InputSet.GetActionState()){
			
			// Resets the shared clicked-dragon index to -1 before the buy panel appears.
			GameData.CurrentClickPlayer = -1;
			repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;

			GameData.UI_Panel_Show = true;
			
			BuyDragonPanel.SetActive(true);
			if(MobileAdsManager.Instance){
				MobileAdsManager.Instance.ShowBannerAds(TextAnchor.LowerCenter);
			}
		}

	}
	public void CloseBuyDragonPanel()
	{

		if(MobileAdsManager.Instance){
			MobileAdsManager.Instance.HideBannerAds();
		}

		repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;

		BuyDragonPanel.SetActive(false);
		GameData.UI_Panel_Show = false;
	}
	
	public void ShowNoCoins( )
	{
		if(MobileAdsManager.Instance){
			MobileAdsManager.Instance.HideBannerAds();
		}
		GameData.UI_Panel_Show = true;
		
		// The panel with the watch-video option is used when either ad provider has a rewarded
		// video ready; otherwise the plain no-coins panel opens.
		if ((Advertisement.IsReady("rewardedVideoTalkingDragon"))||(MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady))
		{
			NoCoinsPanelTv.SetActive(true);
			TvCoins.text = GameData.GetCoins().ToString();
		}else
		{
			NoCoinsPanel.SetActive(true);
		}
		

	}
	public void WatchTv()
	{
		if (Advertisement.IsReady("rewardedVideoTalkingDragon")){
			ShowRewardedAd();
		}else if(MobileAdsManager.Instance && MobileAdsManager.Instance.IsRewardedAdReady){
			// The handler removes itself when the ad closes, so each WatchTv call through this
			// provider pays out at most once.
			MobileAdsManager.Instance.RewardAdClosed += RewardAdClosed;
			MobileAdsManager.Instance.ShowRewardedAd();
		}

	}
	private void RewardAdClosed()
	{
		MobileAdsManager.Instance.RewardAdClosed -= RewardAdClosed;
		// Coins are granted only if the provider reports the ad as finished; an ad closed early
		// gives nothing.
		if(MobileAdsManager.Instance.IsRewardFinished){
			// Ad finished.
			Debug.Log("The ad was successfully shown.");
			GameData.SetCoins(20);
			TvCoins.text = GameData.GetCoins().ToString();
			CoinsLabel.text = GameData.GetCoins().ToString();
		}
	}
	
	
	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideoTalkingDragon"))
		{
			Advertisement.Show("rewardedVideoTalkingDragon", new ShowOptions { resultCallback = result => {
				switch(result)
				{
				case ShowResult.Finished:
					Debug.Log("The ad was successfully shown.");
					GameData.SetCoins(20);
					TvCoins.text = GameData.GetCoins().ToString();
					CoinsLabel.text = GameData.GetCoins().ToString();
					break;
				case ShowResult.Skipped:
					Debug.Log("The ad was skipped before reaching the end.");
					break;
				case ShowResult.Failed:
					Debug.LogError("The ad failed to be shown.");
					break;
				}
			}});
		}
	}
	
	public void CloseNoCoins()
	{
		// The no-coins panel can open over the buy panel, so the flag stays set while that panel
		// is still showing.
		GameData.UI_Panel_Show = BuyDragonPanel.activeSelf;
		NoCoinsPanel.SetActive(false);
		// If the dragon's stored level changed meanwhile, the level-up plays once and the cached
		// level is updated so it does not repeat.
		if(CurrentLevel!=GameData.GetPlayerLevel(GameData.GetPlayerType())){
			InputSet.LevelUp();
			CurrentLevel = GameData.GetPlayerLevel(GameData.GetPlayerType());
		}
		
	}
	
	
	public void CloseNoCoinsTv()
	{
		GameData.UI_Panel_Show = BuyDragonPanel.activeSelf;
		NoCoinsPanelTv.SetActive(false);
		if(CurrentLevel!=GameData.GetPlayerLevel(GameData.GetPlayerType())){
			InputSet.LevelUp();
			CurrentLevel = GameData.GetPlayerLevel(GameData.GetPlayerType());
		}
		
	}
	
	
	
	public void ClickSoundButton()
	{
		// The audio value also drives repeatSet. Moving it to 1 stops repeatSet and plays the fire
		// and fly sounds. Moving it to 0 resumes Idle when InputSet says it can speak, and
		// PlayAction otherwise.
		int CurrentAudioState = GameData.GetAudio();
		if(CurrentAudioState == 0){
			AudioImage.SetActive(true);
			InputSet.PlayFireFlame(true);
			InputSet.PlayFly(true);
			GameData.SetAudio(1);

			repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
		}else{
			GameData.SetAudio(0);
			AudioImage.SetActive(false);

			if(InputSet.IsCanSpeak())
			{
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
			}else{
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
			}
		}
		
	}
	public void ExchangeCamera()
	{
		if(StaticCamera.activeSelf)
		{
			ExchangeButton.spriteName = "Camera_2";
			StaticCamera.SetActive(false);
			FollowCamera.SetActive(true);
		}else
		{
			ExchangeButton.spriteName = "Camera_1";
			StaticCamera.SetActive(true);
			FollowCamera.SetActive(false);
		}
	}
	public void Exit()
	{
		Application.Quit();
	}
	
	public void CancelExit()
	{
		// repeatSet returns to Idle only when the audio value is 0, matching HideMoreApp and
		// HideSelectLevel.
		if(GameData.GetAudio()==0){
			repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
		}
		Time.timeScale = 1;
		
		InputSet.SetSoundMute(false);
		ExitPanel.SetActive(false);
	}
	
	public void ShowMoreApp()
	{
		
		if(GameData.IsMouseOverUI){
			return;
		}

		repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;

		// A time scale of 0 freezes time-driven gameplay while the panel is up; HideMoreApp sets
		// it back to 1.
		Time.timeScale = 0;
		MoreAppPanel.SetActive(true);
	}
	public void HideMoreApp()
	{
		if(GameData.GetAudio()==0){
			repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
		}
		Time.timeScale = 1;
		MoreAppPanel.SetActive(false);
	}

	public void ShowSelectLevel()
	{
		if(GameData.IsMouseOverUI){
			return;
		}
		repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;

		SelectLevel.SetActive(true);
	}
	public void HideSelectLevel()
	{
		if(GameData.GetAudio()==0){
			repeatSet.currentState = RepeatStateMachine.AnimalsStates.Idle;
		}
		SelectLevel.SetActive(false);
	}
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes at most one panel per press, checked in this order. With none of these
			// open, it pauses time, mutes sound and shows the exit panel.
			if(UpgradePanel.activeSelf){
				CloseUpgradePanel();
				UpgradeSet.Exit();
			}else if(NoCoinsPanel.activeSelf)
			{
				CloseNoCoins();
			}else if(NoCoinsPanelTv.activeSelf)
			{
				CloseNoCoinsTv();
			}else if(MoreAppPanel.activeSelf)
			{
				HideMoreApp();
			}else if(ExitPanel.activeSelf)
			{
				CancelExit();
			}else
			{
				repeatSet.currentState = RepeatStateMachine.AnimalsStates.Stop;
				Time.timeScale = 0;
				InputSet.SetSoundMute(true);
				ExitPanel.SetActive(true);
			}
		}
	}
}

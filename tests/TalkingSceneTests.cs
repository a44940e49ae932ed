/*
 * Drives the talking scene through Play, where "talk" starts the scene and later clicks, taps,
 * swipes, keys and waits act on it, then checks the trace, which objects are shown, saved GameData
 * and the RepeatStateMachine state. Many tests change PlayerPrefs, GameData flags or ad readiness
 * between Play calls, so that order is part of each check. Animator.stateTag is set directly to
 * put the dragon in a given state.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class TalkingSceneTests : SceneTest
{
	/// <summary>
	/// Screen point used for single taps; the UI test puts a 100 by 100 collider centred on this
	/// same point.
	/// </summary>
	const string Head = "tap 400 420";

	/// <summary>
	/// Read afresh on each use, so it reports the state after the latest Play.
	/// </summary>
	static RepeatStateMachine.AnimalsStates Repeat
	{
		get { return Get<RepeatStateMachine>("RepeatStateMachine").currentState; }
	}

	[Fact]
	public void SceneStartSetsUpTheSavedDragonAndFollowsCoins()
	{
		// Saved type 2 at level 2 should give Body1 rather than Body0 and the Skin2 and Eyes2
		// materials.
		PlayerPrefs.SetInt("CurrentPlayerType", 2);
		PlayerPrefs.SetInt("PlayerLevel2", 2);
		GameData.SetAudio(1);
		string trace = Play("talk");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(Shown("Body1") && !Shown("Body0") && !Shown("LevelUpEffect") && Shown("AudioImage"));
		Assert.Contains("promo window shown", trace);
		Assert.Contains("Skin material Skin2", trace);
		Assert.Contains("Eyes material Eyes2", trace);
		// SetCoins adds to the total, so 7 then 5 gives 12, and the label follows without another
		// command.
		GameData.SetCoins(7);
		GameData.SetCoins(5);
		Assert.Equal("12", Get<UILabel>("CoinsLabel").text);

		// A second start with IsShowAdBefore set skips the promo window, and audio 0 hides
		// AudioImage.
		GameData.IsShowAdBefore = true;
		GameData.SetAudio(0);
		trace = Play("talk");
		Assert.DoesNotContain("promo window", trace);
		Assert.False(Shown("AudioImage"));
	}

	[Fact]
	public void EachActionPlaysToTheEndAndFreesTheDragon()
	{
		Play("talk");
		// Each entry names the action, an animation seen as it starts and a trace text expected by
		// its end; Fly comes twice to show the first run left the dragon free to act again.
		foreach (var (action, start, end) in new[] { ("Fly", "FlyStart", "Fly = False"), ("WalkRun", "TrotEnter", "Confused"),
			("Fire", "Fire = True", "Fire = False"), ("JumpDeath", "TrotEnter", "FireBall"), ("UpFall", "Fly Up", "FlyFallDeath"),
			("Sleep", "SleepEnter", "plays Sneeze"), ("Fly", "FlyStart", "Fly = False") }) {
			string trace = Play("click Control ClickAniButton " + action, "wait 30");
			Assert.Contains("Dragon animation " + start, trace);
			Assert.Contains(end, trace);
		}
	}

	[Fact]
	public void ActionButtonsAreIgnoredWhileOneIsPlayingOrAPanelIsOpen()
	{
		// Fly is still running two seconds later, so Sleep is dropped; after it ends, an open
		// panel blocks the click instead.
		Play("talk", "click Control ClickAniButton Fly");
		Assert.DoesNotContain("SleepEnter", Play("click Control ClickAniButton Sleep", "wait 2"));
		Play("wait 30");
		GameData.UI_Panel_Show = true;
		Assert.DoesNotContain("SleepEnter", Play("click Control ClickAniButton Sleep", "wait 2"));
	}

	[Fact]
	public void EveryThirdActionTriesAnInterstitialThenAVideo()
	{
		Play("talk");
		MobileAdsManager ads = MobileAdsManager.Instance;
		// The first two clicks pass without an ad; the third shows the ready interstitial and
		// still plays Sleep.
		ads.IsInterstitialReady = true;
		Assert.DoesNotContain("ad shown", Play("click Control ClickAniButton Sleep", "wait 2", "click Control ClickAniButton Sleep", "wait 2"));
		string trace = Play("click Control ClickAniButton Sleep", "wait 2");
		Assert.Contains("interstitial ad shown", trace);
		Assert.Contains("SleepEnter", trace);

		// The count carries on, so clicks four and five show nothing and the sixth falls back to
		// the video placement.
		ads.IsInterstitialReady = false;
		ads.IsVideoReady = true;
		Play("click Control ClickAniButton Sleep", "wait 2", "click Control ClickAniButton Sleep", "wait 2");
		trace = Play("click Control ClickAniButton Sleep", "wait 2");
		Assert.Contains("ad videoTalkignDragon", trace);
		Assert.Contains("SleepEnter", trace);
	}

	[Fact]
	public void TapsOnTheDragonReact()
	{
		Play("talk");
		// Four taps on one point do nothing special, the fifth plays Stun and the sixth does not.
		for (int i = 0; i < 4; i++) {
			Assert.DoesNotContain("Stun", Play(Head));
		}
		Assert.Contains("Dragon animation Stun", Play(Head));
		Assert.DoesNotContain("Stun", Play(Head));
		// (400, 320) gives AttackType 6, (340, 360) gives 0 or 3 and (460, 360) gives 1 or 4, so
		// those checks accept either value.
		Assert.Contains("AttackType = 6", Play("tap 400 320"));
		Assert.Matches("AttackType = [03]", Play("tap 340 360"));
		Assert.Matches("AttackType = [14]", Play("tap 460 360"));
		Assert.Equal(RepeatStateMachine.AnimalsStates.PlayAction, Repeat);
	}

	[Fact]
	public void TapsAreIgnoredWhenNotIdleBehindAPanelOrOverTheUI()
	{
		Play("talk");
		// Each block sets one blocking condition and clears it before the next: a non-Idle tag, an
		// open panel, then a UI-layer collider over the tap point.
		Get<Animator>("Dragon").stateTag = "Attack";
		Assert.DoesNotContain("GetHit", Play(Head));
		Get<Animator>("Dragon").stateTag = "Idle";
		GameData.UI_Panel_Show = true;
		Assert.DoesNotContain("GetHit", Play(Head));
		GameData.UI_Panel_Show = false;
		GameObject button = new GameObject("Button") { layer = LayerMask.NameToLayer("UI") };
		button.transform.position = new Vector3(400, 420, 0);
		button.AddComponent<Collider>().size = new Vector3(100, 100, 1);
		Assert.DoesNotContain("GetHit", Play(Head));
	}

	[Fact]
	public void SwipesFollowTheDominantAxisPast50Pixels()
	{
		Play("talk");
		// Swipes follow the larger axis change: 100 on y gives JumpUp, and 80 on y against 30 on x
		// gives EggHatching3.
		Assert.Contains("JumpUp", Play("swipe 100 100 100 200"));
		Assert.Contains("EggHatching3", Play("swipe 100 200 130 120"));
		// Changes of 40 and 45, then exactly 50, stay under the threshold, so nothing is traced.
		Assert.Equal("", Play("swipe 100 100 140 145", "swipe 100 100 150 100"));
		// A 100-pixel move left dodges left then back right within one second, a move right does
		// the mirror, and the dragon ends at x 0.
		string trace = Play("swipe 300 100 200 100", "wait 1");
		Assert.True(trace.IndexOf("DodgeL") < trace.IndexOf("DodgeR"));
		trace = Play("swipe 200 100 300 100", "wait 1");
		Assert.True(trace.IndexOf("DodgeR") < trace.IndexOf("DodgeL"));
		Assert.Equal(0, Find("Dragon").transform.position.x, 3);
	}

	[Fact]
	public void UpgradePanelOpensOnlyWhenTheDragonCanActAndCloses()
	{
		Play("talk");
		// The Attack tag refuses the panel and the Talk tag allows it; opening stops the repeat
		// machine, and closing returns it to Idle.
		Get<Animator>("Dragon").stateTag = "Attack";
		Play("click Control ShowUpgradePanel");
		Assert.False(Shown("UpgradePanel"));
		Get<Animator>("Dragon").stateTag = "Talk";
		Play("click Control ShowUpgradePanel");
		Assert.True(Shown("UpgradePanel") && GameData.UI_Panel_Show);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, Repeat);
		Play("click Control CloseUpgradePanel");
		Assert.False(Shown("UpgradePanel") || GameData.UI_Panel_Show);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, Repeat);
	}

	[Fact]
	public void BuyDragonPanelOpensWithABannerAndCloses()
	{
		Play("talk");
		// Opening resets CurrentClickPlayer to -1 and shows a banner; closing hides the banner and
		// clears the panel flag.
		GameData.CurrentClickPlayer = 2;
		Play("click Control ShowBuyDragonPanel");
		Assert.True(Shown("BuyDragonPanel") && MobileAdsManager.Instance.BannerShown);
		Assert.Equal(-1, GameData.CurrentClickPlayer);
		Play("click Control CloseBuyDragonPanel");
		Assert.False(Shown("BuyDragonPanel") || MobileAdsManager.Instance.BannerShown || GameData.UI_Panel_Show);
	}

	[Fact]
	public void ChoosingADragon()
	{
		// Type 1 with 600 coins opens the shop on Dragon1 as the current pick, with both arrows.
		PlayerPrefs.SetInt("CurrentPlayerType", 1);
		GameData.SetCoins(600);
		Play("talk", "click Control ShowBuyDragonPanel");
		Assert.True(Shown("Dragon1") && Shown("SelectCurrent") && Shown("NextButton") && Shown("PreviousButton"));
		Assert.Equal("600", Get<UnityEngine.UI.Text>("BuyDragonCoins").text);
		// Two steps reach Dragon2, the last, so NextButton hides; buying it takes 500 of the 600
		// coins.
		Play("click BuyDragonPanel NextPlayer", "click BuyDragonPanel NextPlayer");
		Assert.True(Shown("Dragon2") && !Shown("Dragon1") && !Shown("NextButton") && Shown("SelectCoin"));
		Assert.Contains("Skin material Skin2", Play("click BuyDragonPanel ClickButton"));
		Assert.Equal(100, GameData.GetCoins());
		Assert.Equal(2, GameData.GetPlayerType());

		// Three steps back from Dragon2 stop at Dragon0, where PreviousButton hides; choosing it
		// costs nothing.
		Play("click BuyDragonPanel PreviousPlayer", "click BuyDragonPanel PreviousPlayer", "click BuyDragonPanel PreviousPlayer");
		Assert.True(Shown("Dragon0") && Shown("SelectLabel") && !Shown("PreviousButton") && Shown("NextButton"));
		Assert.Contains("Skin material Skin0", Play("click BuyDragonPanel ClickButton"));
		Assert.Equal(0, GameData.GetPlayerType());
		Assert.Equal(100, GameData.GetCoins());
		Assert.False(Shown("NoCoinsPanel"));

		// Dragon1 costs more than the 100 left, so NoCoinsPanel opens and coins and type stay
		// unchanged.
		Play("click BuyDragonPanel NextPlayer", "click BuyDragonPanel ClickButton");
		Assert.True(Shown("NoCoinsPanel"));
		Assert.Equal(100, GameData.GetCoins());
		Assert.Equal(0, GameData.GetPlayerType());
	}

	[Fact]
	public void ReopenedShopShowsTheWayToTheOtherDragons()
	{
		// Browsing without buying does not stick: the reopened shop starts at the saved type, 0
		// here, then 2 once saved.
		Play("talk", "click Control ShowBuyDragonPanel", "click BuyDragonPanel NextPlayer", "click BuyDragonPanel NextPlayer",
			"click Control CloseBuyDragonPanel", "click Control ShowBuyDragonPanel");
		Assert.True(Shown("Dragon0") && Shown("NextButton") && !Shown("PreviousButton"));
		PlayerPrefs.SetInt("CurrentPlayerType", 2);
		Play("click BuyDragonPanel PreviousPlayer", "click Control CloseBuyDragonPanel", "click Control ShowBuyDragonPanel");
		Assert.True(Shown("Dragon2") && Shown("PreviousButton") && !Shown("NextButton"));
	}

	[Fact]
	public void NoCoinsPanelOffersAVideoWhenOneIsReadyAndLevelsUpOnClose()
	{
		Play("talk", "click Control ShowNoCoins");
		Assert.True(Shown("NoCoinsPanel") && !Shown("NoCoinsPanelTv") && GameData.UI_Panel_Show);
		// With level 2 saved for type 0, the first close plays LevelUp and a later close does not.
		PlayerPrefs.SetInt("PlayerLevel0", 2);
		Assert.Contains("Dragon animation LevelUp", Play("click Control CloseNoCoins"));
		Assert.DoesNotContain("LevelUp", Play("click Control ShowNoCoins", "click Control CloseNoCoins"));

		// A ready rewarded ad swaps in NoCoinsPanelTv, whose TvCoins label reads 0 with no coins
		// saved.
		MobileAdsManager.Instance.IsRewardedAdReady = true;
		Play("click Control ShowNoCoins");
		Assert.True(Shown("NoCoinsPanelTv") && !Shown("NoCoinsPanel"));
		Assert.Equal("0", Get<UILabel>("TvCoins").text);
		Play("click Control CloseNoCoinsTv");
		Assert.False(Shown("NoCoinsPanelTv") || GameData.UI_Panel_Show);
	}

	[Fact]
	public void VideosGiveCoinsOnlyWhenFinished()
	{
		// Nothing pays until a placement is ready and the result is Finished; that one view gives
		// 20 coins.
		Play("talk", "click Control WatchTv", "click Control ShowRewardedAd");
		Advertisement.ReadyPlacements.Add("rewardedVideoTalkingDragon");
		Play("click Control WatchTv");
		Advertisement.NextResult = ShowResult.Finished;
		Play("click Control WatchTv");
		Assert.Equal(20, GameData.GetCoins());
		Advertisement.ReadyPlacements.Clear();
		MobileAdsManager ads = MobileAdsManager.Instance;
		// The ad manager pays the same way: ready but unfinished gives nothing, finished adds 20
		// for 40.
		ads.IsRewardedAdReady = true;
		Play("click Control WatchTv");
		ads.IsRewardFinished = true;
		Play("click Control WatchTv");
		Assert.Equal(40, GameData.GetCoins());

		// Two finished WatchAds clicks add 20 each for 80, and the unfinished third adds none.
		Play("show GetCoinsPanel");
		Assert.Equal("40", Get<UILabel>("AdsCoins").text);
		Play("click GetCoinsPanel WatchAds", "click GetCoinsPanel WatchAds");
		ads.IsRewardFinished = false;
		Play("click GetCoinsPanel WatchAds");
		Assert.Equal("80", Get<UILabel>("AdsCoins").text);
		Play("click GetCoinsPanel Hide");
		Assert.False(Shown("GetCoinsPanel"));
	}

	[Fact]
	public void SoundButtonSwitchesTheSavedSetting()
	{
		Play("talk", "click Control ClickAniButton Fly", "wait 1");
		// Muting during Fly sets audio 1, mutes FlySound and stops the repeat machine; unmuting
		// returns PlayAction while Fly still runs, but Idle once it has ended.
		string trace = Play("click Control ClickSoundButton");
		Assert.Equal(1, GameData.GetAudio());
		Assert.True(Shown("AudioImage"));
		Assert.Contains("FlySound muted", trace);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, Repeat);
		Play("click Control ClickSoundButton");
		Assert.Equal(0, GameData.GetAudio());
		Assert.False(Shown("AudioImage"));
		Assert.Equal(RepeatStateMachine.AnimalsStates.PlayAction, Repeat);
		Play("wait 30", "click Control ClickSoundButton", "click Control ClickSoundButton");
		Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, Repeat);
	}

	[Fact]
	public void CameraButtonSwapsTheCameras()
	{
		Play("talk", "click Control ExchangeCamera");
		Assert.True(!Shown("StaticCamera") && Shown("FollowCamera"));
		Assert.Equal("Camera_2", Get<UISprite>("CameraButton").spriteName);
		Play("click Control ExchangeCamera");
		Assert.True(Shown("StaticCamera") && !Shown("FollowCamera"));
		Assert.Equal("Camera_1", Get<UISprite>("CameraButton").spriteName);
	}

	[Fact]
	public void BackKeyClosesTheTopmostPanelInOrder()
	{
		// Escape closes these panels one per press in this fixed order, not the reverse of
		// opening; MoreAppPanel pauses time, so its close restores timeScale 1.
		Play("talk", "click Control ShowUpgradePanel", "show NoCoinsPanel", "show NoCoinsPanelTv", "click Control ShowMoreApp");
		foreach (string panel in new[] { "UpgradePanel", "NoCoinsPanel", "NoCoinsPanelTv", "MoreAppPanel" }) {
			Play("key Escape");
			Assert.False(Shown(panel));
		}
		Assert.Equal(1, Time.timeScale);
		// With no panel left, Escape opens ExitPanel, mutes the voice, pauses time and stops the
		// repeat machine; a second press undoes all of it.
		Play("key Escape");
		Assert.True(Shown("ExitPanel") && Get<AudioSource>("DragonVoice").mute);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Stop, Repeat);
		Play("key Escape");
		Assert.False(Shown("ExitPanel") || Get<AudioSource>("DragonVoice").mute);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(RepeatStateMachine.AnimalsStates.Idle, Repeat);
	}

	[Fact]
	public void ExitPromptCancelsOrQuits()
	{
		bool quit = false;
		Action onQuit = () => quit = true;
		// Application.quitting is static, so the handler is removed in finally to keep it out of
		// later tests.
		Application.quitting += onQuit;
		try {
			Play("talk", "key Escape", "click Control CancelExit");
			Assert.False(Shown("ExitPanel") || Get<AudioSource>("DragonVoice").mute);
			Assert.Equal(1, Time.timeScale);
			Play("key Escape", "click Control Exit");
			Assert.True(quit);
		} finally {
			Application.quitting -= onQuit;
		}
	}

	[Fact]
	public void MoreAppsPausesAndSelectLevelOpens()
	{
		// MoreAppPanel sets timeScale to 0 until HideMoreApp restores 1.
		Play("talk", "click Control ShowMoreApp");
		Assert.True(Shown("MoreAppPanel"));
		Assert.Equal(0, Time.timeScale);
		Play("click Control HideMoreApp", "click Control ShowSelectLevel");
		Assert.False(Shown("MoreAppPanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("SelectLevel"));
		Play("click Control HideSelectLevel");
		Assert.False(Shown("SelectLevel"));
	}

	[Fact]
	public void InputCallsDoWhatTheirNamesSay()
	{
		Play("talk", "hide Body0", "click Control ExchangePlayer");
		Assert.True(Shown("Body0"));
		DragonTalkingInput input = Get<DragonTalkingInput>("Dragon");
		Animator animator = Get<Animator>("Dragon");
		// IsCanSpeak holds at the start, turns false under the Talk tag, and turns false under
		// Idle once audio is 1.
		Assert.True(input.IsCanSpeak());
		input.SetTalkState(true);
		input.SetListenState(true);
		Assert.True(animator.GetBool("Talk") && animator.GetBool("Listen"));
		input.SetSoundMute(true);
		Assert.True(Get<AudioSource>("DragonVoice").mute && Get<AudioSource>("FlySound").mute);
		animator.stateTag = "Talk";
		Assert.True(input.GetTalkState() && !input.IsCanSpeak());
		// LevelUp leaves the flag false under the Talk tag and sets it under Idle.
		input.LevelUp();
		Assert.False(animator.GetBool("LevelUp"));
		animator.stateTag = "Idle";
		input.LevelUp();
		Assert.True(animator.GetBool("LevelUp"));
		GameData.SetAudio(1);
		Assert.False(input.IsCanSpeak());
	}

	[Fact]
	public void StatusControllerGivesTheLastToWake()
	{
		Play("talk");
		// A StatusController added after the scene woke becomes the singleton.
		StatusController last = new GameObject("Status2").AddComponent<StatusController>();
		Assert.Same(last, StatusController.GetSingleton());
	}
}

/*
 * Builds the talking and walk scenes in code: each entry point unloads the previous scene, creates
 * named objects, adds the game's scripts and fills their fields, so each script's Awake runs as it
 * is added and Start runs in the next frame. Objects made inactive keep their scripts asleep until
 * shown. Helpers make plain objects, box colliders, looping tween paths, audio sources, named
 * assets and numbered child objects. Talking gives the dragon four part boxes and a UI button bar
 * over the bottom 60 screen pixels; Walk puts one task label per destroy type on a grid.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Area730.CrossPromo;

// Builds the two scenes from the game's classes and wires their fields, as the engine loads a scene.
// The dragon stands at the origin; the camera maps screen (400, 300) to it, 100 pixels a unit.
public static class Scenes
{
	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		// Activity is set before any script is added, so scripts added to an inactive object get
		// no Awake or OnEnable until it is shown.
		o.SetActive(active);
		return o;
	}

	static Collider Box(string name, Transform parent, int layer, Vector3 at, Vector3 size)
	{
		// The box is centred on its local offset from the parent, and size is its full extent on
		// each axis.
		Collider box = Make(name, parent).AddComponent<Collider>();
		box.gameObject.layer = layer;
		box.transform.localPosition = at;
		box.size = size;
		return box;
	}

	// A loop of count waypoints around the start, the last one back on the ground at the start.
	static DOTweenPath Path(string name, Transform parent, int count, float height)
	{
		DOTweenPath path = Make(name, parent).AddComponent<DOTweenPath>();
		for (int i = 1; i <= count; i++) {
			// Points run round a circle of radius 2 in the x-z plane through the start: count 4,
			// height 2 gives (2, 2, 2), (0, 2, 4), (-2, 2, 2) and about (0, 0, 0).
			double angle = 2 * Math.PI * i / count;
			path.wps.Add(new Vector3(2 * (float)Math.Sin(angle), i < count ? height : 0, 2 * (float)(1 - Math.Cos(angle))));
		}
		return path;
	}

	static AudioSource Audio(string name, Transform parent, bool loopMuted)
	{
		AudioSource source = Make(name, parent).AddComponent<AudioSource>();
		// The flame and fly sources start as playing but muted, the voice as neither.
		source.isPlaying = source.mute = loopMuted;
		return source;
	}

	static T[] Assets<T>(string name, int count) where T : UnityEngine.Object, new()
	{
		// Names run from name0 up, e.g. Skin0, Skin1, Skin2.
		return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
	}

	static GameObject[] Children(string name, Transform parent, int count, bool active = false)
	{
		// Children are inactive unless asked otherwise, so the three bodies, the shop's dragons
		// and all task icons start hidden.
		return Enumerable.Range(0, count).Select(i => Make(name + i, parent, active)).ToArray();
	}

	public static TalkingSceneControl Talking()
	{
		// Unloading first clears the old scene's objects, pending Invokes and running tweens, so a
		// repeated talk command starts fresh.
		Engine.Unload();
		TalkingSceneControl scene = Make("Control").AddComponent<TalkingSceneControl>();
		scene.StaticCamera = Make("StaticCamera");
		// At z -10 the camera looks along +z at the dragon: screen (400, 420) is 1.2 units above
		// centre and hits the Head box, which covers x 380..420 and y 400..440 in pixels.
		scene.StaticCamera.transform.position = new Vector3(0, 0, -10);
		scene.FollowCamera = Make("FollowCamera", null, false);
		scene.ExchangeButton = Make("CameraButton").AddComponent<UISprite>();
		scene.repeatSet = Make("RepeatStateMachine").AddComponent<RepeatStateMachine>();

		Transform dragon = Make("Dragon").transform;
		DragonTalkingInput input = scene.InputSet = dragon.gameObject.AddComponent<DragonTalkingInput>();
		input.MainCam = scene.StaticCamera.AddComponent<Camera>();
		input.PlayerAni = dragon.gameObject.AddComponent<Animator>();
		input.PlayerTween = Path("FlyPath", null, 12, 2);
		input.PlayerRunTween = Path("RunPath", null, 20, 0);
		input.PlayerFireTween = Path("FirePath", null, 8, 0);
		input.PlayerFireTween2 = Path("FirePath2", null, 6, 1);
		input.PlayerFlyDeath = Path("FlyDeathPath", null, 6, 2);
		input.PlayerFlyDeath2 = Path("FlyDeathPath2", null, 6, 1);
		input.PlayerJumpDeath1 = Path("JumpDeathPath", null, 8, 0);
		input.PlayerJumpDeath2 = Path("JumpDeathPath2", null, 8, 0);
		input.AudioSet = Audio("DragonVoice", dragon, false);
		input.AudioFireSet = Audio("FlameSound", dragon, true);
		input.AudioFly = Audio("FlySound", dragon, true);
		input.HitOne = new AudioClip { name = "HitOne" };
		input.HitTwo = new AudioClip { name = "HitTwo" };
		input.FireBall = new AudioClip { name = "FireBall" };
		input.Sneeze = new AudioClip { name = "Sneeze" };
		// The part boxes sit on this layer, not the UI layer of the button bar, so UI ray casts
		// miss the dragon.
		int aniLayer = LayerMask.NameToLayer("AniLayer");
		Vector3 part = new Vector3(0.4f, 0.4f, 0.4f);
		Box("Head", dragon, aniLayer, new Vector3(0, 1.2f, 0), part);
		Box("Tail1", dragon, aniLayer, new Vector3(0, 0.2f, 0), part);
		Box("L Hand", dragon, aniLayer, new Vector3(-0.6f, 0.6f, 0), part);
		Box("R Hand", dragon, aniLayer, new Vector3(0.6f, 0.6f, 0), part);

		PlayerRenderSet render = dragon.gameObject.AddComponent<PlayerRenderSet>();
		render.DragonEyes = Make("Eyes", dragon).AddComponent<MeshRenderer>();
		render.DragonSkin = Make("Skin", dragon).AddComponent<SkinnedMeshRenderer>();
		render.Skins = Assets<Material>("Skin", 3);
		render.Eyes = Assets<Material>("Eyes", 3);
		scene.LevelSet = dragon.gameObject.AddComponent<DragoLevelBody>();
		scene.LevelSet.Bodies = Children("Body", dragon, 3);
		scene.LevelSet.LevelUpEffect = Make("LevelUpEffect", dragon, false);

		scene.AudioImage = Make("AudioImage");
		scene.CoinsLabel = Make("CoinsLabel").AddComponent<UILabel>();
		scene.UpgradePanel = Make("UpgradePanel", null, false);
		scene.UpgradeSet = scene.UpgradePanel.AddComponent<UIUpgrade>();
		scene.BuyDragonPanel = Make("BuyDragonPanel", null, false);
		SelectPlayer select = scene.BuyDragonPanel.AddComponent<SelectPlayer>();
		Transform panel = scene.BuyDragonPanel.transform;
		select.Dragons = Children("Dragon", panel, 3);
		select.NextButton = Make("NextButton", panel);
		select.PreviousButton = Make("PreviousButton", panel);
		select.SelectLabel = Make("SelectLabel", panel, false);
		select.SelectCoin = Make("SelectCoin", panel, false);
		select.SelectCurrent = Make("SelectCurrent", panel, false);
		select.CoinText = Make("BuyDragonCoins", panel).AddComponent<Text>();
		select.Control = scene;
		select.PlayerRender = render;
		scene.NoCoinsPanel = Make("NoCoinsPanel", null, false);
		scene.NoCoinsPanelTv = Make("NoCoinsPanelTv", null, false);
		scene.TvCoins = Make("TvCoins", scene.NoCoinsPanelTv.transform).AddComponent<UILabel>();
		scene.GetCoinsPanel = Make("GetCoinsPanel", null, false);
		scene.GetCoinsPanel.AddComponent<UIAdsCoins>().CoinText = Make("AdsCoins", scene.GetCoinsPanel.transform).AddComponent<UILabel>();
		scene.ExitPanel = Make("ExitPanel", null, false);
		scene.MoreAppPanel = Make("MoreAppPanel", null, false);
		scene.SelectLevel = Make("SelectLevel", null, false);
		// The button bar along the bottom of the screen, in screen pixels on the UI layer.
		Box("ButtonBar", null, LayerMask.NameToLayer("UI"), new Vector3(400, 30, 0), new Vector3(800, 60, 1));

		// Their Awake runs as they are added, before the first frame calls Start on the scripts
		// above.
		Make("MobileAdsManager").AddComponent<MobileAdsManager>();
		Make("CrossPromoController").AddComponent<CrossPromoController>();
		Make("StatusController").AddComponent<StatusController>();
		return scene;
	}

	static GameObject Task(UIGrid grid, DestroyObjectsType type, int icons)
	{
		// Labels start inactive and are named after the type, e.g. HouseTask with HouseCount,
		// HouseTarget and icons HouseIcon0 and HouseIcon1.
		GameObject label = Make(type + "Task", grid.transform, false);
		TaskNumberSet task = label.AddComponent<TaskNumberSet>();
		task.CurrentType = type;
		task.currentLabel = Make(type + "Count", label.transform).AddComponent<UILabel>();
		task.maxLabel = Make(type + "Target", label.transform).AddComponent<UILabel>();
		task.TaskSprites = Children(type + "Icon", label.transform, icons);
		return label;
	}

	public static TaskController Walk(int level)
	{
		Engine.Unload();
		// The level is stored before any script is added, so Awake and Start of the walk scripts
		// see it.
		GameData.CurrentGameLevel = level;
		WalkSceneControl control = Make("WalkControl").AddComponent<WalkSceneControl>();
		control.AudioSet = Make("WalkSound", control.transform).AddComponent<AudioSource>();
		control.CoinClip = new AudioClip { name = "CoinSound" };
		control.CollectClip = new AudioClip { name = "CollectSound" };
		control.CompletePanel = Make("CompletePanel", null, false);
		SpawnControl spawn = Make("SpawnControl").AddComponent<SpawnControl>();
		// CoinEffect stays an inactive template that SpawnCoinEffect copies.
		spawn.CoinEffect = Make("CoinEffect", spawn.transform, false);

		UIGrid grid = Make("TaskGrid").AddComponent<UIGrid>();
		TaskLabelController tasks = Make("TaskLabels").AddComponent<TaskLabelController>();
		// All labels share this grid, so its Reposition lays out only the shown ones, 200 units
		// apart.
		tasks.GridSet = grid;
		tasks.CoinLabel = Task(grid, DestroyObjectsType.Coin, 0);
		tasks.EggLabel = Task(grid, DestroyObjectsType.Eggs, 0);
		tasks.HouseLabel = Task(grid, DestroyObjectsType.House, 2);
		tasks.MonsterLabel = Task(grid, DestroyObjectsType.Monster, 4);
		tasks.BuoyLabel = Task(grid, DestroyObjectsType.Buoy, 0);
		tasks.TreeLabel = Task(grid, DestroyObjectsType.Tree, 2);
		tasks.ChickLabel = Task(grid, DestroyObjectsType.Chick, 0);
		tasks.TentLabel = Task(grid, DestroyObjectsType.Tent, 0);
		tasks.UmbrellaLabel = Task(grid, DestroyObjectsType.Umbrella, 0);
		tasks.CloudLabel = Task(grid, DestroyObjectsType.Cloud, 0);
		tasks.BoatLabel = Task(grid, DestroyObjectsType.Boat, 0);
		tasks.HotAirBallonLabel = Task(grid, DestroyObjectsType.HotAirBalloon, 0);
		tasks.FruitCartLabel = Task(grid, DestroyObjectsType.FruitCartShop, 0);
		tasks.PiggyLabel = Task(grid, DestroyObjectsType.Piggy, 0);
		// Blood objects start inactive, so their scripts wake only when shown.
		tasks.Bloods = Children("Blood", null, 3).Select(b => b.AddComponent<BloodSlideFollow>()).ToArray();

		TaskController dragon = Make("WalkDragon").AddComponent<TaskController>();
		// The host's hit command sends OnTriggerEnter to this object and places pickups at its
		// position.
		dragon.gameObject.AddComponent<Collider>();
		dragon.GridSet = grid;
		return dragon;
	}
}

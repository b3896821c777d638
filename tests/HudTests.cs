using System.Collections.Generic;
using System.Linq;
using APB.Example;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Prototype;
using TELRATEC.APB.Game.UI;
using TELRATEC.APB.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace APB.Tests
{
	public class HudTests
	{
		/// <summary>A player prefab with the level's components: body, collider, health, damage, motor, weapons, controller.</summary>
		static GameObject Player()
		{
			var p = Host.Prefab("Zenith");
			p.tag = "Player";
			p.AddComponent<EntityCore>();
			p.AddComponent<SpriteRenderer>();
			p.AddComponent<BoxCollider2D>();
			Host.Set(p.AddComponent<BasicHealth>(), "hearts", 3);
			p.AddComponent<BasicDamageReceiver>();
			p.AddComponent<Motor>();
			p.AddComponent<Animator>();
			p.AddComponent<ParticleSystem>();
			p.AddComponent<TypeWeapon>();
			p.AddComponent<BasicWeaponManager>();
			var c = p.AddComponent<PlayerController>();
			c.MovementSpeed = 5;
			c.SecondAmmo.ammoCount = 2;
			c.SecondAmmo.ammoLimit = 5;
			return p;
		}

		/// <summary>Runs a level holding a player, the HUD, the train and the exit, and records what GameCore raises.</summary>
		static List<string> Level()
		{
			Host.Reset();
			Scenes.Register();
			Host.AddScene("HudLevel", () =>
			{
				Scenes.MainCamera();
				var prefab = Player();
				Object.Instantiate(prefab);
				Scenes.AddTrain(prefab);
				Scenes.AddHud();
				Scenes.AddLevelExit();
			});
			Host.LoadScene("HudLevel");
			Host.Step(3);
			var raised = new List<string>();
			foreach (var type in new[] { GameEvent.T.EntitySpawn, GameEvent.T.EntityShotChange, GameEvent.T.ScenePause, GameEvent.T.SceneResume, GameEvent.T.SceneEnd })
				GameCore.Instance.Register(type, (s, e) => raised.Add(e.EventType + " " + e.Message));
			return raised;
		}

		static void Blank()
		{
			Host.Reset();
			Scenes.Register();
			Host.AddScene("Blank", Scenes.MainCamera);
			Host.LoadScene("Blank");
			Host.Step();
		}

		static string Shown(string name) { return GameObject.Find(name).GetComponentInChildren<Text>().text; }
		static int HeartsShown { get { return Object.FindObjectOfType<APBUIHeartContainers>().hearts.Count(h => h.activeSelf); } }
		static void Kill(int hearts) { GameCore.Player.GetComponent<BasicHealth>().addHearts(-hearts); Host.Step(2); }

		[Fact]
		public void ADeadPlayerIsReplacedWhileLivesRemainThenTheGameFadesToTheTitle()
		{
			var raised = Level();
			var first = GameCore.Player;
			Assert.Equal("3", Shown("Lives"));
			Assert.Equal(3, HeartsShown);
			Kill(1);
			Assert.Equal(2, HeartsShown);
			Kill(2);
			Assert.False(first);
			// The dead ship lets go of its keys, the charge handlers too.
			var input = Singleton<InputController>.Instance;
			Assert.DoesNotContain(input.Pressed[InputCodes.ActionPrimary].GetInvocationList().Concat(input.Released[InputCodes.ActionPrimary].GetInvocationList()), d => !(Object)d.Target);
			var train = GameObject.Find("Train");
			Assert.Equal("Player", GameCore.Player.name);
			Assert.Same(train.transform, GameCore.Player.transform.parent);
			Assert.Equal(new[] { "EntitySpawn RespawnPlayer", "EntityShotChange Normal" }, raised);
			Assert.Equal("2", Shown("Lives"));
			Assert.Equal(3, HeartsShown);
			Kill(1);
			Assert.Equal(2, HeartsShown);

			Kill(3);
			Kill(3);
			Assert.Equal("0", Shown("Lives"));
			Kill(3);
			Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
			Assert.Equal(3, raised.Count(r => r == "EntitySpawn RespawnPlayer"));
			// Black over 1 s after 2 s, then the title.
			Host.RunFor(2.5f);
			Assert.InRange(CameraFade.CurrentColor.a, 0.4f, 0.6f);
			Assert.Equal("HudLevel", Play.Scene);
			Host.RunFor(0.6f);
			Assert.Equal("TitleScene", Play.Scene);
			Assert.Contains("SceneEnd No Event Message provided", raised);
			Assert.Empty(Host.Exceptions);
		}

		static void BombUp() { GameCore.Player.GetEntityCore().OnEntityPowerUp(null, new GameEvent(GameEvent.T.EntityPowerUp, "BombUp")); }

		[Fact]
		public void TheHubRoutesTheTopBarAndBombCountAndFollowsEachNewPlayerOnce()
		{
			Level();
			var core = GameCore.Instance;
			var bar = GameObject.Find("UITopBar").transform;
			core.OnUIDisplay(this, new GameEvent(GameEvent.T.UIDisplay, "Wendigo"));
			Assert.Equal("Wendigo", Shown("UITopBar"));
			// InOutExpo: barely moved after a quarter of the time, nearly there after three quarters.
			Host.RunFor(0.25f);
			Assert.InRange(bar.localPosition.y, 253f, 255f);
			Host.RunFor(0.5f);
			Assert.InRange(bar.localPosition.y, 199f, 201f);
			Host.RunFor(0.3f);
			Assert.Equal(199f, bar.localPosition.y);
			core.OnUIHide(this, new GameEvent(GameEvent.T.UIHide, ""));
			Host.RunFor(1.1f);
			Assert.Equal(255f, bar.localPosition.y);

			Assert.Equal("2", Shown("Bombs"));
			BombUp();
			BombUp();
			Assert.Equal("4", Shown("Bombs"));
			Kill(3);
			BombUp();
			Assert.Equal("3", Shown("Bombs"));

			// Bound once after each respawn: one slide for one display.
			Kill(3);
			core.OnUIDisplay(this, new GameEvent(GameEvent.T.UIDisplay, "Queen Bee"));
			Assert.Equal("Queen Bee", Shown("UITopBar"));
			Assert.Equal(1, DG.Tweening.DOTween.TotalActiveTweens());

			var boss = new GameObject("Boss").AddComponent<BasicHealth>();
			Host.Set(boss, "hearts", 8);
			var topBar = bar.GetComponent<APBUITopBar>();
			topBar.WatchHealth(boss);
			Assert.Equal(10f, topBar.BarSlider.maxValue);
			Assert.Equal(8f, topBar.Fill);
			boss.addHearts(-3);
			Assert.Equal(5f, topBar.Fill);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void StartPausesOnTheMainPageAndResumesAndSelectWhilePausedGoesToTheTitle()
		{
			var raised = Level();
			var pause = GameObject.Find("HUD").GetComponent<PauseToggler>();
			var menu = (GameObject)pause.pauseMenu;
			var main = (GameObject)pause.pauseMenuMain;
			var options = menu.transform.Find("Options").gameObject;
			Play.Tap(KeyCode.Return);
			Assert.True(menu.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			float frozen = Time.time;
			Host.Step(10);
			Assert.Equal(frozen, Time.time);
			// Left on the options page, the menu opens on its main page next time.
			main.SetActive(false);
			options.SetActive(true);
			Play.Tap(KeyCode.Return);
			Assert.False(menu.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(main.activeSelf);
			Assert.False(options.activeSelf);
			Assert.Equal(new[] { "ScenePause Game Paused", "SceneResume Game Resumed" }, raised);

			Play.Tap(KeyCode.Escape);
			Assert.Equal("HudLevel", Play.Scene);
			// Select held over frames is one press; a press before a resume does not count in the next pause.
			Play.Tap(KeyCode.Return);
			Play.Tap(KeyCode.Escape);
			Play.Tap(KeyCode.Return);
			Play.Tap(KeyCode.Return);
			Play.Tap(KeyCode.Escape);
			Assert.Equal("HudLevel", Play.Scene);
			Play.Tap(KeyCode.Escape);
			Assert.Equal("TitleScene", Play.Scene);
			Assert.Equal(1f, Time.timeScale);
			Play.Tap(KeyCode.Z);
			Assert.Equal("LevelSelectScene", Play.Scene);

			// The level's HUD went with its scene: a new one runs alone in the level played again.
			Host.LoadScene("HudLevel");
			Host.Step(3);
			Kill(3);
			GameCore.Instance.OnUIDisplay(this, new GameEvent(GameEvent.T.UIDisplay, "Wendigo"));
			Assert.Equal("Wendigo", Shown("UITopBar"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheOlderPauseScriptTogglesOnStartWithItsLabelMusicAndSound()
		{
			Blank();
			Host.DefineButton("Start", KeyCode.Return);
			var pause = new GameObject("Pause").AddComponent<PauseScript>();
			pause.pauseLabel = new GameObject("Paused");
			pause.pauseLabel.SetActive(false);
			pause.BGM = new GameObject("Music").AddComponent<AudioSource>();
			pause.BGM.clip = AudioClip.Create("Theme", 44100 * 60, 1, 44100, false);
			pause.BGM.Play();
			pause.pauseSound = new GameObject("Sound").AddComponent<AudioSource>();
			pause.pauseSound.clip = AudioClip.Create("Pause", 44100, 1, 44100, false);
			Host.Press(KeyCode.Return);
			Host.Step(2);
			Assert.False(pause.isPaused);
			Host.Release(KeyCode.Return);
			Host.Step(1);
			Assert.True(pause.isPaused);
			Assert.True(pause.pauseLabel.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(pause.BGM.isPlaying);
			Assert.True(pause.pauseSound.isPlaying);
			Play.Tap(KeyCode.Return);
			Assert.False(pause.isPaused);
			Assert.False(pause.pauseLabel.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(pause.BGM.isPlaying);
			Assert.Empty(Host.Exceptions);
		}

		static Selectable Item(string name) { return GameObject.Find(name).GetComponent<Selectable>(); }

		[Fact]
		public void MenuCoreLoadsItsMenusBesideTheSceneAndKeepsOneOpenAndThePanelsNavigate()
		{
			Blank();
			var core = new GameObject("Menu Core").AddComponent<MenuCore>();
			Host.Set(core, "MenuScenes", new List<string> { "Menus" });
			core.ActiveOnCreation.Add("Main");
			Host.Step(3);
			Assert.Equal("Blank", Play.Scene);
			Assert.NotNull(Camera.main);
			Assert.Equal(new[] { "Main", "Options", "Stages" }, core.Menus.Keys);
			var main = core.Menus["Main"];
			Assert.Equal(new[] { main }, core.ActiveMenus);
			Assert.False(core.Menus["Options"].Active);
			var animator = main.GetComponent<Animator>();
			Assert.True(animator.GetBool("Spawn"));

			// Vertical and looped: the first item (the lowest) goes up to the second and down round to the top.
			Assert.Same(Item("Main 2"), Item("Main 1").navigation.selectOnUp);
			Assert.Same(Item("Main 3"), Item("Main 1").navigation.selectOnDown);
			// The tutorial keys reach their events only while the panel is on.
			var started = 0;
			main.GetComponent<TemporaryTutorialScript>().startPressed.AddListener(() => started++);
			Play.Tap(KeyCode.Z);
			Play.Tap(KeyCode.X);
			Play.Tap(KeyCode.Return);
			Assert.True(animator.GetBool("Accept"));
			Assert.True(animator.GetBool("Back"));
			Assert.Equal(1, started);

			core.Activate("Options");
			Assert.Equal(new[] { core.Menus["Options"] }, core.ActiveMenus);
			Assert.False(main.Active);
			Play.Tap(KeyCode.Return);
			Assert.Equal(1, started);
			Host.Step(2);
			// Horizontal and not looped: ordered by x, the ends keep their place.
			Assert.Same(Item("Options 3"), Item("Options 2").navigation.selectOnRight);
			Assert.Same(Item("Options 1"), Item("Options 3").navigation.selectOnRight);
			Assert.Same(Item("Options 2"), Item("Options 2").navigation.selectOnLeft);

			core.Activate("Stages", false);
			Assert.Equal(2, core.ActiveMenus.Count);
			Host.Step(2);
			// A looped grid of rows 3, 3 and 2: rows from the top, columns from the left, each wrapping round.
			var centre = Item("Stages 5").navigation;
			Assert.Equal(new[] { "Stages 2", "Stages 8", "Stages 4", "Stages 6" },
				new[] { centre.selectOnUp, centre.selectOnDown, centre.selectOnLeft, centre.selectOnRight }.Select(x => x.name));
			var corner = Item("Stages 1").navigation;
			Assert.Equal(new[] { "Stages 7", "Stages 4", "Stages 3", "Stages 2" },
				new[] { corner.selectOnUp, corner.selectOnDown, corner.selectOnLeft, corner.selectOnRight }.Select(x => x.name));
			// The last row is one short: round to the left from its first item comes the last of the shorter column.
			Assert.Equal(new[] { "Stages 6", "Stages 8" }, new[] { Item("Stages 7").navigation.selectOnLeft, Item("Stages 7").navigation.selectOnRight }.Select(x => x.name));

			// A listed menu that registers later opens beside the open ones; its column, listed from the top, goes down by y.
			core.ActiveOnCreation.Add("Column");
			Host.Build(() => Scenes.Panel("Column", 1, false, new Vector2(0, 1), new Vector2(0, 0), new Vector2(0, -1)));
			Assert.Equal(new[] { "Options", "Stages", "Column" }, core.ActiveMenus.Select(m => m.MenuName));
			Host.Step(2);
			Assert.Same(Item("Column 2"), Item("Column 1").navigation.selectOnDown);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheExitFadesOutOnceThenShowsTheLoadingScreenAndLoadsTheNextLevel()
		{
			var raised = Level();
			Host.Press(KeyCode.RightArrow);
			for (int i = 0; i < 100 && !CameraFade.IsFading; i++) Host.Step();
			Host.Release(KeyCode.RightArrow);
			float entered = Time.time;
			// Out of the exit and in again: it fires once.
			var player = GameCore.Player.transform;
			player.position = Vector3.zero;
			Host.RunFor(0.3f);
			player.position = new Vector3(6, 0, 0);
			Host.Step(2);
			// Black after the 0.5 s delay and the 1 s fade; the scene ends and the loading screen shows for 3 s.
			Host.RunFor(entered + 1.45f - Time.time);
			Assert.True(CameraFade.CurrentColor.a < 1);
			Assert.Null(GameObject.Find("Loading Screen"));
			Host.RunFor(0.1f);
			Assert.Equal(1f, CameraFade.CurrentColor.a);
			Assert.NotNull(GameObject.Find("Loading Screen"));
			Assert.Equal(new[] { "SceneEnd No Event Message provided" }, raised);
			Host.RunFor(2.9f);
			Assert.Equal("HudLevel", Play.Scene);
			Host.RunFor(0.2f);
			Assert.Equal("Level2", Play.Scene);

			// Without a loading screen the level loads through GameCore when the fade ends.
			var loader = new GameObject("Loader").AddComponent<LevelLoadingScript>();
			loader.noLoadScreen = true;
			loader.fadeDuration = 0.5f;
			loader.CameraFadeLoad("Level3");
			Host.RunFor(0.46f);
			Assert.Equal("Level2", Play.Scene);
			Host.RunFor(0.1f);
			Assert.Equal("Level3", Play.Scene);
			Assert.Equal("SceneEnd Load Level: Level3", raised.Last());
			Assert.Empty(Host.Exceptions);
		}

		class SwapProbe : MonoBehaviour
		{
			public readonly List<bool> swaps = new List<bool>();
			void weaponSwap(bool on) { swaps.Add(on); }
		}

		static T Area<T>(string name, float x) where T : Component
		{
			var area = new GameObject(name);
			area.transform.position = new Vector3(x, 0, 0);
			area.AddComponent<BoxCollider2D>().isTrigger = true;
			return area.AddComponent<T>();
		}

		[Fact]
		public void LevelAndLightTriggersHoldTheLevelDimTheLightsAndButtonsLoadLevels()
		{
			Blank();
			var hold = Area<LevelTriggerScript>("Boss Gate", 5);
			hold.animationController = new GameObject("Level").AddComponent<Animator>();
			hold.animationController.Play("Scroll");
			hold.uiController = new GameObject("UI").AddComponent<Animator>();
			hold.bossBarEnter = true;
			var front = new GameObject("Train Front") { tag = "Front" };
			front.AddComponent<Rigidbody2D>().isKinematic = true;
			front.AddComponent<BoxCollider2D>();
			front.transform.position = new Vector3(5, 0, 0);
			Host.Step(2);
			float held = hold.animationController.GetCurrentAnimatorStateInfo(0).normalizedTime;
			Host.Step(5);
			Assert.Equal(held, hold.animationController.GetCurrentAnimatorStateInfo(0).normalizedTime);
			Assert.True(hold.uiController.GetBool("BossBarEnter"));
			// A popper that empties tells its parent, and the level runs on.
			var popper = new GameObject("Popper").AddComponent<popper>();
			popper.broadcastDeath = true;
			popper.transform.SetParent(hold.transform);
			Host.Step(2);
			Assert.Equal(1f, hold.animationController.speed);
			hold.PauseAnimation();
			front.transform.position = Vector3.zero;
			Host.Step(2);
			Assert.Equal(1f, hold.animationController.speed);
			Assert.True(hold.uiController.GetBool("BossBarExit"));

			var dim = Area<LightTriggerScript>("Cave", 2);
			dim.lightController = new GameObject("Lights").AddComponent<Animator>();
			dim.TriggerName = "Zenith";
			dim.dimDirectionalLight = true;
			var player = dim.TriggerObject = new GameObject("Zenith") { tag = "Player" };
			player.AddComponent<Rigidbody2D>().isKinematic = true;
			player.AddComponent<BoxCollider2D>();
			var probe = player.AddComponent<SwapProbe>();
			var light = new GameObject("Light");
			light.transform.SetParent(player.transform);
			light.SetActive(false);
			// Another object in the trigger leaves the lights as they are.
			var bat = new GameObject("Bat");
			bat.AddComponent<Rigidbody2D>().isKinematic = true;
			bat.AddComponent<BoxCollider2D>();
			bat.transform.position = new Vector3(2, 0, 0);
			Host.Step(2);
			Assert.False(dim.lightController.GetBool("dimLights"));
			Assert.Empty(probe.swaps);
			player.transform.position = new Vector3(2, 0, 0);
			Host.Step(2);
			Assert.True(dim.lightController.GetBool("dimLights"));
			Assert.True(light.activeSelf);
			Assert.Equal(new[] { true }, probe.swaps);

			// Through GameCore, so SceneEnd lets go of the level's rails before it comes back.
			new GameObject("Button").AddComponent<ButtonLevelLoader>().LoadLevel("Level3");
			Host.Step();
			Assert.Equal("Level3", Play.Scene);
			var stray = new GameObject("Stray");
			new GameObject("Button").AddComponent<ButtonLevelLoader>().ReloadLevel();
			Host.Step();
			Assert.Equal("Level3", Play.Scene);
			Assert.False(stray);
			Assert.Empty(Host.Exceptions);
		}
	}
}

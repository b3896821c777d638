/*
 * Exercises the boss level, the encounter types, rail movement and two spell scripts by building
 * small scenes, driving frames and key input, and asserting on GameCore event logs, component
 * state and spawned objects. Events subscribes one shared list to several GameCore event types, so
 * a test creates it after setup and before the steps it wants to watch. Child, Near, EncounterUi
 * and Sprite build UI hierarchies and compare positions or sprite names. Most tests start with
 * Host.Reset and Host.Build, advance with Host.Step or Host.RunFor, and end by requiring that
 * Host.Exceptions stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Behaviour.Enemy.Boss;
using TELRATEC.APB.Game.Behaviour.Spells;
using TELRATEC.APB.Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace APB.Tests
{
	/// <summary>Rails, encounters, spells and the start's last level.</summary>
	public class BossTests
	{
		/// <summary>Records "Type message" for each GameCore event of the given types.</summary>
		internal static List<string> Events(params GameEvent.T[] types)
		{
			// Every handler appends to this one list, so events of different types interleave in
			// the order GameCore raises them, and nothing raised before this call is recorded.
			var log = new List<string>();
			foreach (var t in types) GameCore.Instance.Register(t, (s, e) => log.Add(e.EventType + " " + e.Message));
			return log;
		}

		internal static GameObject Child(GameObject parent, string name)
		{
			var g = new GameObject(name);
			// Passing false keeps the new child's identity local transform, so it sits at its
			// parent's origin.
			g.transform.SetParent(parent.transform, false);
			return g;
		}

		internal static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
		{
			// Compares by distance rather than per component, so any drift up to the tolerance
			// (0.01 by default) passes, and a failure prints both vectors.
			Assert.True((expected - actual).magnitude <= within, "expected " + expected + ", got " + actual);
		}

		[Fact]
		public void Level3RidesToTheQueenBeeWhoseEncounterEndsWhenHerHeartsAreGone()
		{
			// Paths is static and outlives a test, so rails left by an earlier test are cleared
			// before the start builds its levels.
			DoPath.Paths.Clear();
			Play.Start();
			Play.Tap(KeyCode.Z);
			// The log is created after the first tap, so it holds only what follows the held Z.
			var log = Events(GameEvent.T.TrainStart, GameEvent.T.TrainStop, GameEvent.T.EncounterStart, GameEvent.T.UIDisplay);
			Host.Press(KeyCode.Z);
			Host.Step(3);
			Assert.Equal("Level3", Play.Scene);
			var encounter = GameObject.Find("Queen Bee Encounter").GetComponent<BossEncounter>();
			int defeated = 0;
			encounter.BossDefeated.AddListener(() => defeated++);
			var bar = GameObject.Find("UITopBar").GetComponent<APBUITopBar>();

			// Another stop only disables the encounter; its own stop brings it back.
			GameCore.Instance.OnTrainStop(null, new GameEvent("Elsewhere"));
			Assert.False(encounter.enabled);
			// Three seconds let the train reach QueenBeeArena, whose own stop re-enables the
			// encounter.
			Host.RunFor(3);
			Assert.True(encounter.enabled);
			// The encounter announces itself with the fixed message EncounterStart, then a
			// UIDisplay carrying the boss name, which becomes the top bar's title.
			Assert.Equal(new[] { "TrainStart QueenBeeArena", "TrainStop Elsewhere", "TrainStop QueenBeeArena", "EncounterStart EncounterStart", "UIDisplay Queen Bee" }, log);
			Assert.Equal("Queen Bee", bar.Content);
			// The bar's maximum is 3, and its fill has reached 0 by the time the queen is gone.
			Assert.Equal(3, bar.BarSlider.maxValue);
			var queen = GameObject.Find("Queen Bee");
			while (queen && Time.time < 40) Host.Step();
			Assert.False(queen);
			Assert.Equal(0, bar.Fill);
			Host.Step();
			// BossDefeated fires one step after the queen vanishes, exactly once, and the
			// encounter component is destroyed along with it.
			Assert.Equal(1, defeated);
			Assert.False(encounter);
			Host.RunFor(1);
			// A second later the top bar has moved to local y 255.
			Assert.Equal(255, bar.transform.localPosition.y);
			Assert.Empty(Host.Exceptions);
		}

		/// <summary>
		/// Builds the minimal APBUIEncounter an encounter drives: count text, clock image, result
		/// text and four arrow images, each on a named child.
		/// </summary>
		static APBUIEncounter EncounterUi()
		{
			var ui = new GameObject("EncounterUI").AddComponent<APBUIEncounter>();
			ui.amountText = Child(ui.gameObject, "Amount").AddComponent<Text>();
			ui.timedImage = Child(ui.gameObject, "Clock").AddComponent<Image>();
			ui.resultText = Child(ui.gameObject, "Result").AddComponent<Text>();
			foreach (var arrow in new[] { "northArrow", "southArrow", "eastArrow", "westArrow" })
				Host.Set(ui, arrow, Child(ui.gameObject, arrow).AddComponent<Image>());
			return ui;
		}

		/// <summary>
		/// GameObject.Find matches by name, so this relies on the arrow children named in
		/// EncounterUi being the only objects with those names.
		/// </summary>
		static string Sprite(string image) { return GameObject.Find(image).GetComponent<Image>().sprite.name; }

		[Fact]
		public void AmountEncounterCountsEnemyDeathsAndItsUiFlashesSuccessThenReportsIt()
		{
			Host.Reset();
			APBUIEncounter ui = null;
			AmountEncounter wave = null;
			AutoPassEncounter pass = null;
			var bees = new List<BasicHealth>();
			Host.Build(() =>
			{
				ui = EncounterUi();
				// Both encounters answer the stop message "Wave", but only the amount encounter
				// carries the EncounterJunction tag.
				wave = new GameObject("Wave") { tag = "EncounterJunction" }.AddComponent<AmountEncounter>();
				wave.startMessage = "Wave";
				wave.amountRequired = 2;
				wave.successDir = successDirection.East;
				pass = new GameObject("Pass").AddComponent<AutoPassEncounter>();
				pass.startMessage = "Wave";
				pass.completeMessage = "Onwards";
				// Three bees, the first one untagged: its death does not count toward
				// amountRequired, which is why two deaths show only 1 / 2.
				for (int i = 0; i < 3; i++) bees.Add(new GameObject("Bee", typeof(SpriteRenderer)) { tag = i == 0 ? "Untagged" : "Enemy" }.AddComponent<BasicHealth>());
			});
			int succeeded = 0;
			GameCore.Instance.EncounterSuccess.AddListener(() => succeeded++);
			var passed = Events(GameEvent.T.EncounterSuccess);
			Host.Step();
			GameCore.Instance.OnTrainStop(null, new GameEvent("Wave"));
			Host.Step(2);
			// Below the requirement the count reads red, and the clock is hidden with alpha 0
			// because this encounter has no timer.
			Assert.Equal("0 / 2", ui.amountText.text);
			Assert.Equal(Color.red, ui.amountText.color);
			Assert.Equal(0, ui.timedImage.color.a);
			// AutoPass passes on every frame while it is active.
			pass.deactivateEncounter();
			// Two steps with the pass active gave two EncounterSuccess events; after deactivation
			// none follow, as the final count of 2 confirms.
			Assert.Equal(new[] { "EncounterSuccess Onwards", "EncounterSuccess Onwards" }, passed);

			// Taking 2 hearts is enough to kill each bee.
			bees[0].addHearts(-2);
			bees[1].addHearts(-2);
			Host.Step(2);
			Assert.Equal("1 / 2", ui.amountText.text);
			// One short of the requirement the count turns yellow.
			Assert.Equal(Color.yellow, ui.amountText.color);
			bees[2].addHearts(-2);
			Host.Step(2);
			Assert.Equal("2 / 2", ui.amountText.text);
			// The result text is one of a set of success phrases.
			Assert.Contains(ui.resultText.text, new[] { "Awesome!", "Good Job!", "Success!", "This Way" });
			Host.RunFor(1.9f);
			// Success is reported only once the result has been shown for 2 s: no call at 1.9 s,
			// exactly one by 2.1 s.
			Assert.Equal(0, succeeded);
			Host.RunFor(0.2f);
			Assert.Equal(1, succeeded);
			// The east arrow, named by successDir, shows sprite _1 on success.
			Assert.Equal("Arrows[64x16]_1", Sprite("eastArrow"));
			Assert.False(wave.gameObject.activeSelf);
			Assert.Equal(2, passed.Count);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AnItemEncounterStartsOnItsStopAndIsWonByTheNextPickup()
		{
			Host.Reset();
			ItemEncounter item = null;
			Host.Build(() => { EncounterUi(); item = new GameObject("Cache") { tag = "EncounterJunction" }.AddComponent<ItemEncounter>(); });
			// startMessage is set after Build, so the encounter reads it no earlier than its first
			// step.
			item.startMessage = "Cache";
			var told = Events(GameEvent.T.EncounterStart, GameEvent.T.UIMessage);
			int succeeded = 0;
			GameCore.Instance.EncounterSuccess.AddListener(() => succeeded++);
			Host.Step();
			// A pickup before the encounter's own stop is ignored, and so is a stop with another
			// name.
			GameCore.Instance.OnEntityPowerUp(null, new GameEvent("BombUp"));
			GameCore.Instance.OnTrainStop(null, new GameEvent("Elsewhere"));
			GameCore.Instance.OnTrainStop(null, new GameEvent("Cache"));
			GameCore.Instance.OnEntityPowerUp(null, new GameEvent("BombUp"));
			GameCore.Instance.OnEntityPowerUp(null, new GameEvent("BombUp"));
			// Only the first pickup after the stop wins; the second adds no further message.
			Assert.Equal(new[] { "EncounterStart EncounterStart", "UIMessage encounterSuccess" }, told);
			item.deactivateEncounter();
			Assert.False(item.gameObject.activeSelf);
			// Its UI flashes the result for the full 2 s; there is no arrow to flash.
			Host.RunFor(1.9f);
			Assert.Equal(0, succeeded);
			Host.RunFor(0.2f);
			Assert.Equal(1, succeeded);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TimedEncounterRunsTheClockDownAndItsUiShowsFailureWithTheFailureArrow()
		{
			Host.Reset();
			APBUIEncounter ui = null;
			Host.Build(() =>
			{
				ui = EncounterUi();
				var timed = new GameObject("Timed") { tag = "EncounterJunction" }.AddComponent<TimedEncounter>();
				timed.startMessage = "Clock";
				// An 8 s limit with 4 required and nothing killed, so the clock runs out and the
				// encounter fails.
				timed.timeLimit = 8;
				timed.amountRequired = 4;
				timed.failureDir = failureDirection.West;
			});
			int failed = 0;
			GameCore.Instance.EncounterFail.AddListener(() => failed++);
			Host.Step();
			GameCore.Instance.OnTrainStop(null, new GameEvent("Clock"));
			Host.Step();
			Assert.Equal("0 / 4", ui.amountText.text);
			Assert.Equal("clockSheet_0", ui.timedImage.sprite.name);
			Host.RunFor(1.5f);
			// The clock sprite follows elapsed time: _0 at the start, _1 after 1.5 s, _4 after 4.5
			// s.
			Assert.Equal("clockSheet_1", ui.timedImage.sprite.name);
			Host.RunFor(3);
			Assert.Equal("clockSheet_4", ui.timedImage.sprite.name);
			Host.RunFor(3.6f);
			// At about 8.1 s the limit has passed and one of the failure phrases is shown.
			Assert.Contains(ui.resultText.text, new[] { "Oh No!", "Good Try!", "This Way!", "Better Luck Next Time!" });
			Host.RunFor(2.1f);
			// As with success, the failure is reported only after the 2 s result display.
			Assert.Equal(1, failed);
			// The west arrow, named by failureDir, shows sprite _0 on failure.
			Assert.Equal("Arrows[64x16]_0", Sprite("westArrow"));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void DoTrainSwitchesTrackWhilePlayingStopsWithItsKeyAndSceneEndClearsThePaths()
		{
			Host.Reset();
			// Paths is static, so rails registered by other tests are removed first.
			DoPath.Paths.Clear();
			Host.AddScene("Next", () => { });
			var log = Events(GameEvent.T.TrainStart, GameEvent.T.TrainTrackSwitch, GameEvent.T.TrainStop);
			DoTrain train = null;
			Host.Build(() =>
			{
				// Two rails, each with a single waypoint beyond the train's origin.
				foreach (var (name, to) in new[] { ("east", new Vector2(100, 0)), ("north", new Vector2(50, 100)) })
				{
					var path = new GameObject(name).AddComponent<DoPath>();
					path.PathName = name;
					path.Path.Add(to);
				}
				train = new GameObject("Train").AddComponent<DoTrain>();
				train.PathKey = "east";
			});
			// Each DoPath registers itself under its PathName, in creation order.
			Assert.Equal(new[] { "east", "north" }, DoPath.Paths.Keys);
			Host.RunFor(0.5f);
			// After 0.5 s the train is strictly between the ends of east.
			Assert.InRange(train.transform.position.x, 1, 99);

			// Switching while a rail is still being ridden logs TrainTrackSwitch before the new
			// TrainStart.
			train.StartPath("north");
			Host.RunFor(1.1f);
			// Only y is compared, since x is copied from the train itself; y 100 is the end of
			// north.
			Near(new Vector3(train.transform.position.x, 100), train.transform.position);
			// A finished path is replaced silently; an unknown one is ignored.
			train.StartPath("east");
			train.StartPath("west");
			// Reaching the end of north logged its TrainStop, and the unknown name "west" left no
			// entry.
			Assert.Equal(new[] { "TrainStart east", "TrainTrackSwitch north", "TrainStart north", "TrainStop north", "TrainStart east" }, log);

			GameCore.Instance.LoadLevel("Next");
			// Loading a level through GameCore empties the registry.
			Assert.Empty(DoPath.Paths);
			// A scene loaded again without GameCore (as the loading screen does) puts its path in place of the old one.
			DoPath rail = null;
			Host.AddScene("Rails", () => { rail = new GameObject("Rail").AddComponent<DoPath>(); rail.PathName = "east"; });
			// Each load builds a fresh DoPath named east, and rail holds the second one, so the
			// second registration replaced the first.
			for (int i = 0; i < 2; i++) { Host.LoadScene("Rails"); Host.Step(); }
			Assert.Same(rail, DoPath.Paths["east"]);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TrainPathFollowsItsPathToItsMessageAndTestTriggerStopsWhileSpaceIsHeld()
		{
			Host.Reset();
			var log = Events(GameEvent.T.TrainStart, GameEvent.T.TrainTrackSwitch, GameEvent.T.TrainStop);
			TrainPath train = null;
			Host.Build(() =>
			{
				var path = new GameObject("Rail").AddComponent<APBITweenPath>();
				path.pathName = "Rail";
				// Two legs of 10 units at speed 10, so each leg takes 1 s: (10, 0) after 1 s and
				// (10, 10) after about 2 s.
				path.nodes = new List<Vector3> { Vector3.zero, new Vector3(10, 0), new Vector3(10, 10) };
				path.pathSpeed = 10;
				path.pathMessage = "Arena";
				train = new GameObject("Train").AddComponent<TrainPath>();
				new GameObject("Trigger").AddComponent<TestTrigger>().message = "Shortcut";
			});
			Host.Step();
			train.MoveAlongPath("Rail");
			Host.RunFor(1);
			Near(new Vector3(10, 0), train.transform.position);
			Host.RunFor(1.05f);
			Near(new Vector3(10, 10), train.transform.position);
			// The start and the switch carry the path name, and the stop at the end carries
			// pathMessage.
			Assert.Equal(new[] { "TrainStart Rail", "TrainTrackSwitch Rail", "TrainStop Arena" }, log);

			Host.Press(KeyCode.Space);
			Host.Step(2);
			Host.Release(KeyCode.Space);
			Host.Step(2);
			// Holding Space for two steps gives two stops with the trigger's message; nothing
			// follows once it is released.
			Assert.Equal(new[] { "TrainStop Shortcut", "TrainStop Shortcut" }, log.Skip(3));
			Assert.Empty(Host.Exceptions);
		}
			/// <summary>
			/// The blast counts down 0.5 s, then spawns its deathObjects at its own position and
			/// shakes the camera for 0.3 s; the well has its own 0.5 s timer.
			/// </summary>
			[Fact]
		public void AlicornBlastCountsDownAndDetonatesAndGravityWellCapturesAndPullsWhatEntersIt()
		{
			Host.Reset();
			var spells = Events(GameEvent.T.UISpellCountUpdate);
			AlicornBlastScript blast = null;
			GravityWellScript well = null;
			Rigidbody2D rock = null;
			Host.Build(() =>
			{
				// The blast's shake moves Camera.main, so a tagged camera has to exist.
				new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
				var spark = Host.Prefab("Spark");
				blast = new GameObject("Blast").AddComponent<AlicornBlastScript>();
				blast.transform.position = new Vector3(1, 2);
				blast.deathtimer = 0.5f;
				blast.shakeDuration = 0.3f;
				// The same prefab is listed twice, so two clones are expected.
				blast.deathObjects = new List<GameObject> { spark, spark };
				well = new GameObject("Well").AddComponent<GravityWellScript>();
				well.transform.position = new Vector3(10, 0);
				well.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
				// gravityForce and deathTimer are set through Host.Set by name.
				Host.Set(well, "gravityForce", 100f);
				Host.Set(well, "deathTimer", 0.5f);
				rock = new GameObject("Rock").AddComponent<Rigidbody2D>();
				rock.gameObject.AddComponent<CircleCollider2D>();
				rock.transform.position = new Vector3(11, 0);
				rock.velocity = new Vector2(-1, 0);
				new GameObject("Desert Boss").AddComponent<DesertBossAi>();
			});
			// Building the blast raises one spell-count update.
			Assert.Equal(new[] { "UISpellCountUpdate spellcountChange" }, spells);
			var camera = Camera.main.transform;
			// The well detonates once its 0.5 s have run out, not before.
			Assert.DoesNotContain("Boom!", EnemyTests.Logged(() => Host.RunFor(0.45f)));
			Assert.True(blast);
			// At 0.45 s the blast still exists and has spawned nothing.
			Assert.Equal(0, UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Spark(Clone)"));
			Host.RunFor(0.1f);
			Assert.False(blast);
			var sparks = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Spark(Clone)").ToList();
			// By 0.55 s the blast is gone and both deathObjects sit at its position (1, 2), while
			// the camera is still offset by the shake.
			Assert.Equal(2, sparks.Count);
			Near(new Vector3(1, 2), sparks[0].transform.position);
			Assert.NotEqual(0, camera.localPosition.y);
			Assert.Contains("Boom!", EnemyTests.Logged(() => Host.RunFor(0.3f)));
			// By 0.85 s the 0.3 s shake is over and the camera is back at exactly zero.
			Assert.Equal(Vector3.zero, camera.localPosition);

			// The rock entered the well at once: captured, then pushed back the way it came in.
			Assert.Same(well.transform, rock.transform.parent);
			// The rock began at x velocity -1 and is now below -2, so the well has added to its
			// leftward motion.
			Assert.True(rock.velocity.x < -2);
			Assert.Empty(Host.Exceptions);
		}
	}
}

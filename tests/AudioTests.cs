using System;
using System.IO;
using System.Linq;
using APB.Example;
using TELRATEC.APB.Game;
using TELRATEC.APB.Game.Legacy;
using UnityEngine;
using Xunit;
using FmodState = FMOD.Studio.PLAYBACK_STATE;

namespace APB.Tests
{
	public class AudioTests
	{
		/// <summary>AudioGod is static and subscribes to SceneEnd once, on the GameCore of its first use: as on a fresh start of the game.</summary>
		static void FreshAudioGod()
		{
			AudioGod.sceneEndListener(null, null);
			AudioGod.SetSFXVolume(1);
			GameCore.Instance.SceneEnd -= AudioGod.sceneEndListener;
			GameCore.Instance.SceneEnd += AudioGod.sceneEndListener;
		}

		/// <summary>What the game logs while run goes.</summary>
		static string Log(Action run)
		{
			var before = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try { run(); }
			finally { Console.SetOut(before); }
			return log.ToString();
		}

		static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

		static GameObject Body(string name, Vector3 at, int hearts)
		{
			var body = new GameObject(name);
			body.transform.position = at;
			body.AddComponent<BoxCollider2D>();
			body.AddComponent<HealthOld>().heart = hearts;
			return body;
		}

		[Fact]
		public void AnEntityPlaysItsSoundsOnItsEventsThroughAudioGod()
		{
			Play.Start("Level1");
			FreshAudioGod();
			GameObject ghost = null, spike = null;
			Host.Build(() =>
			{
				var effects = new GameObject("Effects");
				foreach (var clip in new[] { Clip("appear", 1), Clip("glance", 0.1f), Clip("hurt", 0.5f), Clip("death", 1) })
					effects.AddComponent<AudioEffect>().Clip = clip;
				ghost = Body("Ghost", new Vector3(2, 1, 0), 2);
				var voice = ghost.AddComponent<AudioEntity>();
				voice.masterVolume = 0.5f;
				voice.startEffect = new AudioDetails { active = true, index = 1, volume = 1, pitch = 0.5f };
				voice.glanceEffect = new AudioDetails { active = true, index = 2, volume = 1, pitch = 1 };
				voice.hurtEffect = new AudioDetails { active = true, index = 3, volume = 0.8f, pitch = 1 };
				voice.deathEffect = new AudioDetails { active = true, index = 4, volume = 1, pitch = 1 };
				spike = Body("Spike", new Vector3(2, 1, 0), 99);
			});

			// Start: the start sound, a child at the ghost, gone after the clip's length. The first contact
			// comes while the ghost is still invulnerable from its spawn: glances.
			var log = Log(() => Host.Step(1));
			var source = ghost.GetComponentsInChildren<AudioSource>().Single(s => s.clip.name == "appear");
			Assert.Equal(ghost.transform, source.transform.parent);
			Assert.Equal(ghost.transform.position, source.transform.position);
			Assert.Equal((0.5f, 0.5f, true), (source.volume, source.pitch, source.isPlaying));
			Assert.Contains("Sound: glance (volume 0.5, pitch 1)", log);
			// At half pitch the clip of 1 s plays for 2 s.
			Host.RunFor(1.9f);
			Assert.True(source && source.isPlaying);
			Host.RunFor(0.2f);
			Assert.False(source);

			// Contacts after the cooldown hurt, then kill; the SFX volume scales what plays.
			AudioGod.SetSFXVolume(0.5f);
			log = Log(() =>
			{
				for (int i = 0; i < 2; i++)
				{
					spike.transform.position = new Vector3(9, 9, 0);
					Host.Step(3);
					spike.transform.position = ghost.transform.position;
					Host.Step(2);
				}
			});
			Assert.Equal(new[] { "Sound: hurt (volume 0.2, pitch 1)", "Sound: death (volume 0.25, pitch 1)" },
				log.Split('\n').Where(l => l.StartsWith("Sound:")).Select(l => l.Trim()));
			Assert.False(ghost);
			// The death sound outlives the ghost, at its last position.
			var death = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip.name == "death");
			Assert.Equal(new Vector3(2, 1, 0), death.transform.position);
			Host.RunFor(0.9f);
			Assert.True(death);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void EffectsKeepPresetIdsAndSceneEndEmptiesTheRegistry()
		{
			Play.Start("LevelSelectScene");
			FreshAudioGod();
			AudioEffect[] effects = null;
			Host.Build(() =>
			{
				var holder = new GameObject("Effects");
				effects = new[] { 0, 5, 0 }.Select(id => { var e = holder.AddComponent<AudioEffect>(); e.ID = id; e.Clip = Clip("e" + id, 1); return e; }).ToArray();
			});
			Assert.Equal(new[] { 1, 5, 6 }, effects.Select(e => e.ID));
			Assert.Same(effects[1], AudioGod.effectDict[5]);
			Assert.Null(AudioGod.PlayEffect(2, Vector3.zero, 1, 1));

			// A sound at a point stays there, on no parent, for the clip's length.
			var sound = AudioGod.Play(effects[1].Clip, new Vector3(4, 2, 0), 0.5f);
			Assert.Equal((new Vector3(4, 2, 0), null, 0.5f), (sound.transform.position, sound.transform.parent, sound.volume));
			Host.RunFor(0.9f);
			Assert.True(sound);
			Host.RunFor(0.2f);
			Assert.False(sound);

			// Leaving the scene through GameCore raises SceneEnd.
			GameCore.Instance.LoadLevel("Level1");
			Assert.Empty(AudioGod.effectDict);
			AudioEffect next = null, late = null;
			Host.Build(() => next = new GameObject("Next").AddComponent<AudioEffect>());
			Assert.Equal(1, AudioGod.effectDict.Keys.Single());
			// An ID set by hand that an earlier effect was given keeps its effect; the earlier one moves on.
			Host.Build(() => { late = new GameObject("Late").AddComponent<AudioEffect>(); late.ID = 1; });
			Assert.Equal((1, 2), (late.ID, next.ID));
			Assert.Same(late, AudioGod.effectDict[1]);
			Assert.Same(next, AudioGod.effectDict[2]);
		}

		[Fact]
		public void TheStartsSecondLevelLogsItsEnemiesSoundsAndFmodEvents()
		{
			FreshAudioGod();
			var studio = FMODUnity.RuntimeManager.StudioSystem;
			studio.getLowLevelSystem(out FMOD.System core);
			core.set3DSettings(1, 1, 1);
			var log = Log(() => Program.Run("0.5 Z\n1.0 Down\n1.5 Z\n12 end"));
			// The level's enemies act in the same log (issue 5): they enter, prepare, fly, fire, charge and die.
			foreach (var line in new[] { "EntityFire with message 'entrance'", "'prepare'", "'move'", "'fire'", "'charge'", "EntityDeath with message 'Bee'", "one-shot event:/Player/Hurt" })
				Assert.Contains(line, log);

			Assert.Equal("Level2", Play.Scene);
			Assert.Equal(1 / 300f, core.RolloffScale);
			var lines = log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Sound: ghost-") || l.StartsWith("FMOD:") && (l.Contains("/SFX/") || l.Contains("/Ambience/"))).ToArray();
			Assert.Equal(new[]
			{
				"Sound: ghost-appear (volume 0.8, pitch 1)",
				"FMOD: one-shot event:/SFX/Bell",
				"FMOD: start event:/Ambience/Haunting",
				"Sound: ghost-death (volume 0.4, pitch 0.9)",
				"FMOD: stop event:/Ambience/Haunting (ALLOWFADEOUT)",
				"FMOD: stop event:/Ambience/Haunting (IMMEDIATE)",
			}, lines);
			var haunting = studio.Instances.Last();
			Assert.Equal(("event:/Ambience/Haunting", FmodState.STOPPED, true), (haunting.Path, haunting.State, haunting.Released));
			Assert.Contains("event:/SFX/Bell", studio.OneShots);
			// Level2 again: its new playback manager answers, though the first went with the old scene.
			Host.LoadScene("Level2");
			Host.Step(1);
			Assert.Same(UnityEngine.Object.FindObjectOfType<AudioPlaybackManager>(), Singleton<AudioPlaybackManager>.Instance);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AKeptEventAnswersOnlyItsMessagesAndItsOwnEntityAndIsReleasedWhenDisabled()
		{
			Play.Start("Level1");
			AudioEventConfiguration loop = null;
			Host.Build(() =>
			{
				foreach (var (name, tag, seconds) in new[] { ("Noon", "Noon", 0.1f), ("Midnight", "Midnight", 0.3f), ("Bat", "Bat dies", 0.5f) })
				{
					var timer = new GameObject(name).AddComponent<Timer>();
					(timer.timer_tag, timer.seconds) = (tag, seconds);
				}
				GameObject.Find("Bat").AddComponent<TimedDeath>().timer_tag = "Bat dies";
				loop = new GameObject("Owl").AddComponent<AudioEventConfiguration>();
				(loop.playEventType, loop.playEventMessage, loop.fmodEvent, loop.playOneshot) = (GameEvent.T.TimerNotify, "Midnight", "event:/Owl", false);
				(loop.stopEventType, loop.allowFadeout) = (GameEvent.T.EntityDeath, false);
			});
			Host.Step(1);
			var owl = FMODUnity.RuntimeManager.StudioSystem.Instances.Last();
			Assert.Equal(("event:/Owl", FmodState.STOPPED), (owl.Path, owl.State));
			Host.RunFor(0.2f);
			Assert.Equal(FmodState.STOPPED, owl.State);
			Host.RunFor(0.4f);
			Assert.False(GameObject.Find("Bat"));
			Assert.Equal(FmodState.PLAYING, owl.State);

			loop.enabled = false;
			Assert.Equal((FmodState.STOPPED, true), (owl.State, owl.Released));
			// Enabled again, it answers its events with a new instance.
			loop.enabled = true;
			GameCore.Instance.OnEvent(null, new GameEvent(GameEvent.T.TimerNotify, "Midnight"));
			owl = FMODUnity.RuntimeManager.StudioSystem.Instances.Last();
			Assert.Equal(("event:/Owl", FmodState.PLAYING, false), (owl.Path, owl.State, owl.Released));
			Assert.Empty(Host.Exceptions);
		}
	}
}

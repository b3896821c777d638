using TELRATEC.APB.Game;
using UnityEngine;

namespace APB.Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Sound in a level: two effects that AudioGod numbers 1 and 2; a ghost whose AudioEntity plays the first when it
		/// appears and the second when its timer ends it; a clock tower whose timer strikes midnight at 0.5 s, which
		/// plays a bell once and starts the ghost's haunting, kept until the ghost dies.
		/// </summary>
		internal static void AddSound()
		{
			new GameObject("Audio Playback").AddComponent<AudioPlaybackManager>();
			var effects = new GameObject("Sound Effects");
			effects.AddComponent<AudioEffect>().Clip = AudioClip.Create("ghost-appear", 44100, 1, 44100, false);
			effects.AddComponent<AudioEffect>().Clip = AudioClip.Create("ghost-death", 88200, 1, 44100, false);

			var tower = new GameObject("Clock Tower");
			var midnight = tower.AddComponent<Timer>();
			midnight.seconds = 0.5f;
			midnight.timer_tag = "Midnight";
			var bell = tower.AddComponent<AudioEventConfiguration>();
			bell.playEventType = GameEvent.T.TimerNotify;
			bell.playEventMessage = "Midnight";
			bell.fmodEvent = "event:/SFX/Bell";

			var ghost = new GameObject("Ghost");
			ghost.transform.position = new Vector3(3, 1, 0);
			var voice = ghost.AddComponent<AudioEntity>();
			voice.masterVolume = 0.8f;
			voice.startEffect = new AudioDetails { active = true, index = 1, volume = 1, pitch = 1 };
			voice.deathEffect = new AudioDetails { active = true, index = 2, volume = 0.5f, pitch = 0.9f };
			var fade = ghost.AddComponent<Timer>();
			fade.seconds = 1.5f;
			fade.timer_tag = "Ghost fades";
			ghost.AddComponent<TimedDeath>().timer_tag = "Ghost fades";
			var haunting = ghost.AddComponent<AudioEventConfiguration>();
			haunting.playEventType = GameEvent.T.TimerNotify;
			haunting.playEventMessage = "Midnight";
			haunting.stopEventType = GameEvent.T.EntityDeath;
			haunting.fmodEvent = "event:/Ambience/Haunting";
			haunting.playOneshot = false;
		}
	}
}

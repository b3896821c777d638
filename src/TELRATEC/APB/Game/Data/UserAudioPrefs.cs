using System;
namespace TELRATEC.APB.Game.Data {
	[Serializable()]
	public class UserAudioPrefs{

		private static readonly uint DEFAULT_MASTER_VOLUME = 100; 
		private static readonly uint DEFAULT_SOUND_EFFECTS_VOLUME = 80;
		private static readonly uint DEFAULT_MUSIC_VOLUME = 80;

		public UserAudioPrefs(){
			masterVolume = DEFAULT_MASTER_VOLUME;
			soundEffectsVolume = DEFAULT_SOUND_EFFECTS_VOLUME;
			musicVolume = DEFAULT_MUSIC_VOLUME;
		}

		#region Data members 
		private uint masterVolume { get; set;}
		private uint soundEffectsVolume {get; set;}
		private uint musicVolume {get; set;}
		#endregion
			
		/// <summary>
		/// Gets the user audio pref to save.
		/// </summary>
		/// <returns>The array of the object to be saved.</returns>
		public object[] getUserAudioPrefs(){
			// The array order is the file format: master, effects, music.
			object[] myPrefs = {
				this.masterVolume, 
				this.soundEffectsVolume,
				this.musicVolume
			};
			return myPrefs;
		}
	}
}

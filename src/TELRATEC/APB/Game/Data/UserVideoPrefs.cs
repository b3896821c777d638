/*
 * Holds one user's video settings, which the constructor fills with the fixed defaults above, and
 * hands them out as a six-element object array for saving.
 */
using System;
namespace TELRATEC.APB.Game.Data {
	[Serializable()]
	public class UserVideoPrefs{
		private enum aliasingOptions { oneX, twoX, fourX}; 
		private static readonly bool DEFAULT_FULLSCREEN = false; 
		private static readonly uint DEFAULT_VIDEO_HEIGHT = 480;
		private static readonly uint DEFAULT_VIDEO_WIDTH = 640;
		private static readonly bool DEFAULT_VSYNC_ON = false;
		private static readonly aliasingOptions DEFAULT_ALIASING = aliasingOptions.oneX;
		private static readonly uint DEFAULT_TEXTURE_QUALITY = 1;

		///Sets the defaults which are given above.
		public UserVideoPrefs(){
			antiAliasing = DEFAULT_ALIASING;
			videoHeight = DEFAULT_VIDEO_HEIGHT;
			videoWidth = DEFAULT_VIDEO_WIDTH;
			isFullscreen = DEFAULT_FULLSCREEN;
			VSyncOn = DEFAULT_VSYNC_ON;
			textureQuality = DEFAULT_TEXTURE_QUALITY;
		}

		#region Data members 
		private uint videoHeight {get; set;}
		private uint videoWidth {get; set;}
		private bool isFullscreen {get; set;}
		private bool VSyncOn {get; set;}
		private aliasingOptions antiAliasing {get; set;}
		private uint textureQuality {get; set;}
		#endregion

		/// <summary>
		/// Gets the user video prefs for saving.
		/// </summary>
		/// <returns>The array of the object to be saved.</returns>
		public object[] getUserVideoPrefs(){
			// The position of each value is the layout of the saved array, so reordering these
			// changes what every index holds. The anti-aliasing value goes in boxed as its own
			// private enum type, not as an int.
			object[] myPrefs = {
				this.videoHeight, 
				this.videoWidth, 
				this.isFullscreen, 
				this.VSyncOn, 
				this.antiAliasing,
				this.textureQuality
			};
		return myPrefs;
		}
	}
}

namespace TELRATEC.APB.Game
{
	/// <summary>
	/// This class holds all the information about handling game events.
	/// </summary>
	public class GameEvent : System.EventArgs
	{
		/// <summary>
		/// The event type enumeration. This can be extended by simply using a unique
		/// number - using the enumeration is just a safety device.
		/// </summary>
		public enum T
		{
			/// <summary>
			/// Invalid or unknown event.
			/// </summary>
			Unknown = 0,

			/// <summary>
			/// Any entity death event.
			/// </summary>
			EntityDeath = 1000,

			/// <summary>
			/// Any entity destroy event.
			/// </summary>
			EntityDestroy,

			/// <summary>
			/// Any entity spawn event.
			/// </summary>
			EntitySpawn,

			/// <summary>
			/// Any entity fire event.
			/// </summary>
			EntityFire,

			/// <summary>
			/// Any entity hit event.
			/// </summary>
			EntityHit,

			/// <summary>
			/// Any entity glance event.
			/// </summary>
			EntityGlance,

			/// <summary>
			/// Any entity damage event.
			/// </summary>
			EntityDamage,

			/// <summary>
			/// Any entity power up event.
			/// </summary>
			EntityPowerUp,

			/// <summary>
			/// Any entity health change event.
			/// </summary>
			EntityHealthChange,

			/// <summary>
			/// Any entity ammo change event.
			/// </summary>
			EntityAmmoChange,

			/// <summary>
			/// Any entity shot change event
			/// </summary>
			EntityShotChange,

			/// <summary>
			/// Any entity collide event.
			/// </summary>
			EntityCollide,

			/// <summary>
			/// Any entity trigger enter event.
			/// </summary>
			EntityEnter,

			/// <summary>
			/// Any entity trigger exit event.
			/// </summary>
			EntityExit,
			/// <summary>
			/// Entity experience adjust event.
			/// </summary>
			EntityEXPAdjust,
			/// <summary>
			/// Entity effect adjust event.
			/// </summary>
			EntityEffect,
			/// <summary>
			/// Entity effect change made by the player.
			/// </summary>
			EntityPlayerEffect,

			/// <summary>
			/// Any train start event.
			/// </summary>
			TrainStart = 2000,

			/// <summary>
			/// Any train stop event.
			/// </summary>
			TrainStop,

			/// <summary>
			/// Any train track switch event.
			/// </summary>
			TrainTrackSwitch,

			/// <summary>
			/// Any ui display event.
			/// </summary>
			UIDisplay = 3000,

			/// <summary>
			/// Any ui hide event.
			/// </summary>
			UIHide,

			/// <summary>
			/// Any ui score event.
			/// </summary>
			UIScoreUpdate,

			/// <summary>
			/// Any ui heart count update event.
			/// </summary>
			UIHeartCountUpdate,

			/// <summary>
			/// Any ui spell count update event.
			/// </summary>
			UISpellCountUpdate,

			/// <summary>
			/// Any ui message event.
			/// </summary>
			UIMessage,

			/// <summary>
			/// Encounter start.
			/// </summary>
			EncounterStart = 4000,

			/// <summary>
			/// Encounter success.
			/// </summary>
			EncounterSuccess = 4001,

			/// <summary>
			/// Encounter failed.
			/// </summary>
			EncounterFail = 4002,

			/// <summary>
			/// Any scene load level event.
			/// </summary>
			SceneStart = 5000,

			/// <summary>
			/// Any scene load exit event.
			/// </summary>
			SceneEnd,

			/// <summary>
			/// Any scene pause event.
			/// </summary>
			ScenePause,

			/// <summary>
			/// Any scene unpause event.
			/// </summary>
			SceneResume,

			/// <summary>
			/// Any timer notify event.
			/// </summary>
			TimerNotify = 6000,

			/// <summary>
			/// Any input detect event.
			/// </summary>
			InputDetect = 7000,

			/// <summary>
			/// No event accessor or On* helper here covers this value.
			/// </summary>
			MenuEvent = 8000
		}

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="GameEvent"/> class.
		/// </summary>
		/// <param name="eventType">Event type.</param>
		public GameEvent( T eventType )
		{
			// Message gets placeholder text rather than null, so logging code can concatenate it
			// freely.
			EventType = eventType;
			Message = "No Event Message provided";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GameEvent"/> class.
		/// </summary>
		/// <param name="eventType">Event type.</param>
		/// <param name="message">Event informative message.</param>
		public GameEvent( T eventType, string message )
		{
			EventType = eventType;
			Message = message;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GameEvent"/> class.
		/// </summary>
		[System.Obsolete("Constructing a GameEvent without an explicit type is no longer supported" )]
		public GameEvent()
		{
			// The obsolete constructors leave EventType as Unknown; this only works with the On*
			// helpers, which overwrite the type before dispatch.
			EventType = T.Unknown;
			Message = "No Event Message provided";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GameEvent"/> class.
		/// </summary>
		[System.Obsolete("Constructing a GameEvent without an explicit type is no longer supported" )]
		public GameEvent( string message )
		{
			EventType = T.Unknown;
			Message = message;
		}

		#endregion

		/// <summary>
		/// Gets or sets the event type.
		/// </summary>
		public T EventType { get; set;  }

		/// <summary>
		/// Gets or sets a message describing the event that occurred.
		/// </summary>
		public string Message { get; set; }
	}
}

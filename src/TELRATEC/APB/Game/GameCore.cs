using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace TELRATEC.APB.Game
{
	/// <summary>
	/// This is the main class for the event handling system.
	/// </summary>
	public class GameCore : Singleton<GameCore>
	{
		/// <summary>
		/// Inspector-assigned UnityEvents; nothing in this class invokes them.
		/// </summary>
		public UnityEngine.Events.UnityEvent EncounterSuccess;
		public UnityEngine.Events.UnityEvent EncounterFail;

		/// <summary>
		/// Same per-type delegate map as EntityCore, but any GameEvent.T is accepted here with no
		/// validity check.
		/// </summary>
		protected Dictionary<GameEvent.T, EventHandler<GameEvent>> eventHandlers = new Dictionary<GameEvent.T, EventHandler<GameEvent>>();

		#region ctor

		protected GameCore()
		{
            // Subscribes through the SceneEnd accessor, so DoPath.Paths is emptied on every scene
            // end; ClearEvents replaces the dictionary and drops this subscription too.
            SceneEnd += ClearPath;
            EntityHealthChange += AddFlash;
		}

		#endregion
		#region event declarations

		/// <summary>
		/// Occurs when an entity death event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityDeath
		{
			add { Register(GameEvent.T.EntityDeath, value); }
			remove { Unregister(GameEvent.T.EntityDeath, value); }
		}

		/// <summary>
		/// Occurs when an entity destroy event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityDestroy
		{
			add { Register(GameEvent.T.EntityDestroy, value); }
			remove { Unregister(GameEvent.T.EntityDestroy, value); }
		}

		/// <summary>
		/// Occurs when an entity spawn event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntitySpawn
		{
			add { Register(GameEvent.T.EntitySpawn, value); }
			remove { Unregister(GameEvent.T.EntitySpawn, value); }
		}

		/// <summary>
		/// Occurs when an entity fire event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityFire
		{
			add { Register(GameEvent.T.EntityFire, value); }
			remove { Unregister(GameEvent.T.EntityFire, value); }
		}

		/// <summary>
		/// Occurs when an entity hit event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityHit
		{
			add { Register(GameEvent.T.EntityHit, value); }
			remove { Unregister(GameEvent.T.EntityHit, value); }
		}

		/// <summary>
		/// Occurs when an entity glance event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityGlance
		{
			add { Register(GameEvent.T.EntityGlance, value); }
			remove { Unregister(GameEvent.T.EntityGlance, value); }
		}

		/// <summary>
		/// Occurs when an entity damage event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityDamage
		{
			add { Register(GameEvent.T.EntityDamage, value); }
			remove { Unregister(GameEvent.T.EntityDamage, value); }
		}

		/// <summary>
		/// Occurs when an entity power up event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityPowerUp
		{
			add { Register(GameEvent.T.EntityPowerUp, value); }
			remove { Unregister(GameEvent.T.EntityPowerUp, value); }
		}

		/// <summary>
		/// Occurs when an entity health change event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityHealthChange
		{
			add { Register(GameEvent.T.EntityHealthChange, value); }
			remove { Unregister(GameEvent.T.EntityHealthChange, value); }
		}

		/// <summary>
		/// Occurs when an entity ammo change event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityAmmoChange
		{
			add { Register(GameEvent.T.EntityAmmoChange, value); }
			remove { Unregister(GameEvent.T.EntityAmmoChange, value); }
		}

		/// <summary>
		/// Occurs when an entity collide event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityCollide
		{
			add { Register(GameEvent.T.EntityCollide, value); }
			remove { Unregister(GameEvent.T.EntityCollide, value); }
		}

		/// <summary>
		/// Occurs when an entity enter event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityEnter
		{
			add { Register(GameEvent.T.EntityEnter, value); }
			remove { Unregister(GameEvent.T.EntityEnter, value); }
		}

		/// <summary>
		/// Occurs when an entity exit event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityExit
		{
			add { Register(GameEvent.T.EntityExit, value); }
			remove { Unregister(GameEvent.T.EntityExit, value); }
		}
		/// <summary>
		/// Occurs when an entity experience adjustment event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityEXPAdjust
		{
			add {  Register(GameEvent.T.EntityEXPAdjust, value); }
			remove { Unregister(GameEvent.T.EntityEXPAdjust, value);}
		}
		/// <summary>
		/// Occurs when an entity effect change event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityEffect
		{
			add {  Register(GameEvent.T.EntityEffect, value); }
			remove {  Unregister(GameEvent.T.EntityEffect, value); }
		}
		/// <summary>
		/// Occurs when an entity effect change is triggered by the player
		/// </summary>
		public event EventHandler<GameEvent> EntityPlayerEffect
		{
			add {  Register(GameEvent.T.EntityPlayerEffect, value); }
			remove {  Unregister(GameEvent.T.EntityPlayerEffect, value); }
		}
		/// <summary>
		/// Occurs when a train start event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> TrainStart
		{
			add { Register(GameEvent.T.TrainStart, value); }
			remove { Unregister(GameEvent.T.TrainStart, value); }
		}

		/// <summary>
		/// Occurs when a train stop event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> TrainStop
		{
			add { Register(GameEvent.T.TrainStop, value); }
			remove { Unregister(GameEvent.T.TrainStop, value); }
		}

		/// <summary>
		/// Occurs when a train track switch event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> TrainTrackSwitch
		{
			add { Register(GameEvent.T.TrainTrackSwitch, value); }
			remove { Unregister(GameEvent.T.TrainTrackSwitch, value); }
		}

		/// <summary>
		/// Occurs when a ui display event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> UIDisplay
		{
			add { Register(GameEvent.T.UIDisplay, value); }
			remove { Unregister(GameEvent.T.UIDisplay, value); }
		}

		/// <summary>
		/// Occurs when a ui hide event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> UIHide
		{
			add { Register(GameEvent.T.UIHide, value); }
			remove { Unregister(GameEvent.T.UIHide, value); }
		}

		/// <summary>
		/// Occurs when a ui score update event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> UIScoreUpdate
		{
			add { Register(GameEvent.T.UIScoreUpdate, value); }
			remove { Unregister(GameEvent.T.UIScoreUpdate, value); }
		}

		/// <summary>
		/// Occurs when a ui heart count update event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> UIHeartCountUpdate
		{
			add { Register(GameEvent.T.UIHeartCountUpdate, value); }
			remove { Unregister(GameEvent.T.UIHeartCountUpdate, value); }
		}

		/// <summary>
		/// Occurs when a ui spell count update event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> UISpellCountUpdate
		{
			add { Register(GameEvent.T.UISpellCountUpdate, value); }
			remove { Unregister(GameEvent.T.UISpellCountUpdate, value); }
		}

		/// <summary>
		/// Occurs when a ui message event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> UIMessage
		{
			add { Register(GameEvent.T.UIMessage, value); }
			remove { Unregister(GameEvent.T.UIMessage, value); }
		}

		/// <summary>
		/// Occurs when an encounter start event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EncounterStart
		{
			add { Register( GameEvent.T.EncounterStart, value ); }
			remove { Unregister( GameEvent.T.EncounterStart, value ); }
		}

		/// <summary>
		/// Occurs when a scene start event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> SceneStart
		{
			add { Register(GameEvent.T.SceneStart, value); }
			remove { Unregister(GameEvent.T.SceneStart, value); }
		}

		/// <summary>
		/// Occurs when a scene end event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> SceneEnd
		{
			add { Register(GameEvent.T.SceneEnd, value); }
			remove { Unregister(GameEvent.T.SceneEnd, value); }
		}

		/// <summary>
		/// Occurs when a scene pause event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> ScenePause
		{
			add { Register(GameEvent.T.ScenePause, value); }
			remove { Unregister(GameEvent.T.ScenePause, value); }
		}

		/// <summary>
		/// Occurs when a scene resume event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> SceneResume
		{
			add { Register(GameEvent.T.SceneResume, value); }
			remove { Unregister(GameEvent.T.SceneResume, value); }
		}

		/// <summary>
		/// Occurs when a timer notify event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> TimerNotify
		{
			add { Register(GameEvent.T.TimerNotify, value); }
			remove { Unregister(GameEvent.T.TimerNotify, value); }
		}

		/// <summary>
		/// Occurs when a input detect event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> InputDetect
		{
			add { Register(GameEvent.T.InputDetect, value); }
			remove { Unregister(GameEvent.T.InputDetect, value); }
		}

		/// <summary> 
		/// Adds a flash timer to an enemy or player with health and starts it.
		/// </summary>
		///  <param name="source">the instance of the invoking entity</param>
		/// <param name="e">the event's type and additional information</param>
        private void AddFlash(object source, GameEvent e)
        {
            // Only sources implementing IHealth qualify; the cast below then assumes that source
            // is also a MonoBehaviour and throws InvalidCastException otherwise. A null source
            // throws on GetType.
            if (typeof(IHealth).IsAssignableFrom(source.GetType()))
            {
                var entity = (MonoBehaviour)source;
                if (entity.tag == "Enemy" || entity.tag == "Player")
                {
                    // At most one FlashTimer per object: a second flash while one is attached is
                    // ignored.
                    if (entity.gameObject.GetComponent<FlashTimer>() == null)
                    {
                        var flashTimer = entity.gameObject.AddComponent<FlashTimer>();
                        flashTimer.FlashStart(source, e);
                    }
                }
            }
            
        }

		private void ClearPath(object source, GameEvent e)
		{
			DoPath.Paths.Clear();
		}


		/// <summary>
		/// Unity's legacy per-load message; it raises SceneStart with the build index in the
		/// message, e.g. "Level Loaded: 3".
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
			OnEvent(this, new GameEvent( GameEvent.T.SceneStart, "Level Loaded: " + level ));
			Debug.Log(Time.time + ": Loaded Level " + level);
		}


		/// <summary>
		/// status true means the app lost focus; false means it came back.
		/// </summary>
		public void OnApplicationPause( bool status )
		{
			if ( status )
			{
				OnScenePause( this, new GameEvent( GameEvent.T.ScenePause, "Game Paused" ) );
			}
			else
			{
				// The type passed here is overwritten to SceneResume by OnSceneResume, so the
				// ScenePause value has no effect.
				OnSceneResume( this, new GameEvent( GameEvent.T.ScenePause, "Game Resumed" ) );
			}
		}

		#endregion

		/// <summary>
		/// Returns the last object tagged "Player" in the order Unity reports them; with none
		/// present Last() throws InvalidOperationException.
		/// </summary>
		public static GameObject Player
		{
			get
			{
				return GameObject.FindGameObjectsWithTag( "Player" ).ToList().Last();
			}
		}


        #region Scene Loading
        /// <summary>
        /// Actually loads the scene
        /// Note that this is async and will not block.
        /// </summary>
        /// <param name="level">the build index of the level to load</param>
        public void LoadLevel(int level)
        {
            // SceneEnd fires before the load call, so handlers such as ClearPath run while the old
            // scene is still loaded.
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadScene(level);
        }

        /// <summary>
        /// Actually loads the scene
        /// Note that this is async and will not block.
        /// </summary>
        /// <param name="level">the build index of the level to load</param>
        /// <param name="loadType">Single/Addititve loading</param>
        public void LoadLevel(int level, LoadEnum loadType)
        {
            // Casting LoadEnum to LoadSceneMode maps by number, not by name: Single = 0 and
            // Additive = 1 match Unity's LoadSceneMode values.
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadScene(level, (LoadSceneMode)loadType);
        }

        /// <summary>
        /// Actually loads the scene
        /// Note that this is async and will not block.
        /// </summary>
        /// <param name="level">the name of the scene to load</param>
        public void LoadLevel(string level)
        {
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadScene(level);
        }

        /// <summary>
        /// Actually loads the scene
        /// Note that this is async and will not block.
        /// </summary>
        /// <param name="level">the name of the scene to load</param>
        /// <param name="loadType">Single/Addititve loading</param>
        public void LoadLevel(string level, LoadEnum loadType)
        {
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadScene(level, (LoadSceneMode)loadType);
        }

        /// <summary>
        /// Actually asynchronously loads the scene.
        /// </summary>
        /// <param name="level">the build index of the level to load</param>
        public void LoadLevelAsync(int level)
        {
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            // The returned AsyncOperation is discarded, so the caller has no way to track progress
            // or completion.
            SceneManager.LoadSceneAsync(level);
        }

        /// <summary>
        /// Actually asynchronously loads the scene.
        /// </summary>
        /// <param name="level">the build index of the level to load</param>
        /// <param name="loadType">Single/Addititve loading</param>
        public void LoadLevelAsync(int level, LoadEnum loadType)
        {
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadSceneAsync(level, (LoadSceneMode)loadType);
        }

        /// <summary>
        /// Actually asynchronously loads the scene.
        /// </summary>
        /// <param name="level">the name of the scene to load</param>
        public void LoadLevelAsync(string level)
        {
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadSceneAsync(level);
        }

        /// <summary>
        /// Actually asynchronously loads the scene.
        /// </summary>
        /// <param name="level">the name of the scene to load</param>
        /// <param name="loadType">Single/Addititve loading</param>
        public void LoadLevelAsync(string level, LoadEnum loadType)
        {
            OnSceneEnd(this, new GameEvent("Load Level: " + level));
            SceneManager.LoadSceneAsync(level, (LoadSceneMode)loadType);
        }

        /// <summary>
        /// The values are cast directly to LoadSceneMode; changing them changes which load mode is
        /// requested.
        /// </summary>
        public enum LoadEnum
        {
            Additive = 1,
            Single = 0
        }
        #endregion
        #region event registration

        /// <summary>
        /// Registers an event handler for this instance.
        /// If you call Register twice with the same handler, it will be called twice
        /// </summary>
        /// <param name="eventType">Event type to listen for</param>
        /// <param name="handler">Name of the function</param>
        public void Register(GameEvent.T eventType, EventHandler<GameEvent> handler)
		{
			// Unlike EntityCore.Register, any event type is accepted, including Unknown.
			lock (eventHandlers)
			{
				if (!eventHandlers.ContainsKey(eventType))
				{
					eventHandlers.Add(eventType, null);
				}

				eventHandlers[eventType] += handler;
			}
		}

		/// <summary>
		/// Unregister an event handler for this instance.
		/// If you try to unregister twice with the same handler, it has no effect
		/// </summary>
		/// <param name="eventType">Event type to unregister from</param>
		/// <param name="handler">Handler to unregister</param>
		public void Unregister(GameEvent.T eventType, EventHandler<GameEvent> handler)
		{
			lock (eventHandlers)
			{
				if (!eventHandlers.ContainsKey(eventType))
				{
					return;
				}

				// Removing a handler that isn't registered is permitted, thus there's 
				// no worry about attempting to double-unregister as there is with +=
				eventHandlers[eventType] -= handler;
			}
		}

		/// <summary>
		/// Fire an event to this game core.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEvent(object source, GameEvent args)
		{
			// Handlers run under the lock, so a handler that calls ClearEvents swaps the
			// dictionary while this call still holds the old one's lock.
			lock (eventHandlers)
			{
				if (eventHandlers.ContainsKey(args.EventType))
				{
					if (eventHandlers[args.EventType] != null)
					{
						eventHandlers[args.EventType](source, args);
						// Logs only after all handlers have returned, and only when at least one
						// handler exists; unhandled events leave no log line.
						Debug.Log(Time.time + ": " + args.EventType + ", "  + args.Message);
					}
				}
			}
		}
        /// <summary>
        /// Removes all registered events from this game core
        /// </summary>
        public void ClearEvents()
        {
            // Replaces the dictionary rather than clearing it, which also drops the ClearPath
            // subscription made in the constructor.
            eventHandlers = new Dictionary<GameEvent.T, EventHandler<GameEvent>>();
        }
		/// <summary>
		/// Fire an entity death event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityDeath(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityDeath;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity destroy event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityDestroy(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityDestroy;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity spawn event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntitySpawn(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntitySpawn;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity fire event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityFire(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityFire;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity hit event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityHit(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityHit;
			OnEvent(source, args);
		}
		/// <summary>
		/// Fire an entity glance event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityGlance(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityGlance;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity damage event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityDamage(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityDamage;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity power up event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityPowerUp(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityPowerUp;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity health change event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityHealthChange(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityHealthChange;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity ammo change event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityAmmoChange(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityAmmoChange;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity collide event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityCollide(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityCollide;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity enter event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityEnter(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityEnter;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity exit event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityExit(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityExit;
			OnEvent(source, args);
		}
		/// <summary>
		/// Fire an entity experience change event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityEXPAdjust(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityEXPAdjust;
			OnEvent(source, args);
		}
		/// <summary>
		/// Fire an entity effect change event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityEffect(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EntityEffect;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a train start event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnTrainStart(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.TrainStart;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a train stop event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnTrainStop(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.TrainStop;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a train track switch event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnTrainTrackSwitch(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.TrainTrackSwitch;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a ui display event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnUIDisplay(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.UIDisplay;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a ui hide event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnUIHide(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.UIHide;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a ui score update event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnUIScoreUpdate(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.UIScoreUpdate;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a ui heart count update event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnUIHeartCountUpdate(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.UIHeartCountUpdate;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a ui spell count update event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnUISpellCountUpdate(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.UISpellCountUpdate;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a ui message event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnUIMessage(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.UIMessage;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an encounter Start event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEncounterStart(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.EncounterStart;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a scene start event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnSceneStart(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.SceneStart;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a scene pause event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnScenePause(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.ScenePause;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a scene end event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnSceneEnd(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.SceneEnd;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a scene resume event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnSceneResume(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.SceneResume;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire a timer notify event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnTimerNotify(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.TimerNotify;
			OnEvent(source, args);
		}

		/// <summary>
		/// Fire an input detect event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnInputDetect(object source, GameEvent args)
		{
			args.EventType = GameEvent.T.InputDetect;
			OnEvent(source, args);
		}

		#endregion
	}
}

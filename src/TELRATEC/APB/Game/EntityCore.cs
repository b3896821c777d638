using UnityEngine;
using System;
using System.Collections.Generic;

namespace TELRATEC.APB.Game
{
	/// <summary>
	/// This class handles the entity related events.
	/// </summary>
	public class EntityCore : MonoBehaviour
	{
		/// <summary>
		/// One delegate chain per event type; a key with a null chain means every handler for that
		/// type was removed.
		/// </summary>
		protected Dictionary<GameEvent.T, EventHandler<GameEvent>> eventHandlers = new Dictionary<GameEvent.T, EventHandler<GameEvent>>();

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityCore"/> class.
		/// </summary>
		public EntityCore()
		{
		}

		#endregion
		#region event declarations

		/// <summary>
		/// Occurs when an entity death event is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityDeath
		{
			// Every add and remove accessor routes through Register/Unregister, so subscribing
			// with += lands in the per-type dictionary rather than a compiler-generated field.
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
		/// Occurs when an entity experience adjust is triggered.
		/// </summary>
		public event EventHandler<GameEvent> EntityEXPAdjust
		{
			add { Register(GameEvent.T.EntityEXPAdjust, value); }
			remove { Unregister(GameEvent.T.EntityEXPAdjust, value); }
		}
		/// <summary>
		/// Occurs when an entity effect change is triggered
		/// </summary>
		public event EventHandler<GameEvent> EntityEffect
		{
			add { Register(GameEvent.T.EntityEffect, value); }
			remove { Unregister(GameEvent.T.EntityEffect, value); }
		}


		#endregion
		#region Unity event listeners

		/// <summary>
		/// The Unity callbacks below forward physics messages as entity events, tagged with this
		/// GameObject's tag as the message.
		/// </summary>
		private void OnCollisionEnter2D(Collision2D coll)
		{
			OnEvent(coll, new GameEvent(GameEvent.T.EntityCollide, tag));
		}

		/// <summary>
		/// OnControllerColliderHit is a 3D CharacterController callback; it is reported as an
		/// EntityHit, not as a collision.
		/// </summary>
		private void OnControllerColliderHit(ControllerColliderHit hit)
		{
			OnEvent(hit, new GameEvent(GameEvent.T.EntityHit, tag));
		}

		private void OnTriggerEnter2D(Collider2D coll)
		{
			OnEvent(coll, new GameEvent(GameEvent.T.EntityEnter, tag));
		}

		private void OnTriggerExit2D(Collider2D coll)
		{
			OnEvent(coll, new GameEvent(GameEvent.T.EntityExit, tag));
		}

		/// <summary>
		/// Fires EntityDestroy whenever this component is destroyed, including during scene
		/// unloads, so handlers may run while other objects are already gone.
		/// </summary>
		private void OnDestroy()
		{
			OnEvent(this, new GameEvent(GameEvent.T.EntityDestroy, tag));
		}

		#endregion
		#region event registration

		/// <summary>
		/// EntityShotChange and EntityPlayerEffect pass this check even though no event accessor or
		/// On* helper here exposes them; they can still be used through Register and OnEvent
		/// directly.
		/// </summary>
		private bool EventHasValidType(GameEvent.T eventType)
		{
			// Entity related types are valid.
			return (eventType == GameEvent.T.EntityDeath ||
					eventType == GameEvent.T.EntityDestroy ||
					eventType == GameEvent.T.EntitySpawn ||
					eventType == GameEvent.T.EntityFire ||
					eventType == GameEvent.T.EntityHit ||
					eventType == GameEvent.T.EntityGlance ||
					eventType == GameEvent.T.EntityDamage ||
					eventType == GameEvent.T.EntityPowerUp ||
					eventType == GameEvent.T.EntityHealthChange ||
					eventType == GameEvent.T.EntityAmmoChange ||
					eventType == GameEvent.T.EntityShotChange ||
					eventType == GameEvent.T.EntityCollide ||
					eventType == GameEvent.T.EntityEnter ||
					eventType == GameEvent.T.EntityExit ||
					eventType == GameEvent.T.EntityEXPAdjust ||
					eventType == GameEvent.T.EntityEffect ||
					eventType == GameEvent.T.EntityPlayerEffect);
		}

		/// <summary>
		/// Registers an event handler for this instance.
		/// If you call Register twice with the same handler, it will be called twice
		/// </summary>
		/// <param name="eventType">Event type to listen for</param>
		/// <param name="handler">Name of the function</param>
		public void Register(GameEvent.T eventType, EventHandler<GameEvent> handler)
		{
			// Non-entity types are rejected with a logged error instead of an exception, so the
			// call returns silently as far as the caller is concerned.
			if (!EventHasValidType(eventType))
			{
				Debug.LogError("Cannot register event of type " + eventType + " with EntityCore!");
				return;
			}

			lock (eventHandlers)
			{
				if (!eventHandlers.ContainsKey(eventType))
				{
					// Seeds the key with null so the += below combines onto an empty chain;
					// without it the indexer would throw KeyNotFoundException.
					eventHandlers.Add(eventType, null);
				}

				// Delegates combine without de-duplication, so the same handler registered twice
				// runs twice per event and needs two Unregister calls to remove.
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
			if (!EventHasValidType(eventType))
			{
				Debug.LogError("Cannot unregister event of type " + eventType + " from EntityCore!");
				return;
			}

			lock (eventHandlers)
			{
				// A type that was never registered has no key; returning keeps -= from throwing on
				// a missing key.
				if (!eventHandlers.ContainsKey(eventType))
				{
					return;
				}

				// Removing a handler that isn't registered is permitted, thus there's 
				// no worry about attempting to double-unregister as there is with +=
				eventHandlers[eventType] -= handler;
			}
		}

		#endregion
		#region Event Firing

		/// <summary>
		/// Fire an event to this object down to its components. Used internally.
		/// </summary>
		/// <param name="source">Source of the events</param>
		/// <param name="args">Params of the events</param>
		public void OnEvent(object source, GameEvent args)
		{
			// Raising a non-entity type here logs an error and is not forwarded to GameCore
			// either.
			if (!EventHasValidType(args.EventType))
			{
				Debug.LogError("Cannot send event of type " + args.EventType + " through EntityCore!");
				return;
			}

			// Handlers run while the lock is held; a handler that registers or unregisters on this
			// same object re-enters the lock on the same thread, which Monitor allows.
			lock (eventHandlers)
			{
				// If any handler throws, the rest of the chain and the GameCore forward are
				// skipped.
				if (eventHandlers.ContainsKey(args.EventType) && eventHandlers[args.EventType] != null)
				{
					eventHandlers[args.EventType](source, args);
				}
			}
			// Every entity event is passed on to the main core as well, handled here or not.
			Singleton<GameCore>.Instance.OnEvent(source, args);
		}

		/// <summary>
		/// Fire an entity death event. This ignores whatever event type as set in the args
		/// object and sets its own type.
		/// </summary>
		/// <param name="source">Source of the event</param>
		/// <param name="args">Event parameters</param>
		public void OnEntityDeath(object source, GameEvent args)
		{
			// The args object is mutated in place, so a caller that reuses one GameEvent across
			// calls sees its EventType overwritten.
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
		/// Fire an entity experience adjust event. This ignores whatever event type as set in the args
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

		#endregion
	}
}

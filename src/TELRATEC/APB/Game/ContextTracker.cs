/*
 * Tracks whether this entity is inside the object set as ContextBoundary, using the static
 * ContextEnter and ContextExit events of ContextMaster. When removeOnExit is set, leaving that
 * boundary raises EntityDeath on the entity's Core, then deactivates and destroys the object.
 * Listening stops on death, on removal and on destroy.
 */
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATEC.APB.Game
{
	[AddComponentMenu("APB/Misc Scripts/Context Tracker")]
	[RequireComponent(typeof(Rigidbody2D))]
    public class ContextTracker : EntityMonoBehaviour
    {

        public GameObject ContextBoundary;
        public bool removeOnExit = true;
        /// <summary>
        /// Starts true, so the entity counts as inside until an exit from its boundary arrives.
        /// </summary>
        private bool _inContext = true;

        public bool inContext { get { return _inContext; } }

        // Use this for initialization
        void Start()
        {
            startListen();
        }

        // ContextMaster's events are static and outlive this object: it stops listening however it
        // is destroyed.
        void OnDestroy()
        {
            stopListen();
        }

        private void startListen()
        {
            ContextMaster.ContextEnter += OnEnter;
            ContextMaster.ContextExit += OnExit;
            Core.Register(GameEvent.T.EntityDeath, OnDeath);
        }
        private void stopListen()
        {
            ContextMaster.ContextEnter -= OnEnter;
            ContextMaster.ContextExit -= OnExit;
            Core.Unregister(GameEvent.T.EntityDeath, OnDeath);
        }
        /// <summary>
        /// Every tracker receives every enter and exit, so both the source's GameObject and the
        /// target must match.
        /// </summary>
        public void OnEnter(MonoBehaviour source, GameObject target)
        {
            if (source.gameObject == ContextBoundary && gameObject == target)
            {
                _inContext = true;
            }
        }
        public void OnExit(MonoBehaviour source, GameObject target)
        {
            if (ContextBoundary == source.gameObject && gameObject == target)
            {
                _inContext = false;
                // Destroy takes effect later, so detaching and deactivating first keep further
                // events and updates from reaching this object in the meantime.
                if (removeOnExit)
                {
                    Core.OnEvent(this, new GameEvent(GameEvent.T.EntityDeath, "ContextExit:" + ContextBoundary.name));
                    stopListen();
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                }
            }
        }
        /// <summary>
        /// The entity's own death also stops listening, so a dead entity no longer reacts to
        /// boundary events.
        /// </summary>
        public void OnDeath(object source, GameEvent message)
        {
            stopListen();
        }
    }
}

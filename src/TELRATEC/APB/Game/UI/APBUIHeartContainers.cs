using UnityEngine;
using System.Collections.Generic;

namespace TELRATEC.APB.Game.UI {
    /// <summary>
    /// Shows one active GameObject per remaining heart, taken in list order from the hearts field.
    /// </summary>
    public class APBUIHeartContainers : MonoBehaviour {
        #region Game Event Functions
        void Start()
        {
            Setup();
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Sets up the APBUIHeartContainers.
        /// </summary>
        public void Setup()
        {
            //Get the hero player
            var player = GameCore.Player;
            var health = player.GetComponent<IHealth>();

            if (health != null)
            {
                health.EntityHealthChange += healthChangeListener;
                // Sets the starting count now, since the listener only reacts to later changes.
                Hearts = health.Hearts;
            }

            // Registers for respawn so the new player's health can be followed; both registrations
            // are removed at scene end.
            Singleton<GameCore>.Instance.Register(GameEvent.T.EntitySpawn, spawnListener);
            Singleton<GameCore>.Instance.Register(GameEvent.T.SceneEnd, sceneEndListener);
        }

        public void cleanUpScript()
        {
            Singleton<GameCore>.Instance.Unregister(GameEvent.T.EntitySpawn, spawnListener);
            Singleton<GameCore>.Instance.Unregister(GameEvent.T.SceneEnd, sceneEndListener);
        }

        public void sceneEndListener(object source, GameEvent message) { cleanUpScript(); }

        /// <summary>
        /// Health change listener. Listens to health change events and updates the count. 
        /// Right now we are making the assumption 
        /// that we have only one entity with health and its the player's heart count that we are changing. 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="message"></param>
        public void healthChangeListener(object source, GameEvent message) {
            // Casts straight to BasicHealth, so any other sender type throws here; the null check
            // only covers a null sender.
            var player = (BasicHealth)source;
            if (player != null) {
                Hearts = player.Hearts;
            }
        }

        public void spawnListener(object source, GameEvent message)
        {
            // Exact type match: a subclass of Respawn does not trigger rebinding.
            if (source.GetType() == typeof(Respawn))
            {
                var player = GameCore.Player;
                var health = player.GetComponent<IHealth>();

                if (health != null)
                {
                    health.EntityHealthChange += healthChangeListener;
                    Hearts = health.Hearts;
                }
            }
        }
        #endregion
        #region Hearts Count Wrapper
        /// <summary>
        /// The heart container objects
        /// </summary>
        public List<GameObject> hearts;
        /// <summary>
        /// Wrapping the hearts count in a setter.
        /// </summary>
        /// <value>The hearts.</value>
        public int Hearts { set { SetHearts(value); } }

        /// <summary>
        /// Sets the hearts directly.
        /// </summary>
        public void SetHearts(int n) {

            // Negative counts are clamped to 0, so every heart is hidden. Counts above
            // hearts.Count just show all of them.
            if (n < 0) {
                n = 0;
            }

            for (int i = 0; i < hearts.Count && i < n; i++) {
                hearts[i].SetActive(true);
            }

            for (int i = n; i < hearts.Count; i++) {
                hearts[i].SetActive(false);
            }
        }
        #endregion
    }
}

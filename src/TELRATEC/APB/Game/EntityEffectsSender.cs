using UnityEngine;

namespace TELRATEC.APB.Game
{
    public class EntityEffectsSender : EntityMonoBehaviour
    {
        /// <summary>
        /// This component must be setted on bullets and/or bombs only
        /// </summary>
        
        public string entityEffect;
        private bool isQuitting = false;

        void OnApplicationQuit()
        {

            // Objects are also destroyed on quit. The flag keeps that from raising effects or
            // reaching GameCore during shutdown.
            isQuitting = true;

        }

        /// <summary>
        /// The effect is broadcast when the bullet or bomb is destroyed, so it fires once per
        /// projectile.
        /// </summary>
        void OnDestroy()
        {
            if (this.enabled && !isQuitting)
            {
                Singleton<GameCore>.Instance.OnEntityEffect(this, new GameEvent(entityEffect));
                
            }
        }
    }
}

/*
 * Plays an entity's sounds through AudioGod: the start sound once in Start, and the hurt, glance
 * and death sounds from the entity's matching events. Only effects marked active are subscribed,
 * and a handler for the entity's destroy event removes those same subscriptions, itself included.
 * Each sound's volume and pitch are its own value times the master value, so 0.5 under a master of
 * 0.8 plays at 0.4 before AudioGod's own scaling.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Audio Scripts/Audio Entity")]
    [RequireComponent(typeof(EntityCore))]
    public class AudioEntity : MonoBehaviour
    {

        // Masters
        [Range(0.0f, 1.0f)]
        public float masterVolume = 1;
        [Range(0.0f, 1.0f)]
        public float masterPitch = 1;

        // Actual Sounds
        public AudioDetails startEffect = new AudioDetails();
        public AudioDetails hurtEffect = new AudioDetails();
        public AudioDetails glanceEffect = new AudioDetails();
        public AudioDetails deathEffect = new AudioDetails();

        // Use this for initialization
        void Start()
        {
            EntityCore entity = gameObject.GetEntityCore();

            if (startEffect.active)
            {
                startPlay();
            }

            if (hurtEffect.active)
            {
                entity.Register(GameEvent.T.EntityHit, hurtPlay);
            }

            if (glanceEffect.active)
            {
                entity.Register(GameEvent.T.EntityGlance, glancePlay);
            }

            if (deathEffect.active)
            {
                entity.Register(GameEvent.T.EntityDeath, deathPlay);
            }

            entity.Register(GameEvent.T.EntityDestroy, CleanUp);
        }

        void CleanUp(object sender, GameEvent e)
        {
            EntityCore entity = gameObject.GetEntityCore();
            // Reads the active flags again, so it removes exactly the handlers Start added only if
            // those flags have not changed since.
            if (hurtEffect.active)
            {
                entity.Unregister(GameEvent.T.EntityHit, hurtPlay);
            }

            if (glanceEffect.active)
            {
                entity.Unregister(GameEvent.T.EntityGlance, glancePlay);
            }

            if (deathEffect.active)
            {
                entity.Unregister(GameEvent.T.EntityDeath, deathPlay);
            }

            entity.Unregister(GameEvent.T.EntityDestroy, CleanUp);
        }

        public void startPlay()
        {
            AudioGod.PlayEffect(startEffect.index, transform, startEffect.volume * masterVolume, startEffect.pitch * masterPitch);
        }

        public void hurtPlay(object source, GameEvent message)
        {
            AudioGod.PlayEffect(hurtEffect.index, transform, hurtEffect.volume * masterVolume, hurtEffect.pitch * masterPitch);
        }

        public void glancePlay(object source, GameEvent message)
        {
            AudioGod.PlayEffect(glanceEffect.index, transform, glanceEffect.volume * masterVolume, glanceEffect.pitch * masterPitch);
        }

        public void deathPlay(object source, GameEvent message)
        {
            // Plays at a fixed point instead of as a child of this transform, so the sound is not
            // destroyed along with the entity.
            AudioGod.PlayEffect(deathEffect.index, transform.position, deathEffect.volume * masterVolume, deathEffect.pitch * masterPitch);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}

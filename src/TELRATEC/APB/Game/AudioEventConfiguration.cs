using UnityEngine;

namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Audio/AudioEventConfiguration")]
    public class AudioEventConfiguration : MonoBehaviour
    {
        /* ************************************** *
         * Public Variables
         * ************************************** */
        public GameEvent.T playEventType;   // Event type this object will respond to to trigger starting audio playback
        public string playEventMessage;     // GameEvent Message this object will respond to to trigger starting audio playback
        public GameEvent.T stopEventType;   // Event type this object will respond to to trigger stopping audio playback
        public string stopEventMessage;     // GameEvent Message this object will respond to to trigger stopping
        [FMODUnity.EventRef]
        public string fmodEvent;            // String that references the FMOD Event
        /// <summary>
        /// One-shot events fire and forget. Otherwise a single instance is kept so stop events can
        /// end it.
        /// </summary>
        public bool playOneshot = true;     // If False, we want an event instance

        public bool allowFadeout = true;    // Used to allow the event to fade out when we give it the Stop command

        /* ************************************** *
         * Private Variables
         * ************************************** */
        FMOD.Studio.System fmodStudioSystem = null;        // FMOD Studio System object
        FMOD.Studio.EventInstance fmodEventInstance = null;        // Event instance
        FMOD.Studio.EventDescription fmodEventDescription = null;        // Event description
        bool started = false;        // Set by Start, so each later enable sets up again what OnDisable let go

        void Start()
        {
        // only bother with the event and stop if necessary:
            if (!playOneshot)
            {
                fmodStudioSystem = FMODUnity.RuntimeManager.StudioSystem;
                fmodStudioSystem.getEvent(fmodEvent, out fmodEventDescription);
                fmodEventDescription.createInstance(out fmodEventInstance);
            }
            register();
            started = true;
        }

        void OnEnable()
        {
            if (started)
            {
                Start();
            }
        }

        void OnDisable()
        {
            unregister();
            if(!playOneshot)
            {
                fmodEventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                fmodEventInstance.release();
            }
        }

        public void startPlayback(System.Object source, GameEvent message)
        {
            // Substring match, so an empty playEventMessage accepts every message of that type.
            if(!message.Message.Contains(playEventMessage))
            {
                return;
            }
            Debug.Log("Triggered playback of '" + fmodEvent + "' due to event of type " + message.EventType + " with message '" + message.Message + "'");
            if(playOneshot)
                FMODUnity.RuntimeManager.PlayOneShot(fmodEvent);
            else
                fmodEventInstance.start();
        }

        public void stopPlayback(System.Object source, GameEvent message)
        {
            if (!message.Message.Contains(stopEventMessage))
            {
                return;
            }
            Debug.Log("Stopping playback of '" + fmodEvent + "' due to event of type " + message.EventType + " with message '" + message.Message + "'");
            // Only reached when not in one-shot mode, since stopPlayback is registered only then.
            fmodEventInstance.stop(allowFadeout ? FMOD.Studio.STOP_MODE.ALLOWFADEOUT : FMOD.Studio.STOP_MODE.IMMEDIATE);
        }

        void register()
        {
            EntityCore entity = gameObject.GetEntityCore();
            // Entity event types go to this object's EntityCore and all others to the global
            // GameCore.
            if (isEntityEvent(playEventType))
            {
                entity.Register(playEventType, startPlayback);
            }
            else
            {
                Singleton<GameCore>.Instance.Register(playEventType, startPlayback);
            }
            if(!playOneshot)
            {
                if (isEntityEvent(stopEventType))
                {
                    entity.Register(stopEventType, stopPlayback);
                }
                else
                {
                    Singleton<GameCore>.Instance.Register(stopEventType, stopPlayback);
                }
            }
        }

        void unregister()
        {
            EntityCore entity = gameObject.GetEntityCore();
            if (isEntityEvent(playEventType))
            {
                entity.Unregister(playEventType, startPlayback);
            }
            else
            {
                Singleton<GameCore>.Instance.Unregister(playEventType, startPlayback);
            }
            if(!playOneshot)
            {
                if (isEntityEvent(stopEventType))
                {
                    entity.Unregister(stopEventType, stopPlayback);
                }
                else
                {
                    Singleton<GameCore>.Instance.Unregister(stopEventType, stopPlayback);
                }
            }
        }

        /// <summary>
        /// Must list every entity-scoped event type, or its handlers would be sent to GameCore
        /// instead.
        /// </summary>
        bool isEntityEvent(GameEvent.T eventType)
        {
        return (eventType == GameEvent.T.EntityDeath || eventType == GameEvent.T.EntityDestroy || eventType == GameEvent.T.EntitySpawn
            || eventType == GameEvent.T.EntityFire || eventType == GameEvent.T.EntityHit || eventType == GameEvent.T.EntityGlance
            || eventType == GameEvent.T.EntityDamage || eventType == GameEvent.T.EntityPowerUp || eventType == GameEvent.T.EntityHealthChange
            || eventType == GameEvent.T.EntityAmmoChange || eventType == GameEvent.T.EntityCollide || eventType == GameEvent.T.EntityEnter
            || eventType == GameEvent.T.EntityExit);
        }
    }
}

/*
 * Destroys its object when a Timer on this object sends a TimerNotify event whose message equals
 * timer_tag. The handler is registered with the global core only while the component is enabled.
 * deathListener drops both registrations when this entity's core reports an EntityDeath.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [RequireComponent(typeof(Timer))]
    public class TimedDeath : EntityMonoBehaviour
    {
        public string timer_tag;

        public void OnEnable()
        {
            GameCore.Instance.Register(GameEvent.T.TimerNotify, AttemptDeath);
        }

        public void OnDisable()
        {
            GameCore.Instance.Unregister(GameEvent.T.TimerNotify, AttemptDeath);
        }

        public void Start()
        {
            Core.Register(GameEvent.T.EntityDeath, deathListener);
        }

        private void AttemptDeath(object source, GameEvent message)
        {
            if (!message.Message.Equals(timer_tag)) { return; }
            foreach (Timer tim in gameObject.GetComponents<Timer>())
            {
                // The check needs an exact type match plus identity. Only a Timer on this same
                // object counts, so another object's timer with the same tag is ignored.
                if (source.GetType() == typeof(Timer) && source == tim)
                {
                    Die();
                    break;
                }
            }
        }

        // If something else removes the host object, clean this up
        public void deathListener(object source, GameEvent message)
        {
            GameCore.Instance.Unregister(GameEvent.T.TimerNotify, AttemptDeath);
            Core.Unregister(GameEvent.T.EntityDeath, deathListener);
        }

        private void Die()
        {
            // EntityDeath is posted before Destroy, which Unity defers to the end of the frame.
            Core.OnEvent(this,new GameEvent(GameEvent.T.EntityDeath, "TimedDeath killed " + gameObject.name));
            Destroy(gameObject);
        }
    }
}

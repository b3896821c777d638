/*
 * Applies timed status effects to an entity when the game core raises effect events. Collisions
 * and trigger contacts add objects that carry an EntityEffectsSender to hitBy. An effect event is
 * acted on only if its sender's object is in that set, and the entry is removed when it is.
 * SetEffect stores the speed from before the effect and installs an updater delegate, which
 * FixedUpdate runs on each physics step. Freeze and Slow count down from 3 s and then restore the
 * speed and colour and switch back to Normal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATEC.APB.Game
{
    public class EntityEffects : EntityMonoBehaviour
    {
        public enum Effect
        {
            Normal,
            Freeze,
            Slow,
            Burning
        }

        

        /// <summary>
        /// Starts as Normal, the enum's zero value, so the first SetEffect stores the current motor
        /// speed.
        /// </summary>
        public Effect currentEffect;
        public delegate void EffectUpdater();
        /// <summary>
        /// The action run on each physics step for the active effect; null means nothing runs.
        /// </summary>
        public EffectUpdater updater;

        private float effectTimer;
        private float cachedSpeed;
        // The effect projectiles that have touched this entity; only their effects apply to it.
        private HashSet<GameObject> hitBy = new HashSet<GameObject>();

        
        void Start()
        {
            Singleton<GameCore>.Instance.EntityEffect += EvaluateMessage;
        }

        void OnDestroy()
        {
            // Pairs with the subscription in Start, so the core's event stops calling this
            // component once it is destroyed.
            Singleton<GameCore>.Instance.EntityEffect -= EvaluateMessage;
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.gameObject.GetComponent<EntityEffectsSender>() != null)
            {
                // The set ignores duplicates, so repeated contacts by one projectile still allow
                // only one effect.
                hitBy.Add(coll.gameObject);
            }
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.gameObject.GetComponent<EntityEffectsSender>() != null)
            {
                hitBy.Add(coll.gameObject);
            }
        }

        /// <summary>
        /// The message strings must match the effect names exactly, case included. Any other text
        /// only logs an error. An effect whose projectile never touched this entity is not applied.
        /// </summary>
        private void EvaluateMessage(object sender, GameEvent e)
        {
            // The sender is cast to Component, so any other sender type throws; removing the entry
            // means each recorded projectile can trigger this entity only once.
            if (!hitBy.Remove(((Component)sender).gameObject))
            {
                return;
            }
            switch(e.Message)
            {
                case "Freeze":
                    SetEffect(Effect.Freeze);
                    break;
                case "Burning":
                    SetEffect(Effect.Burning);
                    break;
                case "Slow":
                    SetEffect(Effect.Slow);
                    break;
                default:
                    Debug.LogError("No effect applied. Please chech the spelling on the Effects Sender component");
                    break;
            }
        }

        private void SetEffect(Effect eft)
        {
            // The speed from before the effect is kept once; one that replaces Freeze or Slow keeps
            // the speed from before it.
            if (currentEffect != Effect.Freeze && currentEffect != Effect.Slow)
            {
                cachedSpeed = this.motor.speed;
            }
            // Example: at speed 5, Freeze stores 5 and sets 0; a Slow before the Freeze ends keeps
            // the stored 5 and sets 100; when the Slow ends, the speed goes back to 5.
            switch(eft)
            {
                case Effect.Normal:
                    // When reached from Freeze or Slow, currentEffect is still that effect, so the
                    // stored speed is not overwritten here.
                    currentEffect = Effect.Normal;
                    updater = null;
                    break;
                case Effect.Freeze:
                    currentEffect = Effect.Freeze;
                    this.effectTimer = 3f;
                    updater = new EffectUpdater(Freeze);
                    break;
                case Effect.Burning:
                    currentEffect = Effect.Burning;
                    // Burning leaves the speed alone, so one that replaces Freeze or Slow gives it
                    // back.
                    this.motor.speed = cachedSpeed;
                    this.effectTimer = 0;
                    updater = new EffectUpdater(Burn);
                    break;
                case Effect.Slow:
                    currentEffect = Effect.Slow;
                    // Slow lasts 3 s, as Freeze does.
                    this.effectTimer = 3f;
                    updater = new EffectUpdater(Slow);
                    break;
            }
        }

        private void Slow()
        {
            Debug.Log("PK SLOW?!");
            SpriteRenderer sm = this.GetComponent<SpriteRenderer>();
            sm.color = Color.grey;
            // Slow sets a fixed speed of 100 on each step instead of scaling the stored speed.
            this.motor.speed = 100f;
            // The timer drops by the fixed step on each call; with a 0.02 s step, 3 s lasts about
            // 150 steps before it goes negative.
            this.effectTimer -= Time.fixedDeltaTime;
            if(this.effectTimer < 0)
            {
                this.motor.speed = cachedSpeed;
                sm.color = Color.white;
                SetEffect(Effect.Normal);
            }
        }

        private void Burn()
        {
            Debug.Log("PK FIRE!");
        }

        private void Freeze()
        {
            Debug.Log("PK FREEZE!");
            SpriteRenderer sm = this.GetComponent<SpriteRenderer>();
            
            sm.color = Color.cyan;
            // The speed is forced to 0 on every step, so any other change to it during the freeze
            // is overwritten.
            this.motor.speed = 0f;
            this.effectTimer -= Time.fixedDeltaTime;
            if (this.effectTimer < 0)
            {
                this.motor.speed = cachedSpeed;
                sm.color = Color.white;
                SetEffect(Effect.Normal);
            }
        }



        private void FixedUpdate()
        {
            if(updater != null)
            {
                // Freeze or Slow may call SetEffect(Normal) during this call, which clears the
                // updater for the next step.
                this.updater();
            }
        }
    }
}

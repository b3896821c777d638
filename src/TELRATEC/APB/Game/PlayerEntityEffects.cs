/*
 * Drives timed status effects on a player entity. Collision and effect-message events are mapped
 * to an Effect through SetEffect, which installs one method as the updater that FixedUpdate calls
 * on every physics step. Each updater changes speed, sprite color, collider or particle emission
 * and counts effectTimer down. On expiry it calls SetEffect(Normal), and Normal then keeps
 * reapplying the neutral state. Start must run before events arrive, since the updaters use the
 * component fields it fills.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    public class PlayerEntityEffects : EntityMonoBehaviour
    {
        private ParticleSystem particles;
        private SpriteRenderer sprite;
        private Collider2D coll;
        public Effect currentEffect;

        /// <summary>
        /// Seconds left in a timed effect; each Freeze, Slow or DamageCoolDown step subtracts
        /// Time.fixedDeltaTime.
        /// </summary>
        private float effectTimer = 0.0f;
        private float cachedSpeed = 0.0f;
        /// <summary>
        /// Only Charging messages change this, so one message starts Charging and the next returns
        /// to Normal.
        /// </summary>
        private bool isCharging = false;
        /// <summary>
        /// Emission ramp value for Charging, kept across calls; SetEffect does not reset it when
        /// Charging restarts.
        /// </summary>
        private float partEmRate = 0.0f;

        // Use this for initialization
        private void Start()
        {
            // gets
            particles = GetComponent<ParticleSystem>();
            // GetComponent returns null when a component is absent, and the updaters use these
            // fields without checks.
            coll = GetComponent<Collider2D>();
            sprite = GetComponent<SpriteRenderer>();

            // registers
            Core.Register(GameEvent.T.EntityCollide, EvaluateSource);
            Core.Register(GameEvent.T.EntityPlayerEffect, EvaluateMessage);
        }

        private void EvaluateMessage(object sender, GameEvent e)
        {
            // Matching is exact and case-sensitive on the message string; any other text logs an
            // error and changes no effect.
            switch (e.Message)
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
                case "Charging":
                    if (isCharging == false)
                    {
                        SetEffect(Effect.Charging);
                        isCharging = true;
                    }
                    else if (isCharging == true)
                    {
                        SetEffect(Effect.Normal);
                        isCharging = false;
                    }
                    break;
                default:
                    Debug.LogError("No effect applied. Please chech the spelling on the Effects Sender component");
                break;
            }
        }

        /// <summary>
        /// Only Collision2D senders with the "Enemy" or "Boss" tag start the hit cooldown; other
        /// senders are ignored.
        /// </summary>
        private void EvaluateSource(object sender, GameEvent e)
        {
            // Logs the sender's type on every collision event, including events that apply no
            // effect.
            Debug.Log(sender.GetType().ToString());
            // damage test
            if (sender.GetType() == typeof(Collision2D))
            {
                Collision2D collision = (Collision2D)sender;
                if ((collision.gameObject.tag == "Enemy") || (collision.gameObject.tag == "Boss"))
                {
                    SetEffect(Effect.DamageCooldown);
                }
            }
        }

        /// <summary>
        /// Timers are seconds counted down by fixedDeltaTime, so Freeze and Slow last about 3 s and
        /// DamageCooldown about 5 s. Burning starts at 0.
        /// </summary>
        private void SetEffect(Effect eft)
        {
            // The speed from before the effect is kept once; one that replaces Freeze or Slow keeps
            // the speed from before it.
            if (currentEffect != Effect.Freeze && currentEffect != Effect.Slow)
            {
                // Example: speed 250, then Freeze sets it to 0; a Slow message while frozen leaves
                // cachedSpeed at 250, so Slow's expiry restores 250 rather than 0.
                cachedSpeed = motor.speed;
            }
            switch (eft)
            {
                case Effect.Normal:
                    currentEffect = Effect.Normal;
                    updater = Normal;
                    break;
                case Effect.Freeze:
                    currentEffect = Effect.Freeze;
                    // With a 0.02 s fixed step, 3.0 lasts about 150 steps before the timer drops
                    // below zero.
                    effectTimer = 3.0f;
                    updater = Freeze;
                    break;
                case Effect.Burning:
                    currentEffect = Effect.Burning;
                    // Burn has no countdown, so Burning lasts until another message or collision
                    // replaces it.
                    effectTimer = 0.0f;
                    updater = Burn;
                    break;
                case Effect.Slow:
                    currentEffect = Effect.Slow;
                    effectTimer = 3.0f;
                    updater = Slow;
                    break;
                case Effect.Charging:
                    currentEffect = Effect.Charging;
                    // Play is called here because the Charging updater only adjusts the emission
                    // rate and never starts the system.
                    particles.Play();
                    updater = Charging;
                    break;
                case Effect.DamageCooldown:
                    currentEffect = Effect.DamageCooldown;
                    effectTimer = 5.0f;
                    updater = DamageCoolDown;
                    break;
            }
        }

        // effects
        private void Normal()
        {
            // particles
            ParticleSystem.MinMaxCurve rate = particles.emission.rate;
            // MinMaxCurve is a struct copy, so it is handed back to the emission module.
            rate.constant = 0.0f;
            // Normal stays the updater once chosen, so these resets repeat on every fixed step
            // until another effect replaces it.
            var emission = particles.emission;
            emission.rate = rate;
            particles.Stop();

            // no color
            sprite.color = Color.white;

            // no collider problems
            coll.enabled = true;

            // timer
            effectTimer = 0.0f;
        }

        private void Slow()
        {
            // temps
            SpriteRenderer spriteMod = GetComponent<SpriteRenderer>();

            // change
            spriteMod.color = Color.grey;
            // Speed and grey color are reapplied every step, overriding any other change to
            // motor.speed while Slow lasts.
            motor.speed = 100;

            // timer
            effectTimer -= Time.fixedDeltaTime;
            // The timer has to fall below zero, not just reach it, so expiry comes one step after
            // the nominal duration.
            if (effectTimer < 0)
            {
                // restore
                motor.speed = cachedSpeed;
                spriteMod.color = Color.white;

                // normal
                SetEffect(Effect.Normal);
            }

            // particles
            if (particles.isPlaying)
            {
                particles.Stop();
            }
        }

        private void Burn()
        {
            if (particles.isPlaying)
            {
                particles.Stop();
            }
        }

        private void Freeze()
        {
            // temps
            SpriteRenderer spriteMod = GetComponent<SpriteRenderer>();

            // change
            spriteMod.color = Color.cyan;
            // Speed is held at 0 on every step; on expiry cachedSpeed, not the current speed, is
            // put back.
            motor.speed = 0;

            // timer check
            effectTimer -= Time.fixedDeltaTime;
            if (effectTimer < 0)
            {
                // restore
                motor.speed = cachedSpeed;

                // normal
                SetEffect(Effect.Normal);
            }

            // particles
            if (particles.isPlaying)
            {
                particles.Stop();
            }
        }

        private void Charging()
        {
            // var
            ParticleSystem.MinMaxCurve rate = particles.emission.rate;
            // These writes go to a struct copy, handed back below as in Normal.
            rate.mode = ParticleSystemCurveMode.Constant;
            rate.constantMax = 100.0f;
            rate.constantMin = 0.0f;

            // increase
            if (partEmRate <= 100)
            {
                // Trace from 0: each step adds 1, reaching 101 after 101 steps; the next step
                // resets the counter to 0 while the copied rate stays 101, and the step after
                // writes 1.
                partEmRate++;
                rate.constant = partEmRate;
            }
            else
            {
                partEmRate = 0.0f;
            }
            // Without handing the copy back, the rate changes above would not reach the particle
            // system.
            var emission = particles.emission;
            emission.rate = rate;
        }

        private void DamageCoolDown()
        {
            // particles
            if (particles.isPlaying)
            {
                particles.Stop();
            }

            // hit color
            sprite.color = new Color(255, 255, 255, 120);

            // collider stop
            coll.enabled = false;

            // timer check
            effectTimer -= Time.fixedDeltaTime;
            // On expiry the collider stays off until the first Normal step turns it back on.
            if (effectTimer < 0)
            {
                coll.enabled = false;
                // normal
                SetEffect(Effect.Normal);
            }
        }

        public enum Effect
        {
            Normal,
            Freeze,
            Slow,
            Burning,
            Charging,
            DamageCooldown
        }

        // delegates
        public delegate void EffectUpdater();
        public EffectUpdater updater;

        // updater
        private void FixedUpdate()
        {
            // The updater is null until the first SetEffect call, so nothing runs before any event
            // arrives.
            if (updater != null)
            {
                updater();
            }
        }
    }
}

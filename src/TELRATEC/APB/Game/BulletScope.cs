using UnityEngine;

namespace TELRATEC.APB.Game
{
    // I really should put one more layer of validation to ensure the thing is actually a bullet and not
    // some random while it's in the objective layer
    public class BulletScope : MonoBehaviour
    {
        //public signals on when something should be enabled or disabled
        //also any additional functionalities

        //warning unity lacks the self reference for static variables, hence breaking up static to subsection
        public enum hook
        {
            /// <summary>
            /// RenderStop acts when the renderer is no longer seen by any camera. DurationEnd acts
            /// Duration seconds after Start.
            /// </summary>
            RenderStop,
            DurationEnd,
            None
        }

        /// <summary>
        /// Defaults to RenderStop, the first enum value.
        /// </summary>
        public hook disableHook;
        public hook destroyHook = hook.DurationEnd;
        public float Duration = 3; // In seconds

        float startTime;
        bool timerStop;

        // Where signal must be 'started' and as early as possible
        public void Start()
        {
            // Scaled game time, so a zero timeScale freezes the countdown.
            startTime = Time.time;
        }

        // Track timer duration in Update
        public void Update()
        {
            // timerStop ensures TimerEnd runs only once if the object survives.
            if (!timerStop && Time.time - startTime >= this.Duration)
            {
                timerStop = true;
                // Main entry point for duration end
                TimerEnd();
            }
        }

        /// <summary>
        /// Called only when a Renderer is on this object. The scene view camera also counts as a
        /// viewer.
        /// </summary>
        public void OnBecameInvisible()
        {
            // Main entry point for rendering stop. Note that rendering starts immediately in some systems
            if (disableHook == hook.RenderStop)
            {
                foreach (Collider2D bCollider in gameObject.GetComponents<Collider2D>())
                {
                    bCollider.enabled = false;
                }
                foreach (BoxCollider2D bCollider in gameObject.GetComponents<BoxCollider2D>())
                {
                    bCollider.enabled = false;
                }
                foreach (CircleCollider2D bCollider in gameObject.GetComponents<CircleCollider2D>())
                {
                    bCollider.enabled = false;
                }
            }

            if (destroyHook == hook.RenderStop)
            {
                Destroy(gameObject);
            }
        }

        // Main functionality to check on which signal to use
        public void TimerEnd()
        {
            
            // Disabling the colliders keeps the object visible but unable to hit anything until it
            // is destroyed.
            if (disableHook == hook.DurationEnd)
            {
                foreach (Collider2D bCollider in gameObject.GetComponents<Collider2D>())
                {
                    bCollider.enabled = false;
                }
                foreach (BoxCollider2D bCollider in gameObject.GetComponents<BoxCollider2D>())
                {
                    bCollider.enabled = false;
                }
                foreach (CircleCollider2D bCollider in gameObject.GetComponents<CircleCollider2D>())
                {
                    bCollider.enabled = false;
                }
            }

            if (destroyHook == hook.DurationEnd)
            {
                Destroy(gameObject);
            }
        }
    }
}

using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /// <summary>
    ///     Class that contains the Behaviour of the Beehive.
    /// </summary>
    public class BeehiveAi : BasicBehaviour
    {
        /// <summary>
        ///     Enum representing the states of the enemy.
        /// </summary>
        public enum enemyStates
        {
            healthy,
            damaged,
            critical
        }

        private Animator anim;

        /// <summary>
        ///     Function for starting every variable.
        /// </summary>
        private void Start()
        {
            // Expects an Animator on this object; damaged and critical states use it.
            anim = GetComponent<Animator>();
        }

        /// <summary>
        ///     Function for changing the state of the Beehive.
        /// </summary>
        private void StateChange(enemyStates eState)
        {
            switch (eState)
            {
                // Healthy sets no trigger, so the animator keeps whatever state it already shows.
                case enemyStates.healthy:
                    break;
                case enemyStates.damaged:
                    anim.SetTrigger("Damaged");
                    break;
                case enemyStates.critical:
                    anim.SetTrigger("Critical");
                    break;
            }
        }

        private void FixedUpdate()
        {
            HealthStateChanger();
        }


        /// <summary>
        /// Method that will change the style of the Beehive based on its health.
        /// </summary>
        private void HealthStateChanger()
        {
            // The cast keeps the division fractional: 3 of 8 hearts gives 0.375, which is
            // critical, while 6 of 8 gives exactly 0.75, still damaged.
            float healthPercent = (float)health.Hearts / health.HeartsMax;
            if (healthPercent <= 0.40f)
                StateChange(enemyStates.critical);
            else if (healthPercent <= 0.75f)
                StateChange(enemyStates.damaged);
            else
                StateChange(enemyStates.healthy);
        }

    }
}

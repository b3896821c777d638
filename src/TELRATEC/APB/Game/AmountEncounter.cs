/*
 * Counts deaths announced through GameCore's EntityDeath event whose sender is a Component tagged
 * "Enemy", and reports "encounterSuccess" once the count reaches amountRequired. activateEncounter
 * resets the count and subscribes, Update checks the goal every frame while the encounter is
 * active, and deactivateEncounter unsubscribes and hides the object.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Won once amountRequired enemies (objects tagged "Enemy") have died while it is active.
    /// </summary>
    public class AmountEncounter : AbstractEncounter
    {
        public successDirection successDir;
        public failureDirection failureDir;
        public int amountRequired;
        public int enemiesKilled;

        protected bool encounterActive;

        public override void activateEncounter()
        {
            enemiesKilled = 0;
            encounterActive = true;
            Singleton<GameCore>.Instance.EntityDeath += CountKill;
        }

        public override void deactivateEncounter()
        {
            encounterActive = false;
            Singleton<GameCore>.Instance.EntityDeath -= CountKill;
            gameObject.SetActive(false);
        }

        void CountKill(object sender, GameEvent e)
        {
            var source = sender as Component;
            // Senders that are not Components, or carry another tag, are not counted.
            if (source != null && source.tag == "Enemy")
            {
                enemiesKilled++;
            }
        }

        public override void checkVictoryCondition()
        {
            // With amountRequired 0 the first active Update already wins; clearing the flag keeps
            // Update from reporting a second time.
            if (enemiesKilled >= amountRequired)
            {
                encounterActive = false;
                ReportResult("encounterSuccess");
            }
        }

        void Update()
        {
            if (encounterActive)
            {
                checkVictoryCondition();
            }
        }
    }
}

/*
 * Reports "encounterSuccess" on the first EntityPowerUp event raised while active, whatever item
 * or sender caused it; deactivating unsubscribes and hides the object.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Won when an item is picked up (an EntityPowerUp event) while it is active.
    /// </summary>
    public class ItemEncounter : AbstractEncounter
    {
        bool encounterActive;

        public override void activateEncounter()
        {
            encounterActive = true;
            Singleton<GameCore>.Instance.EntityPowerUp += ItemTaken;
        }

        public override void deactivateEncounter()
        {
            encounterActive = false;
            Singleton<GameCore>.Instance.EntityPowerUp -= ItemTaken;
            gameObject.SetActive(false);
        }

        void ItemTaken(object sender, GameEvent e)
        {
            checkVictoryCondition();
        }

        public override void checkVictoryCondition()
        {
            // The flag is cleared before reporting, so later pickups report nothing.
            if (encounterActive)
            {
                encounterActive = false;
                ReportResult("encounterSuccess");
            }
        }
    }
}

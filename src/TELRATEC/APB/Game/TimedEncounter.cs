/*
 * Adds a countdown to the kill count: each active frame subtracts the frame time from timeLeft,
 * and when it reaches zero short of the goal the encounter reports "encounterFailure".
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// An amount encounter against the clock: lost when timeLimit seconds run out first.
    /// </summary>
    public class TimedEncounter : AmountEncounter
    {
        public float timeLimit;
        public float timeLeft;

        public override void activateEncounter()
        {
            // The clock is reset on each activation, before the base class resets the count and
            // subscribes.
            timeLeft = timeLimit;
            base.activateEncounter();
        }

        public override void checkVictoryCondition()
        {
            // Reaching the goal on the frame time runs out still wins: with 3 of 3 kills the else
            // branch reports success.
            if (timeLeft <= 0f && enemiesKilled < amountRequired)
            {
                encounterActive = false;
                ReportResult("encounterFailure");
            }
            else
            {
                base.checkVictoryCondition();
            }
        }

        void Update()
        {
            if (encounterActive)
            {
                timeLeft -= Time.deltaTime;
                checkVictoryCondition();
            }
        }
    }
}

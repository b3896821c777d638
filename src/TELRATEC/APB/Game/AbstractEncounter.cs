using UnityEngine;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Base of the encounters the train stops for: like BossEncounter, an encounter starts when a
    /// TrainStop event carries its startMessage, and then raises EncounterStart.
    /// </summary>
    public abstract class AbstractEncounter : MonoBehaviour
    {
        public string startMessage;

        public abstract void activateEncounter();
        public abstract void deactivateEncounter();
        public abstract void checkVictoryCondition();

        void Awake()
        {
            Singleton<GameCore>.Instance.TrainStop += EvaluateMessage;
        }

        void EvaluateMessage(object sender, GameEvent args)
        {
            if (args.Message == startMessage)
            {
                activateEncounter();
                Singleton<GameCore>.Instance.OnEncounterStart(this, new GameEvent("EncounterStart"));
            }
        }

        void OnDestroy()
        {
            Singleton<GameCore>.Instance.TrainStop -= EvaluateMessage;
        }

        /// <summary>
        /// Tells the encounter UI the result: "encounterSuccess" or "encounterFailure".
        /// </summary>
        protected void ReportResult(string message)
        {
            Singleton<GameCore>.Instance.OnUIMessage(this, new GameEvent(message));
        }
    }
}

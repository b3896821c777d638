using UnityEngine;
using TELRATEC.APB.Game.UI;
using UnityEngine.Events;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Starts a boss fight when a TrainStop event carries startMessage, then ends it once the boss
    /// has no hearts left.
    /// </summary>
    public class BossEncounter : MonoBehaviour, IEncounter
    {
        private bool encounterActive;
        public string startMessage;
        public BasicHealth BossHealth;
        public APBUITopBar topBar;
        public UnityEvent StartEncounter;
        public UnityEvent BossDefeated; 




        // Use this for initialization
        void Start()
        {
            Singleton<GameCore>.Instance.TrainStop += EvaluateMessage;
            topBar = GameObject.Find("UITopBar").GetComponent<APBUITopBar>();
        }

        void EvaluateMessage(object sender, GameEvent args)
        {
            if (args.Message == startMessage)
            {
                //Invoke BossEncounter method on StartEncounter game event.
                activateEncounter();
            }
            else
            {
                // Any other stop message disables this component, which stops the victory check in
                // Update.
                this.enabled = false;
            }
        }

        //This method actually sets the encounter into action. After the train has stopped
        //the code checks for the start message, then invokes the encounter to begin.
        //encounterActive turns on the victory check.
        public void activateEncounter()
        {
            this.enabled = true;

            encounterActive = true;
            // The top bar starts tracking the boss health before the start event goes out.
            topBar.WatchHealth(BossHealth);
            //Pass BossDefeated from input buildscript
            Singleton<GameCore>.Instance.EncounterSuccess = BossDefeated;
            // EncounterSuccess is set before the start event, so listeners to that event see this
            // boss's defeat handler.
            Singleton<GameCore>.Instance.OnEncounterStart(this, new GameEvent("EncounterStart"));
            StartEncounter.Invoke();
        }

        //Checks the BossHealth Script of our boss enemy, when the boss hearts
        //hit less then or equal to 0 We invoke EncounterSuccess and end the encounter.
        public virtual bool checkVictoryCondition()
        {
                // Zero or fewer hearts counts as defeat. After that, deactivateEncounter clears
                // encounterActive, so success fires only once.
                if (BossHealth.Hearts <= 0)
                {
                    Debug.Log("Player succeeded");
                    Singleton<GameCore>.Instance.EncounterSuccess.Invoke();
                    deactivateEncounter();
                    return true;
                }
           
            return false;
        }

        //Destorys the Encounter.
        public void deactivateEncounter()
        {
            Debug.Log("deactivateEncounter");
            this.enabled = false;
            encounterActive = false;
            foreach (Transform child in transform)
            {
                if (child != null)
                {
                    child.gameObject.SetActive(false);
                }
            }
            // Unsubscribing twice, here and in OnDestroy, is harmless because removing an absent
            // handler does nothing.
            Singleton<GameCore>.Instance.TrainStop -= EvaluateMessage;
            // Destroy runs at the end of the frame, so the rest of this call still executes.
            Destroy(this.gameObject);
        }

        void Update()
        {

            if (encounterActive)
            {
                checkVictoryCondition();
            }

        }

        public void OnDestroy()
        {
            Singleton<GameCore>.Instance.TrainStop -= EvaluateMessage;
        }
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATEC.APB.Game
{
    //This is the simplest encounter possible, we use it to allow for a clean transition
    //from one level to the next, or to have a informational screen display for some time
    //before advancing.

    public class AutoPassEncounter : AbstractEncounter
    {
        public string completeMessage;

        bool encounterActive = false;

        public override void activateEncounter()
        {
            encounterActive = true;
        }

        public override void deactivateEncounter()
        {
            encounterActive = false;
        }

        /// <summary>
        /// Succeeds as soon as the encounter is active. Since Update calls this every frame, the
        /// event is sent again each frame until deactivated.
        /// </summary>
        public override void checkVictoryCondition()
        {
            if(encounterActive)
            {
                // completeMessage goes out as the event message, so listeners can tell encounters
                // apart.
                Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.EncounterSuccess, completeMessage));
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
            {
            checkVictoryCondition();
        }
    }
}

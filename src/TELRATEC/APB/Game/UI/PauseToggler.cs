/*
 * Pauses and resumes the game each time the game core raises InputDetect. It shows or hides the
 * pause menu, sets Time.timeScale to 0 or 1 and tells the game core the pause state. While paused,
 * Update loads TitleScene on the second select press. The menu fields are typed as Object and
 * cast, so they must hold GameObjects.
 */
using UnityEngine;
using TELRATEC.APB.Game.UI;
namespace TELRATEC.APB.Game.UI
{
    public class PauseToggler : MonoBehaviour
    {
        private bool isPaused;
        public Object pauseMenu;
        public Object pauseMenuMain;
        public Object mainUI;
        private int titleloadButtonPresses;
        private float lastSelectValue;
        private IInputController input;
        // Use this for initialization
        void Awake()
        {
            // Fetched in Awake, so it is ready before the first Update.
            input = Singleton<InputController>.Instance;
        }
        void Start()
        {
            Singleton<GameCore>.Instance.InputDetect += TogglePause;
        }
        void InitPause()
        {
            ((GameObject)pauseMenu).SetActive(false);
            ((GameObject)pauseMenu).transform.localScale = Vector3.one;            
        }
        // Update is called once per frame
        void Update()
        {
            // Counts each press of select while paused (the frame its value turns to 1), so a
            // second press loads the title.
            float selectValue = input.GetValue(InputCodes.ActionSelect);
            // Update still runs at timeScale 0, so select is read while paused.
            if (isPaused && selectValue == 1f && lastSelectValue != 1f)
            {
                titleloadButtonPresses++;
            }
            lastSelectValue = selectValue;
            if( titleloadButtonPresses >= 2 )
            {
                titleloadButtonPresses = 0;
                Singleton<GameCore>.Instance.LoadLevel( "TitleScene" );
            }
        }
        void OnDestroy()
        {
            // Restores normal time if the object is destroyed while paused, so the next scene does
            // not start frozen.
            isPaused = false;
            ((GameObject)pauseMenu).SetActive(false);
            Time.timeScale = 1;
            Singleton<GameCore>.Instance.InputDetect -= TogglePause;
        }

        public void TogglePause(object source, GameEvent args)
        {
            if (isPaused)
            {
                isPaused = false;
                // Unpausing clears the count, so one press before a pause and one during the next
                // do not add up.
                titleloadButtonPresses = 0;
                // Submenus are hidden and the main pause page is re-enabled, so the next pause
                // opens on the main page.
                foreach (Transform child in ((GameObject)pauseMenu).transform)
                {
                    child.gameObject.SetActive(false);
                }
                ((GameObject)pauseMenuMain).SetActive(true);
                ((GameObject)pauseMenu).SetActive(false);
                Time.timeScale = 1;
                Singleton<GameCore>.Instance.OnApplicationPause(false);
            }
            else
            {
                isPaused = true;
                ((GameObject)pauseMenu).SetActive(true);
                Time.timeScale = 0;
                Singleton<GameCore>.Instance.OnApplicationPause(true);
            }
        }
    }
}

/*
 * Finds the HUD child widgets and routes GameCore UI events to them. Display and hide messages
 * move the top bar, and a spell count update refreshes the spell widget. A RespawnPlayer spawn
 * message drops every subscription and adds it again, and SceneEnd removes all of them.
 */
using UnityEngine;
using TELRATEC.APB.Game.Prototype;

namespace TELRATEC.APB.Game.UI {
    public class APBUIHub : MonoBehaviour {
        #region Private Fields
        APBUITopBar topBar;
        APBUIHeartContainers hearts;
        APBUISpellScript spell;
        APBUIEncounter encounter;
        #endregion

        #region Game Events
        void Start()
        {
            InitializeUI();
        }
        #endregion

        #region Game Events Functions
        void InitializeUI()
        {
            // Each widget is looked up among this object's children, and by Unity's default only
            // among active ones, so the widgets must sit under this object.
            topBar = this.gameObject.GetComponentInChildren<APBUITopBar>();
            hearts = this.gameObject.GetComponentInChildren<APBUIHeartContainers>();
            spell = this.gameObject.GetComponentInChildren<APBUISpellScript>();
            encounter = this.gameObject.GetComponentInChildren<APBUIEncounter>();


            var gameCore = GameCore.Instance;
            gameCore.UIDisplay += TopBarDisplay;
            gameCore.UIHide += TopBarHide;
            gameCore.UIHeartCountUpdate += UpdateHearts;
            gameCore.UISpellCountUpdate += UpdateSpellCount;
            gameCore.SceneEnd += sceneEndListener;
            gameCore.EntitySpawn += ReInitializeUI;
            
        }

        /// <summary>
        /// Unsubscribing before InitializeUI keeps each handler attached once; without it, every
        /// respawn would add another copy and each event would run the handler once per copy.
        /// </summary>
        void ReInitializeUI(object sender, GameEvent args)
        {
            if(args.Message == "RespawnPlayer")
            {
                CleanUpUI();
                InitializeUI();
            }
        }

        public void sceneEndListener(object source, GameEvent message) { CleanUpUI(); }

        void CleanUpUI()
        {
            var gameCore = GameCore.Instance;
            gameCore.UIDisplay -= TopBarDisplay;
            gameCore.UIHide -= TopBarHide;
            gameCore.UIHeartCountUpdate -= UpdateHearts;
            gameCore.UISpellCountUpdate -= UpdateSpellCount;
            gameCore.SceneEnd -= sceneEndListener;
            gameCore.EntitySpawn -= ReInitializeUI;
        }

        void TopBarHide(object source, GameEvent message)
        {
            topBar.Hide();
        }

        void TopBarDisplay(object source, GameEvent message)
        {
            // The message text becomes the bar's label before the bar slides into view.
            topBar.Content = message.Message.ToString();
            topBar.Display();
        }

        void UpdateHearts(object source, GameEvent message)
        {
            if (source.GetType() == typeof(MonoBehaviour))
            {
                MonoBehaviour me = (MonoBehaviour)source;
                if(me.gameObject.tag == "Player")
                {
                }
            }
        }

        void UpdateSpellCount(object source, GameEvent message)
        {
            spell.UpdateSpellInfo();
        }
        #endregion

        #region Private Methods

        #endregion
    }
}

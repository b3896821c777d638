/*
 * Shows or hides this menu's GameObject through Active and raises a MenuEvent for each change.
 * Each event runs the menu's own handlers first and logs any exception they throw. It then
 * forwards to the MenuCore singleton, which uses these calls to keep its list of active menus. On
 * Awake the menu hides itself, survives scene loads and registers with MenuCore.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATEC.APB.Menu
{
    public class Menu : MonoBehaviour
    {
        /// <summary>
        /// This is the key in MenuCore's dictionary, so two menus with the same name make
        /// Dictionary.Add throw.
        /// </summary>
        public string MenuName;
        bool firstStart;

        public bool Active
        {
            get { return gameObject.activeSelf; }

            set 
            { 
                gameObject.SetActive(value);
                if (value)
                {
                    MenuEvent menuEvent = new MenuEvent(this.name + " set to active", this);
                    OnMenuActivated(this, menuEvent);
                }
                else
                {
                    MenuEvent menuEvent = new MenuEvent(this.name + " set to inactive", this);
                    OnMenuDeactivated(this, menuEvent);
                }
            }
        }

        public EventHandler<MenuEvent> MenuActivated;
        public EventHandler<MenuEvent> MenuDeactivated;

        /// <summary>
        /// Called when the menu is added to the core
        /// </summary>
        void Awake()
        {
            if (!firstStart)
            {
                // The menu is hidden before it registers, so MenuCore finds it missing from
                // ActiveMenus and leaves the list unchanged; MenuCore.Add may then reopen it.
                Active = false;
                firstStart = true;
                DontDestroyOnLoad(gameObject);
            }

            Singleton<MenuCore>.Instance.Add(this);
        }

        public void OnMenuActivated(object source, MenuEvent e)
        {
            if (MenuActivated != null)
            {
                try
                {
                    MenuActivated(source, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError(Time.time + ": MenuActivated Exception, " + ex.Message);
                }
            }
			
			// This runs even after a handler throws, so MenuCore's active list still follows the
			// GameObject.
			Singleton<MenuCore>.Instance.OnMenuActivated(source, e);
        }

        public void OnMenuDeactivated(object source, MenuEvent e)
        {
            if (MenuDeactivated != null)
            {
                try
                {
                    MenuDeactivated(source, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError(Time.time + ": MenuDeactivated Exception, " + ex.Message);
                }
            }
			
			Singleton<MenuCore>.Instance.OnMenuDeactivated(source, e);
        }

    }
}

using System;
using System.Collections.Generic;
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATEC.APB.Menu
{
    /// <summary>
    /// This is a Singleton class for the MenuCore. This class is in charge of managing what menu
    /// is active or inactive accross all menu scenes. As well as loading and activating/deactivating
    /// menus.
    /// </summary>
    public class MenuCore : Singleton<MenuCore>
    {
        public List<string> ActiveOnCreation = new List<string>();


        /// <summary>
        /// MenuScenes is a list of all the different menu scenes, which will be additively
        /// loaded at the creation of the MenuCore instance.
        /// </summary>
        [SerializeField] List<string> MenuScenes = new List<string>();
        public Dictionary<string, Menu> Menus = new Dictionary<string, Menu>();

        /// <summary>
        /// ActiveMenus is a list of what menus are currently active.
        /// </summary>
        private List<Menu> activeMenus = new List<Menu>();
        public List<Menu> ActiveMenus
        {
            get { return activeMenus; }
        }

        /// <summary>
        /// Start is called on the frame when a script is enabled just before
        /// any of the Update methods is called the first time.
        /// </summary>
        void Start()
        {
            // Kept across scene loads along with each menu, which calls DontDestroyOnLoad in its
            // own Awake.
            DontDestroyOnLoad(this);

            // The core subscribes to its own events, which is how ActiveMenus is kept in step with
            // each menu's Active setter.
            this.MenuActivated += new System.EventHandler<GameEvent>(MenuActivatedHandler);
            this.MenuDeactivated += new System.EventHandler<GameEvent>(MenuDeactivatedHandler);

            // Scene loading is asynchronous, so menus register later through Menu.Awake and not
            // during this call.
            LoadScenes();
        }

        void OnDestroy()
        {
            // This destroys only the Menu components; their GameObjects stay in place.
            foreach (Menu menu in Menus.Values)
            {
                Destroy(menu);
            }
            // Removing a freshly created delegate still works, because delegates for the same
            // method on the same target compare as equal.
            this.MenuActivated -= new System.EventHandler<GameEvent>(MenuActivatedHandler);
            this.MenuDeactivated -= new System.EventHandler<GameEvent>(MenuDeactivatedHandler);
            base.OnDestroy();
        }

        /// <summary>
        /// LoadScenes takes scenes in the editable MenuScenes list and additively
        /// loads them. 
        /// </summary>
        void LoadScenes()
        {
            foreach (string scene in MenuScenes)
            {
                Add(scene);
            }
        }
        
        /// <summary>
        /// Event Handler for when a menu is activated. It adds the menu
        /// to the ActiveMenus list.
        /// </summary>
        /// <param name="source">The object that created the event.</param>
        /// <param name="e">The event that was created -- should be the relevant menu.</param>
        private void MenuActivatedHandler(object source, GameEvent e)
        {
            // An exact type check, so a subclass of Menu raising the event is not tracked in
            // ActiveMenus.
            if (source.GetType() == typeof(Menu))
            {
                Menu menu = (Menu)source;
                // Guards against duplicates, since the Active setter raises an event even when the
                // menu is already active.
                if (!ActiveMenus.Contains(menu))
                {
                    ActiveMenus.Add(menu);
                }
            }
        }

        /// <summary>
        /// Event Handler for when a menu is deactivated. It removes the menu
        /// from the ActiveMenus list.
        /// </summary>
        /// <param name="source">The object that created the event.</param>
        /// <param name="e">The event that was created -- should be the relevant menu.</param>
        private void MenuDeactivatedHandler(object source, GameEvent e)
        {
            if (source.GetType() == typeof(Menu))
            {
                Menu menu = (Menu)source;
                if (ActiveMenus.Contains(menu))
                {
                    ActiveMenus.Remove(menu);
                }
            }
        }

        #region Event Handlers
        /// <summary>
        /// Event handler for the MenuActivated event.
        /// </summary>
        public event EventHandler<GameEvent> MenuActivated;

        /// <summary>
        /// Event Handler for the MenuDeactived event.
        /// </summary>
        public event EventHandler<GameEvent> MenuDeactivated;

        /// <summary>
        /// Event Handler for the MenuAdded event.
        /// </summary>
        public event EventHandler<GameEvent> MenuAdded;

        /// <summary>
        /// Event Handler for the MenuRemoved event.
        /// </summary>
        public event EventHandler<GameEvent> MenuRemoved;
        #endregion

        #region Core Methods.
        /// <summary>
        /// Adds a Menu to the Core. OnMenuAdded will be called.
        /// </summary>
        /// <param name="menu">The Menu to be added to the Core.</param>
        public void Add(Menu menu)
        {
            // Dictionary.Add throws on a duplicate MenuName, so two menus with the same name
            // cannot both register.
            Menus.Add(menu.MenuName, menu);
            OnMenuAdded(this, new GameEvent("Menu Added: " + menu.MenuName));

            // Opened beside the menus already open, so every listed name stays open.
            if (ActiveOnCreation.Contains(menu.MenuName))
            {
                Activate(menu.MenuName, false);
            }
        }

        /// <summary>
        /// Loads a scene additively given the name of the scene
        /// </summary>
        /// <param name="menuName">The name of the scene to load</param>
        public void Add(string menuName)
        {
            // The string overload loads a scene; the Menu objects in that scene register
            // themselves once they wake.
            GameCore gameCore = Singleton<GameCore>.Instance;
            gameCore.LoadLevelAsync(menuName, GameCore.LoadEnum.Additive);
        }

        /// <summary>
        /// Removes a Menu from the Core, if the Menu exists. OnMenuRemoved will be called.
        /// </summary>
        /// <param name="menu">The Name of the Menu to be removed from the Core.</param>
        public void Remove(string menuName)
        {
            // It is safe to call Deactivate without checking if the menu exists,
            // Deactivate does it's own checks.
            Deactivate(menuName);

            // Once Deactived we can remove it.
            Menus.Remove(menuName);
            // Raised even when no menu had that name, since Deactivate only logs a warning and
            // Dictionary.Remove ignores missing keys.
            OnMenuRemoved(this, new GameEvent("Menu Removed: " + menuName));
        }

        /// <summary>
        /// Removes a Menu from the Core, if the Menu exists. OnMenuRemoved will be called.
        /// </summary>
        /// <param name="menu">The Menu to be removed from the Core.</param>
        public void Remove(Menu menu)
        {
            // It is safe to call Deactivate without checking if the menu exists,
            // Deactivate does it's own checks.
            Deactivate(menu.MenuName);

            // Once Deactived we can remove it.
            Menus.Remove(menu.MenuName);
            OnMenuRemoved(this, new GameEvent("Menu Removed: " + menu.MenuName));
        }

        /// <summary>
        /// Use this method to activate a menu, this is the prefered way to 
        /// activate a specific Menu. All other active menus are deactivated
        /// while your chosen menu is activated. To keep them open, use the other
        /// overloaded method Activate(string menuName, bool closeOthers) and pass in false.
        /// </summary>
        /// <param name="menuName">The name of the menu to be activated within the Core.</param>
        public void Activate(string menuName)
        {
            if (Menus.ContainsKey(menuName))
            {
                // A copy is iterated because each deactivation removes the menu from ActiveMenus
                // through the handler.
                foreach (Menu menu in new List<Menu>(ActiveMenus))
                {
                    menu.Active = false;
                }
                // If the chosen menu was already open, it is closed and then reopened, so
                // listeners get both events.
                Menus[menuName].Active = true;
            }
            else
            {
                Debug.LogWarning("Menu could not be found to be activated");
            }
        }

        /// <summary>
        /// Use this method to activate a menu, the ability to deactivate other menus
        /// while you activate the given menu is provided with the closeOthers parameter.
        /// </summary>
        /// <param name="menuName">The name of the menu to be activated within the Core.</param>
        /// <param name="closeOthers">Whether or not to close the other active menus.</param>
        public void Activate(string menuName, bool closeOthers)
        {
            if (Menus.ContainsKey(menuName))
            {
                if (closeOthers)
                {
                    foreach (Menu menu in new List<Menu>(ActiveMenus))
                    {
                        menu.Active = false;
                    }
                }
                Menus[menuName].Active = true;
            }
            else
            {
                Debug.LogWarning("Menu could not be found to be activated");
            }
        }

        /// <summary>
        /// Use this method to deactivate a given menu. This method is rarely used, 
        /// for the most part, all of your menus will transision into others via Activate.
        /// </summary>
        /// <param name="menuName">The name of the menu to deactivate</param>
        public void Deactivate(string menuName)
        {
            if (Menus.ContainsKey(menuName))
            {
                Menus[menuName].Active = false;
            }
            else
            {
                Debug.LogWarning("Menu could not be found to be deactivated");
            }
        }

        /// <summary>
        /// Use this method to deactivate all menus.
        /// </summary>
        public void DeactivateAll()
        {
            // Every registered menu is set inactive and raises an event, including menus that were
            // already closed.
            foreach(Menu menu in Menus.Values)
            {
                menu.Active = false;
            }
        }
        #endregion

        #region Event Calls

        /// <summary>
        /// Called when a menu is activated, fires off the event handler MenuActivated.
        /// </summary>
        /// <param name="source">The object that created the event.</param>
        /// <param name="e">The event that was created -- should be the relevant display.</param>
        public void OnMenuActivated(object source, GameEvent e)
        {
            // Listener exceptions are logged so the message log and later listeners after this
            // call still run.
            if (MenuActivated != null)
            {
                try
                {
                    MenuActivated(source, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError(Time.time + ": Menu Activated Event Exception: " + ex.Message);
                }
            }

            Debug.Log(Time.time + ": MenuActivated, " + e.Message);
        }

        /// <summary>
        /// Called when a menu is deactivated, fires off the event handler MenuDeactivated.
        /// </summary>
        /// <param name="source">The object that created the event.</param>
        /// <param name="e">The event that was created -- should be the relevant display.</param>
        public void OnMenuDeactivated(object source, GameEvent e)
        {
            if (MenuDeactivated != null)
            {
                try
                {
                    MenuDeactivated(source, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError(Time.time + ": Menu Deactivated Event Exception: " + ex.Message);
                }
            }

			Debug.Log(Time.time + ": MenuDeactivated, " + e.Message);
        }

        /// <summary>
        /// Called when a menu is added, fires off the event handler MenuAdded.
        /// </summary>
        /// <param name="source">The object that created the event.</param>
        /// <param name="e">The event that was created -- should be the relevant display.</param>
        public void OnMenuAdded(object source, GameEvent e)
        {
            if (MenuAdded != null)
            {
                try
                {
                    MenuAdded(source, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError(Time.time + ": Menu Added Event Exception: " + ex.Message);
                }
            }

			Debug.Log(Time.time + ": MenuAdded, " + e.Message);
        }

        /// <summary>
        /// Called when a menu is removed, fires off the event handler MenuRemoved.
        /// </summary>
        /// <param name="source">The object that created the event.</param>
        /// <param name="e">The event that was created -- should be the relevant display.</param>
        public void OnMenuRemoved(object source, GameEvent e)
        {
            if (MenuRemoved != null)
            {
                try
                {
                    MenuRemoved(source, e);
                }
                catch (Exception ex)
                {
                    Debug.LogError(Time.time + ": Menu Removed Event Exception: " + ex.Message);
                }
            }

            Debug.Log(Time.time + ": MenuRemoved, " + e.Message);
        }


        #endregion
    }
}

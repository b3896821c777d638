/*
 * A singleton holding a list of menu scene names and a map from string key to IMenu, both public
 * and empty at first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace TELRATEC.APB.Game.UI
{
    public class MenuManager : Singleton<MenuManager>
    {
        public List<string> MenuSceneList = new List<string>();
        public Dictionary<string, IMenu> MenuDictionary = new Dictionary<string, IMenu>();
    }
}

/*
 * Menu contract of three paired calls: activate/deactivate, display/hide, start/end control.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.UI
{
    public interface IMenu
    {
        void ActivateMenu();
        void DeactivateMenu();

        void DisplayMenu();
        void HideMenu();

        void StartControl();
        void EndControl();
    }
}

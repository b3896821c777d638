using UnityEngine;

namespace TELRATEC.APB.Menu
{
    /// <summary>
    /// This is the shared contract for all menus, and Back is the only behaviour every menu must
    /// provide.
    /// </summary>
    public interface IMenuController
    {
        //We can add here button events that be default of all menus.
        
        void Back();
    }
}

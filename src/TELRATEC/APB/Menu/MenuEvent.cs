using TELRATEC.APB.Game;

namespace TELRATEC.APB.Menu
{
    /// <summary>
    /// Passed as GameEvent through the core's events, so listeners must cast it to read menu or
    /// button.
    /// </summary>
    public class MenuEvent : GameEvent
    {
        public Menu menu;
        public IButton button;

        /// <summary>
        /// Custom event data class that inherits from GameEvent
        /// for event propagation from a MenuCore Event
        /// </summary>
        /// <param name="message">A message associated with the event.</param>
        /// <param name="menu">The menu Associated with the event.</param>
        /// <param name="button">The button associated with the event.</param>
        public MenuEvent(string message, Menu menu = null, IButton button = null)
            : base(message)
        {
            // Both default to null; the Menu setter fills only menu, so button is null for
            // activation events.
            this.menu = menu;
            this.button = button;
        }
    }
}

/*
 * Base for menu buttons. Subclasses supply the Blur, Click, Focus, Press and Release actions. The
 * IButton methods here only build a matching GameEvent of type EntityFire and do not raise it.
 */
using System;
using TELRATEC.APB.Game;
using UnityEngine;

namespace TELRATEC.APB.Menu
{
    /// <summary>
    /// Button base class.  Provides skeleton implementation to allow
    /// specific buttons to extend the ranges of events.
    /// </summary>
    internal abstract class AbstractButton : MonoBehaviour, IButton
    {
        /// <summary>
        /// Each name, lowercased, becomes the event message, so OnBlur yields "blur" and OnRelease
        /// yields "release".
        /// </summary>
        private enum ButtonAction
        {
            Blur,
            Click,
            Focus,
            Press,
            Release
        }

        /// <summary>
        /// Subclasses decide what each action does; nothing in this class calls these methods.
        /// </summary>
        public abstract void Blur();

        public abstract void Click();

        public abstract void Focus();

        public abstract void Press();

        public abstract void Release();

        #region IButton implementation

        public GameEvent OnBlur()
        {
            return new GameEvent(GameEvent.T.EntityFire, ButtonAction.Blur.ToString().ToLowerInvariant());
        }

        public GameEvent OnClick()
        {
            return new GameEvent(GameEvent.T.EntityFire, ButtonAction.Click.ToString().ToLowerInvariant());
        }

        public GameEvent OnFocus()
        {
            return new GameEvent(GameEvent.T.EntityFire, ButtonAction.Focus.ToString().ToLowerInvariant());
        }

        public GameEvent OnPress()
        {
            return new GameEvent(GameEvent.T.EntityFire, ButtonAction.Press.ToString().ToLowerInvariant());
        }

        public GameEvent OnRelease()
        {
            return new GameEvent(GameEvent.T.EntityFire, ButtonAction.Release.ToString().ToLowerInvariant());
        }

        #endregion IButton implementation
    }
}

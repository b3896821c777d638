/*
 * Button contract of five actions (click, focus, blur, press, release), each matched by a method
 * returning that action's GameEvent.
 */
using UnityEngine;

using Game = TELRATEC.APB.Game;

namespace TELRATEC.APB.Menu
{
    public interface IButton
    {
        void Click();
        void Focus();
        void Blur();
        void Press();
        void Release();

        //Events

        Game.GameEvent OnClick();
        Game.GameEvent OnFocus();
        Game.GameEvent OnBlur();
        Game.GameEvent OnPress();
        Game.GameEvent OnRelease();
    } 
}

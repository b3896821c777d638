/*
 * Maps keyboard keys onto the shared physical input codes, and those onto game actions. The
 * constructor fills _KeyMap: Z, X, C and S become buttons One to Four, Return and Escape become
 * Ten and Eleven, and the arrows become the four d-pad directions. PostProcess then turns the
 * d-pad buttons into axes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATEC.APB.Game
{
    public class GenericKeyboardController : PhysicalInputController
    {
        /// <summary>
        /// Layout names only the two d-pad axes, not the four direction buttons that the arrows
        /// set, so movement depends on PostProcess deriving those axes.
        /// </summary>
        public static Dictionary<PhysicalInputCode, InputCodes> Layout = new Dictionary<PhysicalInputCode, InputCodes>
            {
                {PhysicalInputCode.One, InputCodes.ActionPrimary},
                {PhysicalInputCode.Two, InputCodes.ActionSecondary},
                {PhysicalInputCode.Three, InputCodes.ActionTertiary},
                {PhysicalInputCode.Four, InputCodes.ActionQuaternary},
                
                {PhysicalInputCode.Ten, InputCodes.ActionStart},
                {PhysicalInputCode.Eleven, InputCodes.ActionSelect},
                
                {PhysicalInputCode.DPadHorizontal, InputCodes.ActionMoveHorizontal},
                {PhysicalInputCode.DPadVertical, InputCodes.ActionMoveVertical},
            };

        public GenericKeyboardController()
        {
            // S, not V, fills the fourth action slot.
            _KeyMap[KeyCode.Z] = PhysicalInputCode.One;
            _KeyMap[KeyCode.X] = PhysicalInputCode.Two;
            _KeyMap[KeyCode.C] = PhysicalInputCode.Three;
            _KeyMap[KeyCode.S] = PhysicalInputCode.Four;

            _KeyMap[KeyCode.Return] = PhysicalInputCode.Ten;
            _KeyMap[KeyCode.Escape] = PhysicalInputCode.Eleven;
            
            _KeyMap[KeyCode.UpArrow] = PhysicalInputCode.DPadUp;
            _KeyMap[KeyCode.DownArrow] = PhysicalInputCode.DPadDown;
            _KeyMap[KeyCode.LeftArrow] = PhysicalInputCode.DPadLeft;
            _KeyMap[KeyCode.RightArrow] = PhysicalInputCode.DPadRight;
        }

        protected override void PostProcess()
        {
            DPadButtonsToAxes();
        }
    }
}

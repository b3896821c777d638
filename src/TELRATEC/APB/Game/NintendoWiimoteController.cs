/*
 * Maps a Wiimote with Nunchuk, read as joystick joynumber, onto physical codes and game actions.
 * The constructor binds joystick buttons 0 to 8 and axes 1 to 4. Layout sends both the d-pad and
 * the Nunchuk stick to movement, and C and Z to the same actions as One and Two. PostProcess runs
 * DPadAxesToButtons and then negates two axes.
 */
using System.Collections.Generic;

namespace TELRATEC.APB.Game
{
    public class NintendoWiimoteController : PhysicalInputController
    {
        /// <summary>
        /// Several codes share one action here, so either the d-pad or the stick can drive
        /// movement. Minus and Plus are bound in the constructor but have no entry, so they map to
        /// no action.
        /// </summary>
        public static Dictionary<PhysicalInputCode, InputCodes> Layout = new Dictionary<PhysicalInputCode, InputCodes>
            {
                {PhysicalInputCode.DPadHorizontal, InputCodes.ActionMoveHorizontal},
                {PhysicalInputCode.DPadVertical, InputCodes.ActionMoveVertical},
                {PhysicalInputCode.A, InputCodes.ActionPrimary},
                {PhysicalInputCode.B, InputCodes.ActionSecondary},
                {PhysicalInputCode.One, InputCodes.ActionTertiary},
                {PhysicalInputCode.Two, InputCodes.ActionQuaternary},
                {PhysicalInputCode.Home, InputCodes.ActionStart},
                {PhysicalInputCode.C, InputCodes.ActionTertiary},
                {PhysicalInputCode.Z, InputCodes.ActionQuaternary},
                {PhysicalInputCode.StickNunchukHorizontal, InputCodes.ActionMoveHorizontal},
                {PhysicalInputCode.StickNunchukVertical, InputCodes.ActionMoveVertical},
            };
        
        public NintendoWiimoteController(int joynumber)
        {
            assignJoystickKeycode(joynumber, 0, PhysicalInputCode.A);
            assignJoystickKeycode(joynumber, 1, PhysicalInputCode.B);
            assignJoystickKeycode(joynumber, 2, PhysicalInputCode.C);
            assignJoystickKeycode(joynumber, 3, PhysicalInputCode.Z);
            assignJoystickKeycode(joynumber, 4, PhysicalInputCode.Minus);
            assignJoystickKeycode(joynumber, 5, PhysicalInputCode.Plus);
            assignJoystickKeycode(joynumber, 6, PhysicalInputCode.Home);
            assignJoystickKeycode(joynumber, 7, PhysicalInputCode.One);
            assignJoystickKeycode(joynumber, 8, PhysicalInputCode.Two);

            assignJoystickAxis(joynumber, 1, PhysicalInputCode.DPadHorizontal);
            assignJoystickAxis(joynumber, 2, PhysicalInputCode.DPadVertical);
            
            assignJoystickAxis(joynumber, 3, PhysicalInputCode.StickNunchukHorizontal);
            assignJoystickAxis(joynumber, 4, PhysicalInputCode.StickNunchukVertical);
        }

        protected override void PostProcess()
        {
            // DPadAxesToButtons runs before the negation below, so it reads the raw DPadHorizontal
            // value.
            DPadAxesToButtons();
            // Only these two axes are negated; a raw value of 1 becomes -1.
            _AxisWorking[PhysicalInputCode.DPadHorizontal] *= -1f;
            _AxisWorking[PhysicalInputCode.StickNunchukVertical] *= -1f;
        }
    }
}

/*
 * Debug readout for input. It takes the last physical controller from the input singleton and
 * finds the child Text components named InputChanged and InputPhysical. It then hooks handlers
 * onto the Changed, Pressed and Released tables for six action codes. Changed records the latest
 * logical value for each code, and Pressed and Released log to the console. Each frame, Update
 * writes the recorded logical values and the controller's current hardware values into the two
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATEC.APB.Game
{
    public class AxisPeek : MonoBehaviour
    {
        private PhysicalInputController controller;
        private IInputController input;

        private Text textChanged;
        private Text textPhysical;

        private Dictionary< InputCodes, float > values
            = new Dictionary< InputCodes, float >();
        private Dictionary< PhysicalInputCode, float > phys_values
            = new Dictionary< PhysicalInputCode, float >();

        void Start()
        {
            input = Singleton<InputController>.Instance;
            // This picks the last controller in the list, so an empty list throws here.
            controller = input.PhysicalControllers[input.PhysicalControllers.Count - 1];

            // A Text whose name matches neither is ignored; if nothing matches, that field stays
            // null and its Update step skips writing.
            foreach( Text text in this.gameObject.GetComponentsInChildren(typeof(Text)) )
            {
                if( text.name == "InputChanged" ) textChanged = text;
                else if( text.name == "InputPhysical" ) textPhysical = text;
            }

            // Each Add combines its handler with those already registered for the code, so the
            // readout can watch beside other listeners such as the player.
            Add( input.Changed, InputCodes.ActionPrimary, Changed );
            Add( input.Changed, InputCodes.ActionSecondary, Changed );
            Add( input.Changed, InputCodes.ActionTertiary, Changed );
            Add( input.Changed, InputCodes.ActionQuaternary, Changed );
            Add( input.Changed, InputCodes.ActionMoveHorizontal, Changed );
            Add( input.Changed, InputCodes.ActionMoveVertical, Changed );
            Add( input.Pressed, InputCodes.ActionPrimary, Pressed );
            Add( input.Pressed, InputCodes.ActionSecondary, Pressed );
            Add( input.Pressed, InputCodes.ActionTertiary, Pressed );
            Add( input.Pressed, InputCodes.ActionQuaternary, Pressed );
            Add( input.Pressed, InputCodes.ActionMoveHorizontal, Pressed );
            Add( input.Pressed, InputCodes.ActionMoveVertical, Pressed );
            Add( input.Released, InputCodes.ActionPrimary, Released );
            Add( input.Released, InputCodes.ActionSecondary, Released );
            Add( input.Released, InputCodes.ActionTertiary, Released );
            Add( input.Released, InputCodes.ActionQuaternary, Released );
            Add( input.Released, InputCodes.ActionMoveHorizontal, Released );
            Add( input.Released, InputCodes.ActionMoveVertical, Released );
        }

        /// <summary>
        /// Delegate.Combine with a null old value returns the handler itself, so the first
        /// registration for a code needs no special case.
        /// </summary>
        private static void Add<T>( Dictionary< InputCodes, T > handlers, InputCodes code, T handler ) where T : System.Delegate
        {
            handlers.TryGetValue( code, out T old );
            // The cast is needed because Combine returns the base Delegate type.
            handlers[ code ] = (T)System.Delegate.Combine( old, handler );
        }

        void Update()
        {
            UpdateChanged();
            UpdatePhysical();
        }

        private void UpdateChanged()
        {
            string str = string.Empty;
            // Each pair prints as [code, value] through KeyValuePair.ToString, one per line; a
            // code appears only after it first changes.
            foreach( KeyValuePair< InputCodes, float > pair in values )
            {
                str += pair.ToString() + "\n";
            }
            if( textChanged != null )
            {
                textChanged.text = str;
            }
        }

        private void UpdatePhysical()
        {
            string str = string.Empty;
            // This is queried every frame, so the text shows live hardware state, not only the
            // values that changed.
            foreach( KeyValuePair< PhysicalInputCode, float > pair in controller.GetCurrentHardwareValues() )
            {
                str += pair.ToString() + "\n";
            }
            if( textPhysical != null )
            {
                textPhysical.text = str;
            }
        }

        private void Changed( InputCodes code, float value )
        {
            // Stores the value read back from input rather than the value parameter, overwriting
            // the earlier entry for the code.
            values[ code ] = input.GetValue(code);
        }

        private void Pressed( InputCodes code )
        {
            Debug.Log( "Pressed " + code.ToString() + " (value = " + input.GetValue(code) + ")" );
        }

        private void Released( InputCodes code )
        {
            Debug.Log( "Released " + code.ToString() + " (value = " + input.GetValue(code) + ")" );
        }
    }
}

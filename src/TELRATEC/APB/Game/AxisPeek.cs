using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Debug readout that shows the last value of each watched action next to the raw hardware
    /// values, and logs press and release events.
    /// </summary>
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
            // Takes the last physical controller registered. Start throws if none are registered.
            controller = input.PhysicalControllers[input.PhysicalControllers.Count - 1];

            // The labels are found by object name, so the children must be named InputChanged and
            // InputPhysical exactly.
            foreach( Text text in this.gameObject.GetComponentsInChildren(typeof(Text)) )
            {
                if( text.name == "InputChanged" ) textChanged = text;
                else if( text.name == "InputPhysical" ) textPhysical = text;
            }

            // Each Add registers one handler per code. If these dictionaries reject duplicate
            // keys, a second readout would fail here.
            input.Changed.Add( InputCodes.ActionPrimary, Changed );
            input.Changed.Add( InputCodes.ActionSecondary, Changed );
            input.Changed.Add( InputCodes.ActionTertiary, Changed );
            input.Changed.Add( InputCodes.ActionQuaternary, Changed );
            input.Changed.Add( InputCodes.ActionMoveHorizontal, Changed );
            input.Changed.Add( InputCodes.ActionMoveVertical, Changed );
            input.Pressed.Add( InputCodes.ActionPrimary, Pressed );
            input.Pressed.Add( InputCodes.ActionSecondary, Pressed );
            input.Pressed.Add( InputCodes.ActionTertiary, Pressed );
            input.Pressed.Add( InputCodes.ActionQuaternary, Pressed );
            input.Pressed.Add( InputCodes.ActionMoveHorizontal, Pressed );
            input.Pressed.Add( InputCodes.ActionMoveVertical, Pressed );
            input.Released.Add( InputCodes.ActionPrimary, Released );
            input.Released.Add( InputCodes.ActionSecondary, Released );
            input.Released.Add( InputCodes.ActionTertiary, Released );
            input.Released.Add( InputCodes.ActionQuaternary, Released );
            input.Released.Add( InputCodes.ActionMoveHorizontal, Released );
            input.Released.Add( InputCodes.ActionMoveVertical, Released );
        }

        void Update()
        {
            UpdateChanged();
            UpdatePhysical();
        }

        private void UpdateChanged()
        {
            string str = string.Empty;
            // A code appears only after it has changed at least once. KeyValuePair prints as
            // "[key, value]".
            foreach( KeyValuePair< InputCodes, float > pair in values )
            {
                str += pair.ToString() + "\n";
            }
            // A missing label leaves that readout blank and raises no error.
            if( textChanged != null )
            {
                textChanged.text = str;
            }
        }

        private void UpdatePhysical()
        {
            string str = string.Empty;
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
            // Stores the value read back from input at this moment, not the value passed to the
            // handler.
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

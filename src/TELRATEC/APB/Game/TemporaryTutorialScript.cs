/*
 * Forwards three controller presses (accept, back and start) to UnityEvents set in the inspector.
 * Awake takes the InputController singleton, OnEnable adds the handlers to its Pressed dictionary
 * under their input codes, and OnDisable removes them, so the events fire only while the component
 * is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game
{
    public class TemporaryTutorialScript : BasicBehaviour
    {
        public UnityEvent acceptPressed;
        public UnityEvent backPressed;
        public UnityEvent startPressed;
        IInputController input;

        void Awake()
        {
            // Awake runs before OnEnable, so input is already set when the handlers register.
            input = Singleton<InputController>.Instance;
        }

        void PrimaryPressed(InputCodes code)
        {
            acceptPressed.Invoke();
        }

        void SecondaryPressed(InputCodes code)
        {
            backPressed.Invoke();
        }

        void StartPressed(InputCodes code)
        {
            startPressed.Invoke();
        }

        void OnEnable()
        {
            InputRegister(input.Pressed, InputCodes.ActionPrimary, PrimaryPressed);
            InputRegister(input.Pressed, InputCodes.ActionSecondary, SecondaryPressed);
            InputRegister(input.Pressed, InputCodes.ActionStart, StartPressed);

        }

        void OnDisable()
        {
            InputDeregister(input.Pressed, InputCodes.ActionPrimary, PrimaryPressed);
            InputDeregister(input.Pressed, InputCodes.ActionSecondary, SecondaryPressed);
            InputDeregister(input.Pressed, InputCodes.ActionStart, StartPressed);
        }

        /// <summary>
        /// Adds a null entry first so += has a key to combine onto; combining onto null yields just
        /// the new delegate.
        /// </summary>
        void InputRegister(Dictionary<InputCodes, Action<InputCodes>> d, InputCodes code, Action<InputCodes> action)
        {
            if (!d.ContainsKey(code))
            {
                d.Add(code, null);
            }
            // Adding the same handler twice makes it fire twice, so OnEnable and OnDisable must
            // stay paired.
            d[code] += action;
        }

        /// <summary>
        /// Missing keys are left alone. Removing the last handler leaves the key holding a null
        /// delegate.
        /// </summary>
        void InputDeregister(Dictionary<InputCodes, Action<InputCodes>> d, InputCodes code, Action<InputCodes> action)
        {
            if (d.ContainsKey(code))
            {
                d[code] -= action;
            }
        }
    }
}

/*
 * Turns per-frame Unity keyboard and joystick input into callbacks that other code registers per
 * button and per state (held, just pressed, just released). Each frame Update calls ProcessKeys,
 * which checks every button's PC key and then its Xbox key against the three trigger tables, and
 * then ProcessAxes, which sends the Horizontal and Vertical axes to axis subscribers. The static
 * methods all work on the object found through Instance, so the registered triggers and the
 * last-device flag live on that one component. Every callback runs inside Update on the main
 * thread.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATEC.APB.Game
{
    public class APBInput : MonoBehaviour
    {
        static APBInput _instance;
        /// <summary>
        /// Looked up with FindObjectOfType on first use and cached. While no APBInput is in the
        /// scene the search runs again on every access and returns null.
        /// </summary>
        public static APBInput Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<APBInput>();
                }
                return _instance;
            }
        }

        public delegate void Trigger();
        public delegate void AxisTrigger(float x, float y);
        public event AxisTrigger P1Axis1Event;
        /// <summary>
        /// Set by whichever device's key last fired a registered trigger. Axis input never changes
        /// it, and keys that have no trigger registered for the button do not change it either.
        /// </summary>
        bool xbox_last = false;
        /// <summary>
        /// These fields hold references to the shared static dictionaries, not copies. The static
        /// constructor has filled those dictionaries before any instance field initializer runs.
        /// </summary>
        Dictionary<APBButtons, KeyCode> pckeybindings = PCBindings;
        Dictionary<APBButtons, KeyCode> xboxkeybindings = XboxBindings;
        /// <summary>
        /// Button to callbacks, split by state. A list is created on the first addBinding for a
        /// button and then kept even after it becomes empty.
        /// </summary>
        Dictionary<APBButtons, List<Trigger>> triggers = new Dictionary<APBButtons, List<Trigger>>();
        Dictionary<APBButtons, List<Trigger>> triggers_pressed = new Dictionary<APBButtons, List<Trigger>>();
        Dictionary<APBButtons, List<Trigger>> triggers_released = new Dictionary<APBButtons, List<Trigger>>();

        static Dictionary<APBButtons, KeyCode> XboxBindings;
        static Dictionary<APBButtons, KeyCode> PCBindings;
        static APBInput()
        {
            XboxBindings = new Dictionary<APBButtons, KeyCode>();
            XboxBindings.Add(APBButtons.P1Fire1, KeyCode.JoystickButton0);
            XboxBindings.Add(APBButtons.P1Fire2, KeyCode.JoystickButton1);
            XboxBindings.Add(APBButtons.P1Fire3, KeyCode.JoystickButton3);
            XboxBindings.Add(APBButtons.P1Fire4, KeyCode.JoystickButton2);
            XboxBindings.Add(APBButtons.P1Select, KeyCode.JoystickButton6);
            XboxBindings.Add(APBButtons.P1Start, KeyCode.JoystickButton7);
            PCBindings = new Dictionary<APBButtons, KeyCode>();
            PCBindings.Add(APBButtons.P1Fire1, KeyCode.X);
            PCBindings.Add(APBButtons.P1Fire2, KeyCode.C);
            PCBindings.Add(APBButtons.P1Fire3, KeyCode.S);
            PCBindings.Add(APBButtons.P1Fire4, KeyCode.Z);
            PCBindings.Add(APBButtons.P1Select, KeyCode.Escape);
            PCBindings.Add(APBButtons.P1Start, KeyCode.Return);
        }

        // Update is called once per frame
        void Update()
        {
            // Buttons are handled before axes, so button callbacks for a frame always run before
            // that frame's axis event.
            ProcessKeys();
            ProcessAxes();
        }

        static void ProcessKeys()
        {
            // Within one button the Xbox key is checked after the PC key, so if both fire in the
            // same frame xbox_last ends true. Across buttons, the button visited last by enum
            // order decides.
            foreach(APBButtons button in System.Enum.GetValues(typeof(APBButtons)))
            {
                KeyCode code;
                if(Instance.pckeybindings.TryGetValue(button, out code))
                {
                    List<Trigger> ts;
                    if(Instance.triggers.TryGetValue(button, out ts))
                    {
                        // Held triggers run on every frame the key is down. For example, holding X
                        // for 3 frames runs a P1Fire1 DOWN trigger 3 times, runs a PRESSED_ONESHOT
                        // trigger only on the first frame, and runs a RELEASED_ONESHOT trigger
                        // once on the frame X goes up.
                        if(Input.GetKey(code))
                        {
                            Instance.xbox_last = false;
                            // A trigger must not add or remove bindings for this same button and
                            // state while it runs, because the list is being enumerated here.
                            foreach(Trigger t in ts)
                                t();
                        }
                    }
                    if (Instance.triggers_pressed.TryGetValue(button, out ts))
                    {
                        if (Input.GetKeyDown(code))
                        {
                            Instance.xbox_last = false;
                            foreach (Trigger t in ts)
                                t();
                        }
                    }
                    if (Instance.triggers_released.TryGetValue(button, out ts))
                    {
                        if (Input.GetKeyUp(code))
                        {
                            Instance.xbox_last = false;
                            foreach (Trigger t in ts)
                                t();
                        }
                    }
                }
                if (Instance.xboxkeybindings.TryGetValue(button, out code))
                {
                    List<Trigger> ts;
                    if (Instance.triggers.TryGetValue(button, out ts))
                    {
                        if (Input.GetKey(code))
                        {
                            Instance.xbox_last = true;
                            foreach (Trigger t in ts)
                                t();
                        }
                    }
                    if (Instance.triggers_pressed.TryGetValue(button, out ts))
                    {
                        if (Input.GetKeyDown(code))
                        {
                            Instance.xbox_last = true;
                            foreach (Trigger t in ts)
                                t();
                        }
                    }
                    if (Instance.triggers_released.TryGetValue(button, out ts))
                    {
                        if (Input.GetKeyUp(code))
                        {
                            Instance.xbox_last = true;
                            foreach (Trigger t in ts)
                                t();
                        }
                    }
                }
            }
        }

        static void ProcessAxes()
        {
            // The event is raised every frame while it has subscribers, including frames where
            // both axes read 0.
            if(Instance.P1Axis1Event != null)
                Instance.P1Axis1Event(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        }

        public static void addBinding(APBButtons button, APBButtonState state, Trigger newTrigger)
        {
            Dictionary<APBButtons, List<Trigger>> ld = null;
            switch(state)
            {
                case APBButtonState.DOWN:
                    ld = Instance.triggers;
                    break;
                case APBButtonState.PRESSED_ONESHOT:
                    ld = Instance.triggers_pressed;
                    break;
                case APBButtonState.RELEASED_ONESHOT:
                    ld = Instance.triggers_released;
                    break;
                default:
                    Debug.LogError("UNHANDLED CASE!");
                    break;

            }
            // Adding the same delegate twice stores it twice, so it then runs twice per frame.
            if (!ld.ContainsKey(button))
                ld.Add(button, new List<Trigger>());
            ld[button].Add(newTrigger);
        }
        /// <summary>
        /// Removes only from the held (DOWN) table, and only the first delegate equal to trigger.
        /// It does nothing if the button has never had a DOWN binding.
        /// </summary>
        public static void releaseBinding(APBButtons button, Trigger trigger)
        {
            if (!Instance.triggers.ContainsKey(button))
                return;
            Instance.triggers[button].Remove(trigger);
        }
        /// <summary>
        /// Returns false until some Xbox-bound trigger has fired, since xbox_last starts false.
        /// </summary>
        public bool isXboxControls()
        {
            return xbox_last;
        }
    }
}

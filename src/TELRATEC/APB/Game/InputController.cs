/*
 * Turns the keyboard and every connected joystick into one value per virtual InputCodes entry, and
 * calls registered callbacks when those values change. Each Update, the singleton first rebuilds
 * its PhysicalInputController list if the joystick count changed. Then each controller polls Unity
 * into its working dictionary, derives D-pad values and rotates its three-frame history. Finally
 * it compares the fused previous and current value of every virtual code. Subclasses supply only
 * per-platform button and axis numbering and a static Layout that maps physical codes to virtual
 * codes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TELRATEC.APB.Game {
	/// <summary>
	/// This class handles the virtualization of input across multiple controllers and input devices.
	/// </summary>
	[AddComponentMenu("APB/Input/Controller")]
	public class InputController : Singleton<InputController>, IInputController {
		/// <summary>
		/// Called with the code and its new fused value whenever that value differs from last
		/// frame's. SendUpdates looks codes up in all three callback dictionaries, so each must be
		/// non-null whenever Update runs.
		/// </summary>
		private Dictionary<InputCodes, Action<InputCodes, float>> _Changed;
		/// <summary>
		/// Gets or sets the changed input callbacks.
		/// </summary>
		/// <value>The change callbacks.</value>
		public Dictionary<InputCodes, Action<InputCodes, float>> Changed {
			set { _Changed = value; }
			get { return _Changed; }
		}

		/// <summary>
		/// Called once when a code's fused value goes from zero to non-zero; a change between two
		/// non-zero values fires only Changed.
		/// </summary>
		private Dictionary<InputCodes, Action<InputCodes>> _Pressed;
		/// <summary>
		/// Gets or sets the pressed input callbacks.
		/// </summary>
		/// <value>The press callbacks.</value>
		public Dictionary<InputCodes, Action<InputCodes>> Pressed {
			set { _Pressed = value; }
			get { return _Pressed; }
		}

		/// <summary>
		/// Called once when a code's fused value drops from non-zero back to zero.
		/// </summary>
		private Dictionary<InputCodes, Action<InputCodes>> _Released;
		/// <summary>
		/// Gets or sets the released input callbacks.
		/// </summary>
		/// <value>The release callbacks.</value>
		public Dictionary<InputCodes, Action<InputCodes>> Released {
			set { _Released = value; }
			get { return _Released; }
		}

		
		/// <summary>
		/// Slot 0 holds the keyboard controller and slot i+1 the controller for joystick name i.
		/// Order matters because fusion takes the first non-zero reading, so earlier slots win.
		/// </summary>
		private List<PhysicalInputController> _PhysicalControllers;
		/// <summary>
		/// Gets or sets the physical controllers that make up the virtual multicontroller.
		/// </summary>
		/// <value>The physical controllers.</value>
		public List<PhysicalInputController> PhysicalControllers {
			set { _PhysicalControllers = value; }
			get { return _PhysicalControllers; }
		}

		/// <summary>
		/// The list starts empty, so Count-1 is -1 and the first UpdateControllers call always
		/// rebuilds it.
		/// </summary>
		protected InputController() : base() {
			_PhysicalControllers = new List<PhysicalInputController>();
		}

		private void UpdateControllers () {
			string[] joysticks_names = Input.GetJoystickNames ();
			// Only counts are compared: one slot for the keyboard plus one per joystick name, so
			// swapping one device for another skips the rebuild. A rebuild replaces every
			// controller, so all history restarts empty. A key held across it reads zero until
			// pressed again, because keys are only set on down and up events.
			if(_PhysicalControllers.Count-1 != joysticks_names.Length) {
				_PhysicalControllers.Clear();

				// Create a keyboard controller
				_PhysicalControllers.Add(new GenericKeyboardController());
				_PhysicalControllers[0].LayoutProfile = GenericKeyboardController.Layout;
				
				// Joystick i gets joystick number i+1, which builds names such as Joystick1Button0
				// for the first one. Its LayoutProfile is its class's static Layout, shared by
				// reference with every controller of that class.
				for (int i = 0; i < joysticks_names.Length; i++) {
					Debug.Log("Joystick " + i + ": " + joysticks_names[i]);
					// Names are matched by lower-cased substring in this order, so a name
					// containing both "xbox" and "gamepad" gets Xbox360Controller. Any other name,
					// including an empty one, falls through to LogitechPrecisionController.
					if(joysticks_names[i].ToLowerInvariant().Contains("xbox")) {
						PhysicalControllers.Add(new Xbox360Controller(i+1));
						_PhysicalControllers[i+1].LayoutProfile = Xbox360Controller.Layout;
					} else if(joysticks_names[i].ToLowerInvariant().Contains("wiimote")) {
						_PhysicalControllers.Add(new NintendoWiimoteController(i+1));
						_PhysicalControllers[i+1].LayoutProfile = NintendoWiimoteController.Layout;
					} else if(joysticks_names[i].ToLowerInvariant().Contains("gamepad")) {
						_PhysicalControllers.Add(new LogitechPrecisionController(i+1));
						_PhysicalControllers[i+1].LayoutProfile = LogitechPrecisionController.Layout;
					} else {
						_PhysicalControllers.Add(new LogitechPrecisionController(i+1));
						_PhysicalControllers[i+1].LayoutProfile = LogitechPrecisionController.Layout;
					}
					
					if (_PhysicalControllers != null) {
						Debug.Log("Created physical controller for " + joysticks_names[i]);
					}
				}
			}
		}

		public float GetValue(InputCodes code) {
			return GetCurrentValue(code);
		}

		/// <summary>
		/// Returns the current value of an input device after fusion
		/// </summary>
		/// <returns>The current value.</returns>
		/// <param name="code">Code.</param>
		private float GetCurrentValue(InputCodes code) {
			// Fusion by priority, not by sum: the first controller in list order with a non-zero
			// value decides. If the keyboard reads 0 and joystick 1 reads -0.8, the result is
			// -0.8; if the keyboard reads 1, the joystick is ignored.
			float value = 0.0f;

			for(int i = 0; i < _PhysicalControllers.Count; i ++) {
				value = _PhysicalControllers[i].GetCurrentValue(code);
				if(value != 0.0f) {
					return value;
				}
			}

			return value;
		}

		/// <summary>
		/// Returns the value of the input device during the last frame
		/// </summary>
		/// <returns>The previous value.</returns>
		/// <param name="code">Code.</param>
		private float GetPreviousValue(InputCodes code) {
			// Same first-non-zero rule over last frame's values, so the previous and current fused
			// values may come from different controllers.
			float value = 0.0f;

			for(int i = 0; i < _PhysicalControllers.Count; i ++) {
				value = _PhysicalControllers[i].GetPreviousValue(code);
				if(value != 0.0f) {
					return value;
				}
			}

			return value;
		}

		/// <summary>
		/// Sends the appropriate callbacks to the systems that have registered for updates to virtual input change
		/// </summary>
		private void SendUpdates() {
			// Every InputCodes value is checked each frame, whether or not a callback is
			// registered, because it compares fused values rather than device events.
			foreach(InputCodes virtual_input_code in Enum.GetValues(typeof(InputCodes))) {
				float value_before = GetPreviousValue(virtual_input_code);
				float value_now = GetCurrentValue(virtual_input_code);

				// Example: previous 0 and current 0.4 fires Changed with 0.4, then Pressed.
				// Previous 0.4 and current 0.9 fires only Changed. Previous 0.9 and current 0
				// fires Changed with 0, then Released. Equal values fire nothing.
				if(value_before != value_now) {
					bool pressed_before = value_before != 0.0f;
					bool pressed_now = value_now != 0.0f;

					if(Changed.ContainsKey(virtual_input_code)) {
						Changed[virtual_input_code]?.Invoke(virtual_input_code, value_now);
					}
					
					if(!pressed_before && pressed_now && Pressed.ContainsKey(virtual_input_code)) {
						Pressed[virtual_input_code]?.Invoke(virtual_input_code);
					} else if(!pressed_now && pressed_before && Released.ContainsKey(virtual_input_code)) {
						Released[virtual_input_code]?.Invoke(virtual_input_code);
					}
				}
			}
		}

		// Awake is called on initial component creation so we can setup things like event listeners in it
		private void Awake () {
			// Created here so they exist before the first Update reads them in SendUpdates.
			_Changed = new Dictionary<InputCodes, Action<InputCodes, float>>();
			_Pressed = new Dictionary<InputCodes, Action<InputCodes>>();
			_Released = new Dictionary<InputCodes, Action<InputCodes>>();
			
			UpdateControllers();
		}

		// Update is called once per frame
		private void Update () {
			// Do we have new controllers or have we lost some?
			UpdateControllers();

			// For each of the physical controllers, update them
			foreach(PhysicalInputController physical_input_controller in _PhysicalControllers) {
				// Each controller polls and rotates its history before SendUpdates, so its current
				// and previous dictionaries hold this frame and the one before when they are
				// compared.
				physical_input_controller.Update();
			}

			SendUpdates();
		}
	}

	public abstract class PhysicalInputController {
		/// <summary>
		/// Convert physical input codes to virtual input codes
		/// </summary>
		protected Dictionary<string, PhysicalInputCode> _AxisMap = new Dictionary<string, PhysicalInputCode>();
		/// <summary>
		/// Maps Unity key codes, joystick buttons included, to physical codes; such entries only
		/// change value on down and up events.
		/// </summary>
		protected Dictionary<UnityEngine.KeyCode, PhysicalInputCode> _KeyMap = new Dictionary<UnityEngine.KeyCode, PhysicalInputCode>();
		/// <summary>
		/// Maps Unity mouse button indices to physical codes, handled with the same edge-only rule
		/// as keys.
		/// </summary>
		protected Dictionary<int, PhysicalInputCode> _MouseButtonMap = new Dictionary<int, PhysicalInputCode>();
		/// <summary>
		/// The dictionary being filled during the current poll. RotateHistory starts it as a copy
		/// of the last completed frame, so codes not written this poll keep their old reading.
		/// </summary>
		protected Dictionary<PhysicalInputCode, float> _AxisWorking = new Dictionary<PhysicalInputCode, float>();
		/// <summary>
		/// The frame before _Axis; GetPreviousValue reads from it.
		/// </summary>
		private Dictionary<PhysicalInputCode, float> _AxisPrior = new Dictionary<PhysicalInputCode, float>();
		/// <summary>
		/// The last completed frame, read by GetCurrentValue and returned by
		/// GetCurrentHardwareValues.
		/// </summary>
		private Dictionary<PhysicalInputCode, float> _Axis = new Dictionary<PhysicalInputCode, float>();

		/// <summary>
		/// Several physical codes may map to one virtual code, and GetValue then sums their values.
		/// </summary>
		private Dictionary<PhysicalInputCode, InputCodes> _LayoutProfile; 

		public Dictionary<PhysicalInputCode, InputCodes> LayoutProfile {
			set { _LayoutProfile = value; }
			get { return _LayoutProfile; }
		}

		protected PhysicalInputController() {
			
		}

		protected abstract void PostProcess();

		/// <summary>
		/// The key code is the dictionary key, so a later call for the same button replaces the
		/// physical code stored for it.
		/// </summary>
		protected void assignJoystickKeycode(int joynumber, int button, PhysicalInputCode code) {
			this._KeyMap[this.getJoystickKeycode(joynumber, button)] = code;
		}

		/// <summary>
		/// The name is stored as a string and only used by Input.GetAxis on each poll, so a name
		/// not set up in the project's input settings shows up during polling, not here.
		/// </summary>
		protected void assignJoystickAxis(int joynumber, int axis, PhysicalInputCode code) {
			this._AxisMap[this.getJoystickAxis(joynumber, axis)] = code;
		}

		protected void DPadAxesToButtons() {
			// Splits the D-pad axes into four non-negative button values, counting a missing axis
			// as 0. Example: horizontal -0.7 and vertical 0.5 give Left 0.7, Right 0, Up 0, Down
			// 0.5, so negative vertical means up.
			float axis_horizontal = 0.0f;
			float axis_vertical = 0.0f;

			if(_AxisWorking.ContainsKey(PhysicalInputCode.DPadHorizontal)) {
				axis_horizontal = _AxisWorking[PhysicalInputCode.DPadHorizontal];
			}
			if(_AxisWorking.ContainsKey(PhysicalInputCode.DPadVertical)) {
				axis_vertical = _AxisWorking[PhysicalInputCode.DPadVertical];
			}

			_AxisWorking[PhysicalInputCode.DPadLeft] = axis_horizontal < 0.0f ? -axis_horizontal : 0.0f;
			_AxisWorking[PhysicalInputCode.DPadRight] = axis_horizontal > 0.0f ? axis_horizontal : 0.0f;
			_AxisWorking[PhysicalInputCode.DPadUp] = axis_vertical < 0.0f ? -axis_vertical : 0.0f;
			_AxisWorking[PhysicalInputCode.DPadDown] = axis_vertical > 0.0f ? axis_vertical : 0.0f;
		}

		protected void DPadButtonsToAxes() {
			// Reverse of DPadAxesToButtons: vertical is down minus up and horizontal is right
			// minus left. Up alone gives vertical -1, and left and right together give horizontal
			// 0.
			float up = 0.0f;
			float down = 0.0f;
			float left = 0.0f;
			float right = 0.0f;
			
			if(_AxisWorking.ContainsKey(PhysicalInputCode.DPadUp)) {
				up = _AxisWorking[PhysicalInputCode.DPadUp];
			}
			if(_AxisWorking.ContainsKey(PhysicalInputCode.DPadDown)) {
				down = _AxisWorking[PhysicalInputCode.DPadDown];
			}
			if(_AxisWorking.ContainsKey(PhysicalInputCode.DPadLeft)) {
				left = _AxisWorking[PhysicalInputCode.DPadLeft];
			}
			if(_AxisWorking.ContainsKey(PhysicalInputCode.DPadRight)) {
				right = _AxisWorking[PhysicalInputCode.DPadRight];
			}

			_AxisWorking[PhysicalInputCode.DPadVertical] = -up + down;
			_AxisWorking[PhysicalInputCode.DPadHorizontal] = -left + right;
		}

		// Joystick keycodes can be found as Joystick1Button0, Joystick2Button0
		private UnityEngine.KeyCode getJoystickKeycode(int joynumber, int button) {
			string buttonName;

			// Unity doesn't count toward 1 for a joystick's index when you're using the bare JoystickButton# keycode...
			if(joynumber == -1) {
				buttonName = "JoystickButton" + button;
			} else {
				buttonName = "Joystick" + joynumber + "Button" + button;
			} 

			// Enum.Parse throws an ArgumentException when the built name is not a KeyCode member,
			// so a button number with no matching key code fails inside the controller's
			// constructor.
			return (KeyCode)Enum.Parse(typeof(KeyCode), buttonName);
		}

		// JoyStick axes are confusingly not named the same as Buttons, Joystick1Axis0 is incorrect
		// the right definition is JoystickAxis0 (There is no method to 1 - index, only 0 index for axis of joystick 1)
		private string getJoystickAxis(int joynumber, int axis) {
			string axisName;

			// -1 selects the unnumbered name; any other number goes between "Joystick" and "Axis",
			// so joystick 2, axis 5 gives Joystick2Axis5.
			if(joynumber == -1) {
				axisName = "JoystickAxis" + axis;
			} else {
				axisName = "Joystick" + joynumber + "Axis" + axis;
			}
			
			return axisName;
		}
		
		/// <summary>
		/// Perform all of the work of updating the axes each poll
		/// </summary>
		private void UpdateAxes() {
			foreach(System.Collections.Generic.KeyValuePair<string, PhysicalInputCode> axisCodes in _AxisMap) {
				float value = UnityEngine.Input.GetAxis(axisCodes.Key);

				// Readings within 0.001 of zero snap to exactly 0. Otherwise stick noise would
				// count as non-zero in fusion and fire Changed and Pressed callbacks.
				bool isZeroLike = value <= 0.001 && value >= -0.001;
				if(isZeroLike) {
					value = 0.0f;
				}

				// Axes are written on every poll, unlike keys; if two axis names map to one
				// physical code, the one enumerated last wins.
				_AxisWorking[axisCodes.Value] = value;
			}
		}

		/// <summary>
		/// Perform all of the work of updating the keyboard input each poll
		/// </summary>
		private void UpdateKeys() {
			foreach(System.Collections.Generic.KeyValuePair<UnityEngine.KeyCode, PhysicalInputCode> buttonCodes in _KeyMap) {
				// Only down and up edges write a value: 1 on press, 0 on release. In between, the
				// value carried over by RotateHistory stands, so a held key stays at 1.
				if(UnityEngine.Input.GetKeyDown(buttonCodes.Key)) {
					_AxisWorking[buttonCodes.Value] = 1.0f;
				} else if(UnityEngine.Input.GetKeyUp(buttonCodes.Key)) {
					_AxisWorking[buttonCodes.Value] = 0.0f;
				}
			}
		}

		/// <summary>
		/// Perform all of the work of updating the mouse buttons each poll
		/// </summary>
		private void UpdateMouseButtons() {
			foreach(System.Collections.Generic.KeyValuePair<int, PhysicalInputCode> mouseButtonCodes in _MouseButtonMap) {
				// Same edge-only rule as UpdateKeys, applied to mouse buttons.
				if(UnityEngine.Input.GetMouseButtonDown(mouseButtonCodes.Key)) {
					_AxisWorking[mouseButtonCodes.Value] = 1.0f;
				} else if(UnityEngine.Input.GetMouseButtonUp(mouseButtonCodes.Key)) {
					_AxisWorking[mouseButtonCodes.Value] = 0.0f;
				}
			}
		}

		private void RotateHistory() {
			// Rotates the three dictionaries instead of allocating: the oldest becomes the new
			// working buffer, working becomes current and current becomes prior.
			Dictionary<PhysicalInputCode, float> prior_prior_axis = _AxisPrior;
			_AxisPrior = _Axis;
			_Axis = _AxisWorking;
			_AxisWorking = prior_prior_axis;

			// Copying the new current frame into the recycled buffer lets edge-only keys keep
			// their held value into the next poll. Without it, the working buffer would start with
			// values from two frames back.
			foreach(KeyValuePair<PhysicalInputCode, float> axisWorkingEntry in _Axis) {
				_AxisWorking[axisWorkingEntry.Key] = axisWorkingEntry.Value;
			}
		}

		/// <summary>
		/// Update the controller state.
		/// </summary>
		public void Update() {
			// Basic Update
			UpdateAxes();
			UpdateKeys();
			UpdateMouseButtons();
			// PostProcess runs after all raw reads, so D-pad conversion sees this poll's values.
			// RotateHistory runs last, so a frame becomes readable only once it is complete.
			PostProcess();
			RotateHistory();
		}

		private float GetValue(InputCodes code, Dictionary<PhysicalInputCode, float> axis) {
			float value = 0.0f;

			// A controller without a layout reports 0 for every code, so it never wins fusion.
			if(LayoutProfile == null) {
				return 0.0f;
			}

			// Sums every physical code mapped to this virtual code, with no clamping. Example: on
			// PS3Controller, D-pad horizontal 1 plus left stick 0.5 gives ActionMoveHorizontal
			// 1.5. A code absent from the frame adds nothing.
			foreach(KeyValuePair<PhysicalInputCode, InputCodes> keyCodeEntry in LayoutProfile) {
				if(keyCodeEntry.Value == code && axis.ContainsKey(keyCodeEntry.Key)) {
					value += axis[keyCodeEntry.Key];
				}
			}

			return value;
		}

		/// <summary>
		/// Returns the current value of the virtual key code input
		/// </summary>
		/// <returns>The current value.</returns>
		/// <param name="code">The virtual input code for this controller.</param>
		public float GetCurrentValue(InputCodes code) {
			return GetValue(code, _Axis);
		}
		
		/// <summary>
		/// Returns the previous value of the virtual key code input
		/// </summary>
		/// <returns>The previous value.</returns>
		/// <param name="code">The virtual input code for this controller.</param>
		public float GetPreviousValue(InputCodes code) {
			return GetValue(code, _AxisPrior);
		}
		
		/// <summary>
		/// Returns the raw values of the physical keycodes on the device.
		/// </summary>
		/// <returns>Dictionary of the raw hardware inputs to the device.</returns>
		public Dictionary<PhysicalInputCode, float> GetCurrentHardwareValues() {
			// Returns the history dictionary itself, not a copy. The next Update moves it to the
			// prior slot and a later one reuses it as the working buffer, so a caller that keeps
			// it must copy it.
			return _Axis;
		}
	}

	// Here is the business end, this is a profile for a set of physical devices,
	// in this case it's all Xbox 360 Controllers, and its profile is just a mapping of controller buttons
	// to virtualized input codes, and the virtual input layout for an Xbox 360 Controller
	public class Xbox360Controller : PhysicalInputController {
		/// <summary>
		/// Built once by the static constructor and assigned by reference to every instance's
		/// LayoutProfile, so changing it affects all of them. Only face buttons, Start, Back and
		/// the left stick have virtual codes; the D-pad, triggers and right stick appear only in
		/// the hardware values.
		/// </summary>
		public static Dictionary<PhysicalInputCode, InputCodes> Layout;

		public Xbox360Controller (int joynumber) : base() {

			// Button and axis numbers differ per platform, so the mapping is picked from the
			// running platform. On OSX the D-pad arrives as four buttons, on Windows as two axes.
			switch(UnityEngine.Application.platform) {
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsWebPlayer:
				{
					assignWindowsLayout(joynumber);
					break;
				}
				case RuntimePlatform.LinuxPlayer:
				{
					this.assignJoystickKeycode(joynumber, 0, PhysicalInputCode.A);
					this.assignJoystickKeycode(joynumber, 1, PhysicalInputCode.B);
					this.assignJoystickKeycode(joynumber, 2, PhysicalInputCode.X);
					this.assignJoystickKeycode(joynumber, 3, PhysicalInputCode.Y);
					this.assignJoystickKeycode(joynumber, 4, PhysicalInputCode.ShoulderLeft);
					this.assignJoystickKeycode(joynumber, 5, PhysicalInputCode.ShoulderRight);
					
					this.assignJoystickKeycode(joynumber, 6, PhysicalInputCode.Back);
					this.assignJoystickKeycode(joynumber, 7, PhysicalInputCode.Start);
					this.assignJoystickKeycode(joynumber, 9, PhysicalInputCode.StickLeftClick);
					this.assignJoystickKeycode(joynumber, 10, PhysicalInputCode.StickRightClick);

					this.assignJoystickKeycode(joynumber, 13, PhysicalInputCode.DPadUp);
					this.assignJoystickKeycode(joynumber, 14, PhysicalInputCode.DPadDown);
					this.assignJoystickKeycode(joynumber, 11, PhysicalInputCode.DPadLeft);
					this.assignJoystickKeycode(joynumber, 12, PhysicalInputCode.DPadRight);

					this.assignJoystickAxis(joynumber, 1, PhysicalInputCode.StickLeftHorizontal);
					this.assignJoystickAxis(joynumber, 2, PhysicalInputCode.StickLeftVertical);
					this.assignJoystickAxis(joynumber, 4, PhysicalInputCode.StickRightHorizontal);
					this.assignJoystickAxis(joynumber, 5, PhysicalInputCode.StickRightVertical);
					// On Linux the D-pad is mapped both as axes 7 and 8 and as buttons 11 to 14.
					// PostProcess then recomputes DPadHorizontal and DPadVertical from the
					// buttons, replacing what these axes wrote.
					this.assignJoystickAxis(joynumber, 7, PhysicalInputCode.DPadHorizontal);
					this.assignJoystickAxis(joynumber, 8, PhysicalInputCode.DPadVertical);
					this.assignJoystickAxis(joynumber, 3, PhysicalInputCode.TriggerLeft);
					this.assignJoystickAxis(joynumber, 6, PhysicalInputCode.TriggerRight);
					break;
				}
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.OSXWebPlayer:
				{
					this.assignJoystickKeycode(joynumber, 16, PhysicalInputCode.A);
					this.assignJoystickKeycode(joynumber, 17, PhysicalInputCode.B);
					this.assignJoystickKeycode(joynumber, 18, PhysicalInputCode.X);
					this.assignJoystickKeycode(joynumber, 19, PhysicalInputCode.Y);
					this.assignJoystickKeycode(joynumber, 13, PhysicalInputCode.ShoulderLeft);
					this.assignJoystickKeycode(joynumber, 14, PhysicalInputCode.ShoulderRight);

					this.assignJoystickKeycode(joynumber, 10, PhysicalInputCode.Back);
					this.assignJoystickKeycode(joynumber, 9, PhysicalInputCode.Start);
					this.assignJoystickKeycode(joynumber, 11, PhysicalInputCode.StickLeftClick);
					this.assignJoystickKeycode(joynumber, 12, PhysicalInputCode.StickRightClick);
					
					this.assignJoystickKeycode(joynumber, 5, PhysicalInputCode.DPadUp);
					this.assignJoystickKeycode(joynumber, 6, PhysicalInputCode.DPadDown);
					this.assignJoystickKeycode(joynumber, 7, PhysicalInputCode.DPadLeft);
					this.assignJoystickKeycode(joynumber, 8, PhysicalInputCode.DPadRight);

					this.assignJoystickKeycode(joynumber, 15, PhysicalInputCode.Home);
					
					this.assignJoystickAxis(joynumber, 1, PhysicalInputCode.StickLeftHorizontal);
					this.assignJoystickAxis(joynumber, 2, PhysicalInputCode.StickLeftVertical);
					this.assignJoystickAxis(joynumber, 3, PhysicalInputCode.StickRightHorizontal);
					this.assignJoystickAxis(joynumber, 4, PhysicalInputCode.StickRightVertical);
					this.assignJoystickAxis(joynumber, 5, PhysicalInputCode.TriggerLeft);
					this.assignJoystickAxis(joynumber, 6, PhysicalInputCode.TriggerRight);
					break;
				}
				default:
				{
					// Unknown platforms log an error and use the Windows numbering; PostProcess
					// then also takes its Windows branch and derives D-pad buttons from axes.
					UnityEngine.Debug.LogError(this.GetType().FullName + " does not have a layout for RuntimePlatform " + System.Enum.GetName(typeof(RuntimePlatform), UnityEngine.Application.platform));
					assignWindowsLayout(joynumber);
					break;
				}
			}
		}

		private void assignWindowsLayout(int joynumber) {
			this.assignJoystickKeycode(joynumber, 0, PhysicalInputCode.A);
			this.assignJoystickKeycode(joynumber, 1, PhysicalInputCode.B);
			this.assignJoystickKeycode(joynumber, 2, PhysicalInputCode.X);
			this.assignJoystickKeycode(joynumber, 3, PhysicalInputCode.Y);
			this.assignJoystickKeycode(joynumber, 4, PhysicalInputCode.ShoulderLeft);
			this.assignJoystickKeycode(joynumber, 5, PhysicalInputCode.ShoulderRight);

			this.assignJoystickKeycode(joynumber, 6, PhysicalInputCode.Back);
			this.assignJoystickKeycode(joynumber, 7, PhysicalInputCode.Start);
			this.assignJoystickKeycode(joynumber, 8, PhysicalInputCode.StickLeftClick);
			this.assignJoystickKeycode(joynumber, 9, PhysicalInputCode.StickRightClick);

			this.assignJoystickAxis(joynumber, 1, PhysicalInputCode.StickLeftHorizontal);
			this.assignJoystickAxis(joynumber, 2, PhysicalInputCode.StickLeftVertical);
			this.assignJoystickAxis(joynumber, 4, PhysicalInputCode.StickRightHorizontal);
			this.assignJoystickAxis(joynumber, 5, PhysicalInputCode.StickRightVertical);
			this.assignJoystickAxis(joynumber, 6, PhysicalInputCode.DPadHorizontal);
			this.assignJoystickAxis(joynumber, 7, PhysicalInputCode.DPadVertical);
			this.assignJoystickAxis(joynumber, 9, PhysicalInputCode.TriggerLeft);
			this.assignJoystickAxis(joynumber, 10, PhysicalInputCode.TriggerRight);
		}

		static Xbox360Controller() {
			Dictionary<PhysicalInputCode, InputCodes> layout = new Dictionary<PhysicalInputCode, InputCodes>();
			layout.Add(PhysicalInputCode.A, InputCodes.ActionPrimary);
			layout.Add(PhysicalInputCode.B, InputCodes.ActionSecondary);
			layout.Add(PhysicalInputCode.X, InputCodes.ActionTertiary);
			layout.Add(PhysicalInputCode.Y, InputCodes.ActionQuaternary);
			layout.Add(PhysicalInputCode.Start, InputCodes.ActionStart);
			layout.Add(PhysicalInputCode.Back, InputCodes.ActionSelect);
			layout.Add(PhysicalInputCode.StickLeftHorizontal, InputCodes.ActionMoveHorizontal);
			layout.Add(PhysicalInputCode.StickLeftVertical, InputCodes.ActionMoveVertical);
			
			Layout = layout;
		}

		protected override void PostProcess() {
			// Builds whichever D-pad form the platform did not supply, so both forms end up in the
			// hardware values: axes from buttons on OSX and Linux, buttons from axes on Windows
			// and any other platform.
			switch(UnityEngine.Application.platform) {
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXWebPlayer:
				{
					DPadButtonsToAxes();
					break;
				}
				case RuntimePlatform.LinuxPlayer:
				{
					DPadButtonsToAxes();
					break;
				}
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsWebPlayer:
				default:
				{
					DPadAxesToButtons();
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Triggers are read as buttons here, so they are only 0 or 1. The D-pad comes from axes 6 and
	/// 7 and is split into buttons by PostProcess. The Layout maps both the D-pad and the left
	/// stick to the move codes, so their values add up in GetValue.
	/// </summary>
	public class PS3Controller : PhysicalInputController {
		public static Dictionary<PhysicalInputCode, InputCodes> Layout;
		
		public PS3Controller (int joynumber) {
			this.assignJoystickKeycode(joynumber, 0, PhysicalInputCode.Triangle);
			this.assignJoystickKeycode(joynumber, 1, PhysicalInputCode.Circle);
			this.assignJoystickKeycode(joynumber, 2, PhysicalInputCode.X);
			this.assignJoystickKeycode(joynumber, 3, PhysicalInputCode.Square);
			this.assignJoystickKeycode(joynumber, 4, PhysicalInputCode.ShoulderLeft);
			this.assignJoystickKeycode(joynumber, 5, PhysicalInputCode.ShoulderRight);
			this.assignJoystickKeycode(joynumber, 6, PhysicalInputCode.TriggerLeft);
			this.assignJoystickKeycode(joynumber, 7, PhysicalInputCode.TriggerRight);
			this.assignJoystickKeycode(joynumber, 8, PhysicalInputCode.Select);
			this.assignJoystickKeycode(joynumber, 9, PhysicalInputCode.Start);
			this.assignJoystickKeycode(joynumber, 10, PhysicalInputCode.StickLeftClick);
			this.assignJoystickKeycode(joynumber, 11, PhysicalInputCode.StickRightClick);
			
			this.assignJoystickAxis(joynumber, 1, PhysicalInputCode.StickLeftHorizontal);
			this.assignJoystickAxis(joynumber, 2, PhysicalInputCode.StickLeftVertical);
			this.assignJoystickAxis(joynumber, 3, PhysicalInputCode.StickRightHorizontal);
			this.assignJoystickAxis(joynumber, 5, PhysicalInputCode.StickRightVertical);
			this.assignJoystickAxis(joynumber, 6, PhysicalInputCode.DPadHorizontal);
			this.assignJoystickAxis(joynumber, 7, PhysicalInputCode.DPadVertical);
		}

		static PS3Controller() {
			Dictionary<PhysicalInputCode, InputCodes> layout = new Dictionary<PhysicalInputCode, InputCodes>();
			layout.Add(PhysicalInputCode.X, InputCodes.ActionPrimary);
			layout.Add(PhysicalInputCode.Circle, InputCodes.ActionSecondary);
			layout.Add(PhysicalInputCode.Square, InputCodes.ActionTertiary);
			layout.Add(PhysicalInputCode.Triangle, InputCodes.ActionQuaternary);
			layout.Add(PhysicalInputCode.Start, InputCodes.ActionStart);
			layout.Add(PhysicalInputCode.Select, InputCodes.ActionSelect);
			layout.Add(PhysicalInputCode.DPadHorizontal, InputCodes.ActionMoveHorizontal);
			layout.Add(PhysicalInputCode.DPadVertical, InputCodes.ActionMoveVertical);
			layout.Add(PhysicalInputCode.StickLeftHorizontal, InputCodes.ActionMoveHorizontal);
			layout.Add(PhysicalInputCode.StickLeftVertical, InputCodes.ActionMoveVertical);
			
			Layout = layout;
		}
		
		protected override void PostProcess() {
			DPadAxesToButtons();
		}
	}

	/// <summary>
	/// Reads ten numbered buttons plus a D-pad on axes 1 and 2, which PostProcess splits into four
	/// D-pad buttons. The Layout gives movement only through those two axes.
	/// </summary>
	public class LogitechPrecisionController : PhysicalInputController {
		public static Dictionary<PhysicalInputCode, InputCodes> Layout;
		
		public LogitechPrecisionController (int joynumber) {
			this.assignJoystickKeycode(joynumber, 0, PhysicalInputCode.One);
			this.assignJoystickKeycode(joynumber, 1, PhysicalInputCode.Two);
			this.assignJoystickKeycode(joynumber, 2, PhysicalInputCode.Three);
			this.assignJoystickKeycode(joynumber, 3, PhysicalInputCode.Four);
			this.assignJoystickKeycode(joynumber, 4, PhysicalInputCode.Five);
			this.assignJoystickKeycode(joynumber, 5, PhysicalInputCode.Six);
			this.assignJoystickKeycode(joynumber, 6, PhysicalInputCode.Seven);
			this.assignJoystickKeycode(joynumber, 7, PhysicalInputCode.Eight);
			this.assignJoystickKeycode(joynumber, 8, PhysicalInputCode.Nine);
			this.assignJoystickKeycode(joynumber, 9, PhysicalInputCode.Ten);
			
			this.assignJoystickAxis(joynumber, 1, PhysicalInputCode.DPadHorizontal);
			this.assignJoystickAxis(joynumber, 2, PhysicalInputCode.DPadVertical);
		}
		
		static LogitechPrecisionController() {
			Dictionary<PhysicalInputCode, InputCodes> layout = new Dictionary<PhysicalInputCode, InputCodes>();
			layout.Add(PhysicalInputCode.One, InputCodes.ActionPrimary);
			layout.Add(PhysicalInputCode.Two, InputCodes.ActionSecondary);
			layout.Add(PhysicalInputCode.Three, InputCodes.ActionTertiary);
			layout.Add(PhysicalInputCode.Four, InputCodes.ActionQuaternary);
			layout.Add(PhysicalInputCode.Ten, InputCodes.ActionStart);
			// The pad's ten buttons end with select (Nine) and start (Ten).
			layout.Add(PhysicalInputCode.Nine, InputCodes.ActionSelect);
			layout.Add(PhysicalInputCode.DPadHorizontal, InputCodes.ActionMoveHorizontal);
			layout.Add(PhysicalInputCode.DPadVertical, InputCodes.ActionMoveVertical);
			
			Layout = layout;
		}
		
		protected override void PostProcess() {
			DPadAxesToButtons();
		}
	}
}

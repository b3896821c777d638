/*
 * Drives the title screen, level select and input layers end to end through the Play and Host
 * helpers, which feed key, axis and joystick state and advance frames. Each test starts the game,
 * applies input, steps time, then checks the active scene, the selected UI button or the values
 * the input controllers report. Most tests end by requiring that Host.Exceptions stayed empty for
 * the whole run. The tests read shared statics such as EventSystem.current, GameCore.Instance and
 * the InputController singleton, and each begins with Play.Start.
 */
using System.Collections.Generic;
using System.Linq;
using TELRATEC.APB.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace APB.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Dereferences the current selection, so it throws when nothing is selected and is read
		/// only while a button has focus.
		/// </summary>
		static string Selected { get { return EventSystem.current.currentSelectedGameObject.tag; } }

		[Fact]
		public void AnActionKeyLeavesTheTitleAndOtherKeysDoNot()
		{
			Play.Start();
			Play.Tap(KeyCode.Return);
			// Neither Return nor UpArrow may leave the title; S is the key expected to advance.
			Play.Tap(KeyCode.UpArrow);
			Assert.Equal("TitleScene", Play.Scene);
			Play.Tap(KeyCode.S);
			Assert.Equal("LevelSelectScene", Play.Scene);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void LevelSelectWrapsAtItsPaceAndLoadsTheSelectedLevelAfterSceneEnd()
		{
			Play.Start();
			Play.Tap(KeyCode.Z);
			Assert.Equal("Button3", Selected);

			// Held for 0.4 s with 0.25 s between moves: two steps, wrapping past the last button.
			Host.Press(KeyCode.DownArrow);
			Host.RunFor(0.4f);
			Host.Release(KeyCode.DownArrow);
			// A few frames after release, so the selection read reflects only the moves made while
			// held.
			Host.Step(3);
			Assert.Equal("Button1", Selected);
			// Waiting longer than the 0.25 s pace lets the next tap count as a fresh move.
			Host.RunFor(0.3f);
			Play.Tap(KeyCode.UpArrow);
			Assert.Equal("Button2", Selected);
			// A click on empty space clears the selection: the stick and Z then do nothing.
			var button2 = EventSystem.current.currentSelectedGameObject;
			EventSystem.current.SetSelectedGameObject(null);
			Host.RunFor(0.3f);
			Play.Tap(KeyCode.UpArrow);
			Play.Tap(KeyCode.Z);
			Assert.Equal("LevelSelectScene", Play.Scene);
			Assert.Empty(Host.Exceptions);
			// Restoring Button2 is what makes the following Z load Level2.
			EventSystem.current.SetSelectedGameObject(button2);

			var ends = new List<string>();
			// Subscribed before the tap so the single SceneEnd message is captured.
			GameCore.Instance.SceneEnd += (sender, e) => ends.Add(e.Message);
			Play.Tap(KeyCode.Z);
			Assert.Equal(new[] { "Load Level: Level2" }, ends);
			Assert.Equal("Level2", Play.Scene);

			// The level select's handler is gone with its scene: Z in the level loads nothing.
			Play.Tap(KeyCode.Z);
			Assert.Single(ends);
			// By build index: one SceneEnd and one load.
			GameCore.Instance.LoadLevel(0);
			// One frame is enough for the load by index to complete.
			Host.Step(1);
			Assert.Equal(2, ends.Count);
			Assert.Equal("TitleScene", Play.Scene);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void JoysticksGetTheProfileOfTheirNameAndFeedTheSameCodes()
		{
			Play.Start("Level1");
			Host.SetJoysticks("Controller (XBOX 360 For Windows)", "Nintendo Wiimote", "Generic USB Gamepad");
			var input = Singleton<InputController>.Instance;
			var peek = new GameObject("Peek").AddComponent<AxisPeek>();
			var changed = new GameObject("InputChanged").AddComponent<UnityEngine.UI.Text>();
			changed.transform.SetParent(peek.transform);
			Host.Step(2);
			var pressed = new List<InputCodes>();
			input.Pressed[InputCodes.ActionPrimary] += code => pressed.Add(code);
			// Plain assignment replaces any earlier ActionSelect handler, unlike the += above.
			input.Pressed[InputCodes.ActionSelect] = code => pressed.Add(code);
			// The keyboard comes first, then one controller per joystick in joystick order; the
			// generic pad is expected to get LogitechPrecisionController.
			Assert.Equal(new[] { typeof(GenericKeyboardController), typeof(Xbox360Controller), typeof(NintendoWiimoteController), typeof(LogitechPrecisionController) },
				input.PhysicalControllers.Select(c => c.GetType()));

			Play.Tap(KeyCode.Joystick1Button0);
			Play.Tap(KeyCode.Joystick1Button6);
			// Button 8 on the third joystick maps to ActionSelect under that pad's profile.
			Play.Tap(KeyCode.Joystick3Button8);
			Assert.Equal(new[] { InputCodes.ActionPrimary, InputCodes.ActionSelect, InputCodes.ActionSelect }, pressed);

			// Keyboard first: the first controller with a value wins; the arrows read inverted vertically.
			Host.SetAxis("Joystick1Axis2", 0.5f);
			Host.Press(KeyCode.UpArrow);
			Host.Step(2);
			// The keyboard's -1 wins over the joystick's 0.5 because it is checked first.
			Assert.Equal(-1f, input.GetValue(InputCodes.ActionMoveVertical));
			Host.Release(KeyCode.UpArrow);
			Host.Step(2);
			Assert.Equal(0.5f, input.GetValue(InputCodes.ActionMoveVertical));
			// The Wiimote's D-pad arrives mirrored: its profile flips the horizontal axis.
			Host.SetAxis("Joystick2Axis1", 1f);
			Host.Step(2);
			Assert.Equal(-1f, input.GetValue(InputCodes.ActionMoveHorizontal));
			Assert.Contains("[ActionMoveVertical, 0.5]", changed.text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ApbInputCallsItsBindingsOnPressHoldAndRelease()
		{
			Play.Start("Level1");
			new GameObject("Input").AddComponent<APBInput>();
			var calls = new List<string>();
			APBInput.addBinding(APBButtons.P1Fire1, APBButtonState.PRESSED_ONESHOT, () => calls.Add("pressed"));
			APBInput.addBinding(APBButtons.P1Fire1, APBButtonState.DOWN, () => calls.Add("held"));
			APBInput.addBinding(APBButtons.P1Fire1, APBButtonState.RELEASED_ONESHOT, () => calls.Add("released"));
			Host.Press(KeyCode.X);
			Host.Step(2);
			Host.Release(KeyCode.X);
			Host.Step(2);
			// In the press frame the DOWN binding runs before PRESSED_ONESHOT, hence "held"
			// precedes "pressed".
			Assert.Equal(new[] { "held", "pressed", "held", "released" }, calls);
			Host.Press(KeyCode.JoystickButton0);
			Host.Step(1);
			// A joystick button press is expected to switch APBInput to Xbox controls.
			Assert.True(APBInput.Instance.isXboxControls());
		}
	}
}

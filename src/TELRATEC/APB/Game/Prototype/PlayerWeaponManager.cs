/*
 * Binds one of four player fire buttons, chosen by fireNumber, to the inherited fire action, and
 * binds the select button to cycling through weaponArmory. After each cycle, fire numbers 2 to 4
 * raise a UISpellCountUpdate event on the GameCore singleton, while 1 raises nothing.
 */
using System;
using UnityEngine;

namespace TELRATEC.APB.Game.Prototype
{
	[Serializable]
	[AddComponentMenu("APB/Weapon Scripts/Player Weapon Manager")]
	[Obsolete]
	public class PlayerWeaponManager : WeaponManager
	{
		/// <summary>
		/// Must be 1 to 4, because it picks both the fire button and whether cycling raises the UI
		/// event.
		/// </summary>
		public int fireNumber;
		public string weaponManagerName;
		protected int activeWeaponIndex;


		new public void Start()
		{
			base.Start();
			switch (fireNumber)
			{
				case 1:
					APBInput.addBinding(APBButtons.P1Fire1, APBButtonState.DOWN, fire);
					break;
				case 2:
					APBInput.addBinding(APBButtons.P1Fire2, APBButtonState.DOWN, fire);
					break;

				case 3:
					APBInput.addBinding(APBButtons.P1Fire3, APBButtonState.DOWN, fire);
					break;


				case 4:
					APBInput.addBinding(APBButtons.P1Fire4, APBButtonState.DOWN, fire);
					break;
				// A fireNumber outside 1 to 4 leaves firing unbound but still binds weapon cycling
				// below.
				default:
					Debug.LogError("PlayerWeaponManger has an invalid fireNumber (" + fireNumber + ")");
					break;
			}

			APBInput.addBinding(APBButtons.P1Select, APBButtonState.PRESSED_ONESHOT, CycleWeapon);

		}

		public void CycleWeapon()
		{

			// Wraps past the last weapon, so with three weapons the index goes 0, 1, 2, 0. An
			// empty weaponArmory makes the integer modulo throw DivideByZeroException.
			activeWeaponIndex = (activeWeaponIndex + 1) % weaponArmory.Count;
			activeWeapon = weaponArmory[activeWeaponIndex];

			CheckEventUpdate();
		}

		private void CheckEventUpdate()
		{
			switch (fireNumber)
			{
				case 1:

					break;
				case 2:
					Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate));
					break;

				case 3:
					Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate));
					break;


				case 4:
					Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate));
					break;
				default:
					Debug.LogError("PlayerWeaponManger has an invalid fireNumber (" + fireNumber + ")");
					break;
			}
		}

	}
}

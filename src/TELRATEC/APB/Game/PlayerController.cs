/*
 * Turns player input into movement and weapon fire. Awake takes the input singleton; Start hooks
 * handlers into its Pressed and Released tables and the entity core, and gives each ammo to the
 * weapons tagged with its key, while OnDeath removes the same input hooks. FixedUpdate feeds stick
 * values to the motor, and Update repeats primary fire while auto-fire is on and the button reads
 * 1. Entity events toggle auto and charge fire and add bombs or hearts, and a charged primary
 * release raises an EntityFire ChargeShot event graded by how long the button was held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATEC.APB.Game
{
	public class PlayerController : BasicBehaviour 
	{

		public float MovementSpeed;
		[SerializeField] bool autoFire;
		[SerializeField] bool chargeFire;
		public string FirstKey;
		public string SecondKey;
		public string ThirdKey;
		public string FourthKey;
        public string ChargeNoneKey;

        public BasicAmmo SecondAmmo;
        public BasicAmmo ThirdAmmo;
        public BasicAmmo FourthAmmo;
        private float chargeStartTime;
        [SerializeField] float chargeMidTime;
        [SerializeField] float chargeFullTime;

        private IInputController input;
		private Vector2 lastInput = Vector2.zero;
		private EntityCore core;

        private Animator playerAnimator;
        private BasicHealth playerHealth;

        void Awake () {
			// Awake runs before Start, so the input tables exist when Start registers handlers.
			input = Singleton<InputController>.Instance;
		}



		void Start () 
		{
			core = GetComponent<EntityCore>();
			core.Register(GameEvent.T.EntityPowerUp, OnEntityPowerUp);
			// Health-change events go to the power-up handler, which acts only on BombUp and
			// HealthUp messages.
			core.Register(GameEvent.T.EntityHealthChange, OnEntityPowerUp);
			core.Register(GameEvent.T.EntityFire, ShotTypeToggle);

			// A primary press both fires and starts a charge; both handlers join the same
			// multicast entry.
			InputRegister(input.Pressed, InputCodes.ActionPrimary, FireFirst);
			InputRegister(input.Pressed, InputCodes.ActionPrimary, ChargeStart);
			InputRegister(input.Released, InputCodes.ActionPrimary, ChargeEnd);
			InputRegister(input.Pressed, InputCodes.ActionSecondary, FireSecond);
			InputRegister(input.Pressed, InputCodes.ActionTertiary, FireThird);
			InputRegister(input.Pressed, InputCodes.ActionQuaternary,FireFourth);
			InputRegister(input.Pressed, InputCodes.ActionStart, StartButton);
			Core.EntityDestroy += OnDeath;


            playerAnimator = this.gameObject.GetComponent<Animator>();
            playerHealth = GetComponent<BasicHealth>();








            // A weapon tagged with several keys ends with the ammo of the last match, so
            // FourthAmmo wins.
            weaponManager.weaponList
				.Where (x => x.Tags.Contains(SecondKey))
				.ToList()
                .ForEach(w =>
                {
                    w.CurrentAmmo = SecondAmmo;
                });
            weaponManager.weaponList
                .Where (x => x.Tags.Contains(ThirdKey))
                .ToList()
                .ForEach(w =>
                {
                    w.CurrentAmmo = ThirdAmmo;
                });
           weaponManager.weaponList
                .Where (x => x.Tags.Contains(FourthKey))
                .ToList()
                .ForEach(w =>
                {
                    w.CurrentAmmo = FourthAmmo;
                });

        }



        void BombChange(object sender, GameEvent e)
        {
            SecondAmmo.ammoCount++;
        }
        void ShotTypeToggle(object sender, GameEvent e)
        {
            // Any other message leaves both flags unchanged, and the auto and charge checks are
            // independent of each other.
            if (e.Message == "AutoFireOn")
                autoFire = true;
            else if (e.Message == "AutoFireOff")
                autoFire = false;

            if (e.Message == "ChargeFireOn")
                chargeFire = true;
            else if (e.Message == "ChargeFireOff")
                chargeFire = false;
        }

		public void Update ()
		{
			// This fires every frame while the button reads exactly 1, on top of the press
			// handler's shot.
			if(autoFire && input.GetValue(InputCodes.ActionPrimary) == 1)
			{
				FireFirst(InputCodes.ActionPrimary);
			}
			base.Update();
		}

		public void FixedUpdate ()
		{
			UpdateMovement();
		}

		private void StartButton (InputCodes code)
		{
			// The start button reports to the global GameCore, not this entity's core.
			Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.InputDetect, "StartPushed"));
		}

		private void FireFirst (InputCodes code)
		{
			weaponManager.FireTagged(FirstKey);
		}
		private void FireSecond (InputCodes code)
		{
			weaponManager.FireTagged(SecondKey);
			// The spell-count update is sent on every press of the second action.
			Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate, "spellcountupdate"));
		}
		private void FireThird (InputCodes code)
		{
			weaponManager.FireTagged(ThirdKey);
		}
		private void FireFourth (InputCodes code)
		{
			weaponManager.FireTagged(FourthKey);
		}

        private void ChargeStart(InputCodes code)
        {
            if (chargeFire)
            {
                chargeStartTime = Time.time;
                // The Charging effect is raised here and again on each firing release.
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityPlayerEffect, "Charging"));
            }
        }

        private void ChargeEnd(InputCodes code)
        {
            // chargeStartTime is 0 when no press started a charge, and such a release fires nothing.
            if (chargeFire && chargeStartTime != 0)
            {
                float chargeTime = Time.time - chargeStartTime;

                // Time is truncated to whole seconds; a 1.5 s hold gives 1 and takes this first
                // branch, and a hold past chargeFullTime fires the full charge.
                if ((int)chargeTime <= 1)
                {
                    // A hold under 2 s fires ChargeShot:0.
                    core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeShot:0"));
                    Core.OnEvent(this, new GameEvent(GameEvent.T.EntityPlayerEffect, "Charging"));
                    // Clearing the start time makes a later release without a new charge fire
                    // nothing.
                    chargeStartTime = 0;
                }
                else if ((int)chargeTime >= 1 && (int)chargeTime <= chargeMidTime)
                {
                    // With chargeMidTime 3, a 2.7 s hold truncates to 2 and fires ChargeShot:3;
                    // the value sent is the threshold, not the hold time.
                    core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeShot:" + (int)chargeMidTime));
                    Core.OnEvent(this, new GameEvent(GameEvent.T.EntityPlayerEffect, "Charging"));
                    chargeStartTime = 0;
                }
                else if ((int)chargeTime >= chargeMidTime)
                {
                    // With chargeMidTime 3, a 3.2 s hold truncates to 3 and is taken by the middle
                    // branch, so this branch needs 4 s or more.
                    core.OnEvent(this, new GameEvent(GameEvent.T.EntityFire, "ChargeShot:" + (int)chargeFullTime));
                    Core.OnEvent(this, new GameEvent(GameEvent.T.EntityPlayerEffect, "Charging"));
                    chargeStartTime = 0;
                }
            }
        }

        private void UpdateMovement ()
		{
			var inputR = Singleton<InputController>.Instance;

			var horizontal = inputR.GetValue(InputCodes.ActionMoveHorizontal);
			var vertical = inputR.GetValue(InputCodes.ActionMoveVertical);

			AnimMessage(horizontal, vertical);
			// Vertical is negated: full input (1, 1) becomes (1, -1) with magnitude about 1.41,
			// giving 1.41 × MovementSpeed.
			lastInput.Set(horizontal, -vertical);
			motor.speed = lastInput.magnitude * MovementSpeed;
			motor.direction = lastInput;
			
		}

        #region animation

        public void AnimMessage(float x, float y)
        {
            playerAnimator.SetFloat("SpeedHorizontal", x);
        }

        #endregion
		private void OnEntityPowerUp(object source, GameEvent args)
		{
			// A BombUp at the limit falls through to the HealthUp check, which it doesn't match,
			// so nothing happens.
			if(args.Message == "BombUp" && SecondAmmo.ammoCount != SecondAmmo.ammoLimit)
			{
				SecondAmmo.ammoCount++;
				Singleton<GameCore>.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate, "spellcountupdate"));
			}
			else if(args.Message == "HealthUp")
			{
				playerHealth.addHearts(1);
			}
		}
		private void OnDeath(object source, GameEvent message)
		{
			// These calls mirror Start's registrations so a destroyed player stops receiving
			// input.
			InputDeregister(input.Pressed, InputCodes.ActionPrimary, FireFirst);
			InputDeregister(input.Pressed, InputCodes.ActionPrimary, ChargeStart);
			InputDeregister(input.Released, InputCodes.ActionPrimary, ChargeEnd);
			InputDeregister(input.Pressed, InputCodes.ActionSecondary, FireSecond);
			InputDeregister(input.Pressed, InputCodes.ActionTertiary, FireThird);
			InputDeregister(input.Pressed, InputCodes.ActionQuaternary,FireFourth);
			InputDeregister(input.Pressed, InputCodes.ActionStart, StartButton);
			Core.EntityDestroy -= OnDeath;
			core.EntityPowerUp -= OnEntityPowerUp;
			core.EntityHealthChange -= OnEntityPowerUp;
			core.EntityFire -= ShotTypeToggle;
		}
		private void InputRegister(Dictionary<InputCodes, Action<InputCodes>> d, 
			InputCodes code, 
			Action<InputCodes> action)
		{
			if(d.ContainsKey(code) == false)
			{
				// A null entry is added first so += through the indexer works; combining null with
				// a delegate gives that delegate.
				d.Add(code, null);
			}
			d[code] += action;
		}

		private void InputDeregister(Dictionary<InputCodes, Action<InputCodes>> d, 
			InputCodes code, 
			Action<InputCodes> action)
		{
			if(d.ContainsKey(code))
			{
				// Removing the last handler leaves the key in place with a null value.
				d[code] -= action;
			}
		}

	}
}

/*
 * Older weapon selector that keeps a list of Weapon components with one of them active. It gates
 * firing with a shared cooldown and ammunition count. fire triggers the active weapon and posts a
 * UISpellCountUpdate event. fireAll triggers every listed weapon under the same gate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Prototype
{
    [Obsolete]
    [AddComponentMenu("APB/Weapon Scripts/Weapon Manager")]
    public class WeaponManager : MonoBehaviour
    {
        protected Weapon activeWeapon;
        public List<Weapon> weaponArmory = new List<Weapon>();
        public float cooldownSeconds = 0.3f;

        //Initialize these to whatever you want.
        /// <summary>
        /// Amount of firings remaining before unable to shoot,
        /// use '-1' for unlimited firing.
        /// </summary>
        public int ammunitionRemaining = -1;

        float cooldownRemaining;

        public void Start()
        {

        }

        public void FixedUpdate()
        {
            // Inside FixedUpdate, Unity's deltaTime equals the fixed step, so the cooldown drops
            // by one step each physics tick until a shot resets it.
            cooldownRemaining -= Time.deltaTime;
        }

        /// <summary>
        /// Makes an empty weapon object you can play around with!
        /// </summary>
        public void addWeapon()
        {
            weaponArmory.Add(gameObject.AddComponent<Weapon>());
            // The first listed weapon becomes active, not the one just added.
            activeWeapon = weaponArmory[0];
        }

        /// <summary>
        /// Requests a weapon fire. Will fire in symmetry if multiple weapons present.
        /// </summary>
        public void fire()
        {
            if (activeWeapon == null)
            {
                // With no weapon active, this call only selects the first one and fires nothing;
                // the next call can fire.
                activeWeapon = weaponArmory[0];
                return;
            }

            if (cooldownRemaining >= 0)
                return;
            // A count of 0 blocks firing. Any negative count is unlimited, since only positive
            // counts are decremented, so a count of 2 allows two shots and then stops.
            if (ammunitionRemaining == 0)
                return;

            cooldownRemaining = cooldownSeconds;
            if (ammunitionRemaining > 0) ammunitionRemaining--;

            activeWeapon.FireTrigger((Vector2)transform.position);
            GameCore.Instance.OnEvent(this, new GameEvent(GameEvent.T.UISpellCountUpdate, "UISpellCountUpdate"));
        }

        public void removeWeapon(Weapon item)
        {
            if (weaponArmory.Remove(item))
            {
                Destroy(item);
                // The removed component is destroyed, and the active weapon falls back to the
                // first remaining one, or none.
                activeWeapon = weaponArmory.Count > 0 ? weaponArmory[0] : null;
            }
        }

        public void activateWeapon(int index)
        {
            if (index >= 0 && index < weaponArmory.Count)
            {
                activeWeapon = (weaponArmory[index]);
            }
        }

        public void fireAll()
        {
            if (cooldownRemaining >= 0)
                return;
            if (ammunitionRemaining == 0)
                return;

            cooldownRemaining = cooldownSeconds;
            if (ammunitionRemaining > 0) ammunitionRemaining--;

            foreach(Weapon w in weaponArmory)
            {
                w.FireTrigger((Vector2)transform.position);
            }
        }

    }
}

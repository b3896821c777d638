using System.Collections.Generic;
using UnityEngine;





namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Weapon Scripts/Basic Weapon Manager")]
    public class BasicWeaponManager : EntityMonoBehaviour, IWeaponManager
    {
        /// <summary>
        /// All three lists are filled once in Awake; weapons or ammo added later are not picked up.
        /// </summary>
        private List<IWeapon> _weaponList;          //Contains all Weapons on this gameObject
        private List<IWeapon> _activeWeaponList;    //Only weapons that will respond to the Fire command.
        private List<IAmmo> _ammoList;              //Contains all Ammo objects held directly on gameobject

        /// <summary>
        /// Maps each tag to its weapons; a weapon listing a tag twice is added twice and fires
        /// twice.
        /// </summary>
        private Dictionary<string, List<IWeapon>> taggedWeapons;

        public List<IWeapon> weaponList
        {
            get { return _weaponList; }
        }

        public List<IWeapon> activeWeaponList
        {
            get { return _activeWeaponList; }
        }

        public List<IAmmo> ammoList
        {
            get { return _ammoList; }
        }

        /// <summary>
        /// Set up Weapon Lists
        /// </summary>
        private void Awake()
        {
            // Weapon lists must be built first, since the tag dictionary reads _weaponList.
            createWeaponLists();
            createAmmoList();
            createTagDictionary();
        }

        private void createTagDictionary()
        {
            taggedWeapons = new Dictionary<string, List<IWeapon>>();
            foreach (IWeapon weap in _weaponList)
            {
                addWeaponTags(weap);
            }
        }

        private void addWeaponTags(IWeapon weap)
        {
            //naive, but also doesn't hurt anything at start to massively overwrite local value. fast.
            foreach (string tag in weap.Tags)
            {
                if (!taggedWeapons.ContainsKey(tag))
                {
                    taggedWeapons.Add(tag, new List<IWeapon>());
                }
                taggedWeapons[tag].Add(weap);
            }
        }
        private void createWeaponLists()
        {
            _weaponList = new List<IWeapon>();
            _activeWeaponList = new List<IWeapon>();
            IWeapon[] weaponsHeld = gameObject.GetComponents<IWeapon>();
            foreach (IWeapon weap in weaponsHeld)
            {
                _weaponList.Add(weap);
                // A weapon is active when its component is enabled at Awake.
                if (weap.WeaponActive)
                {
                    _activeWeaponList.Add(weap);
                }
            }
        }
        private void createAmmoList()
        {
            _ammoList = new List<IAmmo>();
            IAmmo[] ammoHeld = gameObject.GetComponents<IAmmo>();
            foreach (IAmmo ammo in ammoHeld)
            {
                _ammoList.Add(ammo);
            }
        }
        /// <summary>
        /// Fires all weapons in activeWeaponList.
        /// </summary>
        public void FireActive()
        {
            // Each weapon checks its own cooldown and ammo, so this may fire none of them.
            foreach (IWeapon ActiveWeap in _activeWeaponList)
            {
                ActiveWeap.Fire();
            }
        }

        /// <summary>
        /// Adds all weapons on this object to activeWeaponList
        /// </summary>
        public void ActivateAll()
        {
            foreach (IWeapon Weap in _weaponList)
            {
                ActivateWeapon(Weap);
            }
        }

        /// <summary>
        /// Removes all weapons on this object from activeWeaponList
        /// </summary>
        public void DeactivateAll()
        {
            // Iterates a copy because DeactivateWeapon removes from the active list during the
            // loop.
            foreach (IWeapon Weap in new List<IWeapon>(_activeWeaponList))
            {
                DeactivateWeapon(Weap);
            }
        }

        /// <summary>
        /// Adds specified weapon to activeWeaponList if it's not there already
        /// and it is actually on this object in the period between when the game begins and sets up its lists.
        /// </summary>
        /// <param name="weap">Weapon to add</param>
        public void ActivateWeapon(IWeapon weap)
        {
            // Weapons already enabled are skipped, so one enabled outside the manager is never
            // added to the active list.
            if (!weap.WeaponActive)
            {
                weap.WeaponActive = true;

                // Reads the flag back because a weapon may refuse activation.
                if (weap.WeaponActive)
                {
                    _activeWeaponList.Add(weap);
                }
                else
                {
                    Debug.LogWarning("Weapon could not be activated: " + weap);
                }
            }
        }

        /// <summary>
        /// Attempts to add a list of weapons to activeWeaponList
        /// </summary>
        /// <param name="weapons">Weapon list to add</param>
        public void ActivateWeaponList(List<IWeapon> weapons)
        {
            foreach (IWeapon weap in weapons)
            {
                ActivateWeapon(weap);
            }
        }

        /// <summary>
        /// Removes the specified weapon from activeWeaponList, if it is there already
        /// </summary>
        /// <param name="weap">Weapon to remove</param>
        public void DeactivateWeapon(IWeapon weap)
        {
            // A weapon disabled elsewhere stays in the active list, since this check skips it.
            if (weap.WeaponActive)
            {
                weap.WeaponActive = false;

                if (!weap.WeaponActive)
                {
                    _activeWeaponList.Remove(weap);
                }
                else
                {
                    Debug.LogWarning("Weapon could not be deactivated: " + weap);
                }
            }
        }

        /// <summary>
        /// Attempts to remove a list of weapons from activeWeaponList
        /// </summary>
        /// <param name="weapons">Weapon list to remove</param>
        public void DeactivateWeaponList(List<IWeapon> weapons)
        {
            foreach (IWeapon weap in weapons)
            {
                DeactivateWeapon(weap);
            }
        }

        public void FireTagged(string tag)
        {
            // An unknown tag does nothing. Tagged weapons fire whether or not they are in the
            // active list, though disabled ones fail their own ready check.
            if (taggedWeapons.ContainsKey(tag))
            {
                foreach(var weap in taggedWeapons[tag])
                {
                    weap.Fire();
                }
            }
        }
    }
}

/*
 * Serializable repeater shot settings with the same field layout as Normal, so Unity can edit them
 * in the inspector.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.Weapons.ShotType
{
    [System.Serializable]
    public struct Repeater
    {
        public GameObject bullet;

        public int damageMod;

        public float speed;

        [Tooltip("Cooldown rate of the weapon.")]
        public float fireWait;

        public Vector2 Direction;
        public Vector2 Acceleration;
    }
}

/*
 * Serializable single-bullet shot settings: one bullet object, an integer damage modifier, speed,
 * cooldown wait, and direction and acceleration vectors.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.Weapons.ShotType
{
    [System.Serializable]
    public struct Normal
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

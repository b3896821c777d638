/*
 * Serializable shot settings with three bullet objects, each paired by tier with its own damage
 * modifier, plus shared speed, cooldown, direction and acceleration values.
 */
using UnityEngine;

namespace TELRATEC.APB.Game.Weapons.ShotType
{
    [System.Serializable]
    public struct Charge
    {
        public GameObject lowBullet;
        public GameObject midBullet;
        public GameObject highBullet;

        public int lowDamageMod;
        public int midDamageMod;
        public int highDamageMod;

        public float speed;

        [Tooltip("Cooldown rate of the weapon. The cool down rate is multiplied by the damageMod")]
        public float fireWait;

        public Vector2 Direction;
        public Vector2 Acceleration;
    }
}

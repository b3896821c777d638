/*
 * Inspector-editable settings for one shot level: bullet prefab, damage modifier, speed, fire
 * wait, and EXP needed for the next level.
 */
using System;
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [Serializable]
    public struct UpgradableShotStruct
    {
        public GameObject bullet;
        public int damageMod;
        public float speed;
        public float fireWait;
        [Tooltip("The amount of EXP required to get to the next level")]
        public float nextLvlEXPReq;
    }
}

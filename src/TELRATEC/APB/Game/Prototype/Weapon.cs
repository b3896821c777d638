using System;
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Prototype
{
    [Obsolete]
    [AddComponentMenu("APB/Weapon Scripts/Weapon")]
    public class Weapon : MonoBehaviour
    {
        public GameObject bullet;
        public float speed;

        public Vector2 direction;
        public Vector2 offset;

        void Start()
        {

        }

        void Update()
        {
        }

        /// <summary>
        /// Use this! To fire the attached bullet.
        /// </summary>
        /// <param name="location"></param>
        public void FireTrigger(Vector2 location)
        {
            PreFire();
            Fire(location);
            AfterFire();
        }

        protected void PreFire()
        {

        }

        /// <summary>
        /// Super basic example bullet system! Instantiates the bullet and gives it a direction.
        /// </summary>
        /// <param name="location">The position to fire the bullet from, usually transform.position</param>
        /// <returns></returns>
        protected GameObject Fire(Vector2 location)
        {
            // Rotation looks along a 2D direction; Motor.SetDirection then sets the final heading.
            GameObject created = Instantiate(this.bullet, location + offset, Quaternion.LookRotation(direction));
            Motor motor = created.GetComponent<Motor>();
            motor.SetDirection(direction);
            motor.SetSpeed(speed);
            return created;
        }

        protected void AfterFire()
        {

        }
    }
}

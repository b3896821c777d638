/*
 * Sends a skull enemy charging at the tagged target. Start aims it once through Charge, which sets
 * the motor speed, direction and acceleration, and OnDestroy spawns each prefab in dropList where
 * the skull was. The target is found by tag on first use and cached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class HorseSkullAi : BasicBehaviour
    {
        private GameObject _targetObject;
        private GameObject targetObject
        {
            get
            {
                // The lookup runs only while nothing is cached; after a failed lookup it runs
                // again on the next access.
                if (_targetObject == null)
                {
                    _targetObject = GameObject.FindGameObjectWithTag(TargetObjectTag);
                    if (_targetObject == null)
                    {
                        Debug.LogError("Cannot find object with tag " + TargetObjectTag);
                    }
                }
                return _targetObject; 
            }
        }
        private Animator anim;
        private BasicWeapon weapon;
        private SpriteRenderer sprite;
        [SerializeField] private float movementSpeed = 100;
        [SerializeField] private float movementAcceleration;
        [SerializeField] private List<GameObject> dropList;
        public string TargetObjectTag;

        void Start()
        {
            weapon = GetComponent<BasicWeapon>();
            sprite = GetComponent<SpriteRenderer>();
            Charge(targetObject);
        }

        private void Charge(GameObject obj)
        {
            motor.speed = movementSpeed;
            // The direction comes from local positions and is set only once, so the skull keeps
            // its first heading.
            motor.direction = targetObject.transform.localPosition - transform.localPosition;
            // Acceleration scales with the unnormalised offset. A target 200 units to the right
            // with movementAcceleration 0.5 gives an acceleration of (100, 0).
            motor.acceleration = motor.direction * movementAcceleration;
        }

        void OnDrawGizmosSelected()
       {
            Color originalColor = Gizmos.color;
            Gizmos.color = Color.red;

            Vector3 pos = transform.position;
            Vector3 targetPos = targetObject.transform.position;
            Gizmos.DrawLine(pos, targetPos);

            Gizmos.color = originalColor;
       }

        void OnDestroy()
        {
            // Each listed prefab spawns once at the skull's position and rotation, so a prefab
            // listed twice drops twice.
            foreach (GameObject obj in dropList)
            {
                Instantiate(obj, transform.position, transform.rotation);
            }
        }
    }
}

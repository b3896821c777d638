/*
 * Turns 2D trigger enter and exit on any instance into static events shared by every
 * ContextMaster. Each event passes the instance and the other object, so listeners subscribe once
 * rather than per instance.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Misc Scripts/Context Master")]
    [RequireComponent(typeof(Collider2D))]
    public class ContextMaster : MonoBehaviour
    {
        public delegate void APBEventDelegate(MonoBehaviour source, GameObject target);
        public static event APBEventDelegate ContextEnter;
        public static event APBEventDelegate ContextExit;

        void OnTriggerEnter2D(Collider2D coll)
        {
            OnContextEnter(this, coll.gameObject);
        }

        void OnTriggerExit2D(Collider2D coll)
        {
            OnContextExit(this, coll.gameObject);
        }

        private static void OnContextEnter(MonoBehaviour source, GameObject target)
        {
            // An event with no subscribers is null, and invoking it would throw.
            if (ContextEnter != null)
            {
                ContextEnter(source, target);
            }
        }

        private static void OnContextExit(MonoBehaviour source, GameObject target)
        {
            if (ContextExit != null)
            {
                ContextExit(source, target);
            }
        }
    }
}

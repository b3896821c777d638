using UnityEngine;
using System.Collections.Generic;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// Area weapon that grows its trigger radius in a repeating sweep and damages receivers it has
    /// caught.
    /// </summary>
    public class DestroyAll : BasicBehaviour
    {
        public float updateDelay; //how long we wait to decrease health of object
        private float nextProcessingTime;
        public float colliderTime; //how long the collider is open
        [SerializeField]
        List<BasicDamageReceiver> _damageList;
        CircleCollider2D coll;

        // Use this for initialization
        void Start()
        {
            coll = GetComponent<CircleCollider2D>();
            // The collider is forced on at start even if the prefab has it disabled.
            coll.enabled = true;   
        }

        //when something enter the collider, add it to damagelist
        void OnTriggerEnter2D(Collider2D other)
        {
            BasicDamageReceiver objectHit = other.gameObject.GetComponent<BasicDamageReceiver>();
            // Objects without a BasicDamageReceiver add null, which ApplyDamage skips.
            _damageList.Add(objectHit);
        }


        //we apply damage to the object in the list, which is objects that get hmit by the laser
        //we wait sometime before we decrease the health of the object in the damage list
        //this continues until the timer run out which the function will be called in the update with parameters
        void ApplyDamage()
        {
            nextProcessingTime += Time.deltaTime;
            if(_damageList.Count > 0)
            {
                // Iterates a copy so that objects can be removed from the list during the loop.
                foreach(BasicDamageReceiver obj in _damageList.ToArray()) //for every object in the list of health
                {
                    //if the delaytime is the same as timer, we can apput damage, which is done in basic behavior
                    if (nextProcessingTime > updateDelay && obj != null)
                    {
                        // Enemy-tagged receivers stay in the list and can be hit again. Others are
                        // hit once and then dropped.
                        if (obj.gameObject.tag == "Enemy")
                        {
                            obj.applyDamage(damage); //use the apply damage, only enemies with large health like bosses get damaged
                            nextProcessingTime = 0f;
                        }
                        else
                        {
                            obj.applyDamage(damage); //use the apply damage
                            _damageList.Remove(obj); //stop tracking the object
                            nextProcessingTime = 0f;
                        }
                    }
                }
            }  
        }

        //update is called every frame per second
        //the radius of the collider is made bigger every frame to simulate the width of the laser
        void Update()
        {
            colliderTime -= Time.deltaTime;
            if (colliderTime <= 0)
            {
                ApplyDamage();
            }
            
            // The radius steps 0, 50, … 250, 300 and then resets to 0, a seven-frame cycle that
            // does not depend on frame time.
            if (coll.radius <= 250f)
            {
                coll.radius += 50f;
            }
            else if (coll.radius >= 250f)
            {
                coll.radius = 0f;
            }
        } 
    }
}

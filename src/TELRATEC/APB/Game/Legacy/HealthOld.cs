/*
 * Tracks an entity's hearts. When two HealthOld objects touch in the chosen collision or trigger
 * phase, each queues the other as a damage dealer. The queue is applied once in the next
 * FixedUpdate, and a cooldown window of frames then turns further contacts into glances. Hit,
 * glance, health-change and death events go out through Core.OnEvent, and string commands of the
 * form Command:value can set the resist tag, hearts or damage.
 */
using UnityEngine;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Legacy
{
    [AddComponentMenu("APB/Life/Health Old")]
    [RequireComponent(typeof(Rigidbody2D))]
    public class HealthOld : EntityMonoBehaviour
    {
        /// <summary>
        /// Selects which contact phase counts. None matches no handler, so contacts of that kind
        /// are ignored.
        /// </summary>
        public enum collisionBehavior
        {
            Enter = 0,
            Stay = 1,
            Exit = 2,
            None = 3
        }

        public bool invulnerable = false;
        public int heart = 2;
        public int heartLimit = 10;
        public int meleeDamage = 1;
        /// <summary>
        /// Frames after the last damage step during which contacts only glance.
        /// </summary>
        public int cooldown = 1;
        public string resistTag = "";
        /// <summary>
        /// Frame of the last damage step, or of Awake, and the start of the cooldown window.
        /// </summary>
        int frameCount;

        public collisionBehavior colliderBehavior = collisionBehavior.Enter;
        public collisionBehavior triggerBehavior = collisionBehavior.Stay;

        delegate void Buffer();
        System.Collections.Generic.List<HealthOld> damageBuffer = new System.Collections.Generic.List<HealthOld>();
        /// <summary>
        /// Is silence while nothing is queued and dealDamage once a dealer is queued. FixedUpdate
        /// calls it, so damage lands at most once per physics step.
        /// </summary>
        Buffer buffer;

        private bool invuln
        {
            get
            {
                // Damaged at frame 200 with cooldown 1, frames 200 and 201 give 0 and 1, both <=
                // 1, so they are invulnerable, and frame 202 is not. The same window follows
                // Awake.
                return (invulnerable || (Time.frameCount - frameCount) <= cooldown);
            }
        }

        void Awake()
        {
            frameCount = Time.frameCount;
            buffer = silence;
        }

        // Use this for initialization
        void Start()
        {
           
            // Sends the starting heart count.
            Core.OnEvent(this, new GameEvent(GameEvent.T.EntityHealthChange, "Health:" + heart));
        }

        // Update is called once per frame
        void Update()
        {

        }

        void FixedUpdate()
        {
            buffer();
        }

        /// <summary>
        /// Registration is mutual, and each side accepts only outside its own cooldown. A contact
        /// with no HealthOld still reports through reportEvents, which runs the death path if heart
        /// is already 0 or less.
        /// </summary>
        void OnCollisionStay2D(Collision2D coll)
        {
            if (colliderBehavior == collisionBehavior.Stay)
            {
                HealthOld df = coll.gameObject.GetComponent<HealthOld>();
                if (df != null)
                {
                    registerDamageBuffer(df);
                    df.registerDamageBuffer(this);
                }
                else
                {
                    //whack non-damage-dealing terrain without losing health
                    reportEvents(false);
                }
            }
        }

        /// <summary>
        /// Triggers default to Stay, so an overlap registers on every physics step, limited by the
        /// duplicate check and the cooldown.
        /// </summary>
        void OnTriggerStay2D(Collider2D coll)
        {
            if (triggerBehavior == collisionBehavior.Stay)
            {
                HealthOld df = coll.gameObject.GetComponent<HealthOld>();
                if (df != null)
                {
                    registerDamageBuffer(df);
                    df.registerDamageBuffer(this);
                }
                else
                {
                    //whack non-damage-dealing terrain without losing health
                    reportEvents(false);
                }
            }
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            if (colliderBehavior == collisionBehavior.Enter)
            {
                HealthOld df = coll.gameObject.GetComponent<HealthOld>();
                if (df != null)
                {
                    registerDamageBuffer(df);
                    df.registerDamageBuffer(this);
                }
                else
                {
                    //whack non-damage-dealing terrain without losing health
                    reportEvents(false);
                }
            }
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (triggerBehavior == collisionBehavior.Enter)
            {
                HealthOld df = coll.gameObject.GetComponent<HealthOld>();
                if (df != null)
                {
                    registerDamageBuffer(df);
                    df.registerDamageBuffer(this);
                }
                else
                {
                    //whack non-damage-dealing terrain without losing health
                    reportEvents(false);
                }
            }           
        }

        void OnCollisionExit2D(Collision2D coll)
        {
            if (colliderBehavior == collisionBehavior.Exit)
            {
                HealthOld df = coll.gameObject.GetComponent<HealthOld>();
                if (df != null)
                {
                    registerDamageBuffer(df);
                    df.registerDamageBuffer(this);
                }
                else
                {
                    //whack non-damage-dealing terrain without losing health
                    reportEvents(false);
                }
            }
        }

        void OnTriggerExit2D(Collider2D coll)
        {
            if (triggerBehavior == collisionBehavior.Exit)
            {
                HealthOld df = coll.gameObject.GetComponent<HealthOld>();
                if (df != null)
                {
                    registerDamageBuffer(df);
                    df.registerDamageBuffer(this);
                }
                else
                {
                    //whack non-damage-dealing terrain without losing health
                    reportEvents(false);
                }
            }
        }

        /// <summary>
        /// Subtracts every queued dealer's damage unless the dealer is gone or its tag equals
        /// resistTag. For example, heart 2 with two dealers of damage 1 ends at 0 and dies. A
        /// negative damage adds hearts.
        /// </summary>
        void dealDamage()
        {
            bool hurt = false;
            foreach(HealthOld damageDealer in damageBuffer)
            {
                if (damageDealer != null && damageDealer.getTag() != resistTag)
                {
                    heart -= damageDealer.getDamage();
                    hurt = true;
                }
            }
            // Only the upper bound is clamped: heart 9 healed by -3 becomes 12, then 10.
            if (heart > heartLimit) heart = heartLimit;

            reportEvents(hurt);
            damageBuffer.Clear();

            //dealt damage, reset invulerability frames
            this.frameCount = Time.frameCount;
            buffer = silence;
        }

        void silence()
        {
        }

        /// <summary>
        /// The same dealer is queued once per step. While in the cooldown window, the contact
        /// raises a glance instead of being queued.
        /// </summary>
        public void registerDamageBuffer(HealthOld dealer)
        {
            if (!invuln){
                if (damageBuffer.IndexOf(dealer) < 0)
                {
                    damageBuffer.Add(dealer);
                    buffer = dealDamage;
                }
            }
            else
            {
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityGlance));
            }
        }

        /// <summary>
        /// At 0 or below, the object's Collider components are turned off, the final health and a
        /// death event are sent, and the object is destroyed. Otherwise a hit sends hit plus
        /// health, and no hit sends a glance.
        /// </summary>
        void reportEvents(bool hurt)
        {
            if (heart <= 0)
            {
                foreach (Collider c in GetComponents<Collider>())
                    c.enabled = false;
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityHealthChange, "Health:" + heart));
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityDeath));
                Destroy(gameObject);
            }
            else if (hurt == true)
            {
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityHit));
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityHealthChange, "Health:" + heart));
            }
            else
            {
                Core.OnEvent(this, new GameEvent(GameEvent.T.EntityGlance));
            }
        }

        public int getDamage()
        {
            return meleeDamage;
        }

        public void setDamage(int dam)
        {
            meleeDamage = dam;
        }

        public string getTag()
        {
            return gameObject.tag;
        }

        public int getHeart()
        {
            return heart;
        }

        public void setHeart(int newHeart)
        {
            this.heart = newHeart;
            // Sends the new value without running the death check.
            Core.OnEvent(this, new GameEvent(GameEvent.T.EntityHealthChange, "Health:" + heart));
        }

        public void setInvulnerability(bool invulnState)
        {
            invulnerable = invulnState;
        }

        public bool getInvulnerability()
        {
            return invulnerable;
        }

        public void setResistTag(string resist)
        {
            resistTag = resist;
        }

        public string getResistTag()
        {
            return resistTag;
        }

        public void messageBehaviour(object source, GameEvent message)
        {
            parseMessages(message);
        }

        public void parseMessages(GameEvent message)
        {
            parseMessage(message.Message);
        }

        public void parseMessages(string[] messages)
        {
            foreach (string message in messages)
            {
                parseMessage(message);
            }
        }

        /// <summary>
        /// Splits on ':', so "SetHeart:3" calls setHeart(3). The three commands need text after the
        /// colon, SetHeart and SetDamage need an integer, and any further segments are ignored.
        /// </summary>
        public void parseMessage(string message)
        {
            if (message == null)
                return;

            string[] parts = message.Split(':');
            string command = parts[0];
            switch(command)
            {
                case "SetResistTag":
                    setResistTag(parts[1]);
                    break;
                case "SetHeart":
                    setHeart(int.Parse(parts[1]));
                    break;
                case "SetDamage":
                    setDamage(int.Parse(parts[1]));
                    break;
                default:
                    Debug.Log("Message not implemented for Health");
                    break;
            }
        }
    }
}

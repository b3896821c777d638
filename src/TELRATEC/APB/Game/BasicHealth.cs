using UnityEngine;
using System;

namespace TELRATEC.APB.Game
{
    /**
    Implementation of IHealth interface. 
    Allows the GameObject to take damage, be healed and fire/subscribe to a Health Change event
    **/
    [AddComponentMenu("APB/Life/Basic Health")]
    public class BasicHealth : EntityMonoBehaviour, IHealth
    {
        [SerializeField]
        private int hearts = 2; // Total Hearts
        [SerializeField]
        private int heartsMax = 10; // Maximum amount of hearts

        /**
        Directly call from inspector to get total hearts.
        @see IHealth.Hearts
        **/ 
        public int Hearts
        {
            get
            {
                return hearts;
            }
            set
            {
                int change; //eventual change by setting hearts to something.
                if (value > heartsMax)
                {
                    // Clamps only the upper bound: a value above heartsMax stores heartsMax and
                    // reports the clipped change, e.g. hearts 8, max 10, set 15 gives change +2.
                    // Negative values are stored as given.
                    change = heartsMax - hearts;
                    hearts = heartsMax;
                }
                else
                {
                    change = value - hearts;
                    hearts = value;
                }
                // Fires on every set, including a change of zero when the value equals the current
                // hearts.
                healthChange(change);
            }
        }

        /**
        Directly call from inspector to get maximum hearts.
        @see IHealth.HeartsMax
        **/ 
        public int HeartsMax
        {
            get
            {
                return heartsMax;
            }
            set
            {
                // Raising or lowering the cap fires no health change event, even when hearts is
                // pulled down to the new cap.
                heartsMax = value;
                //heartsMax can not be lower than hearts
                if (heartsMax < hearts)
                {
                    hearts = heartsMax;
                }
            }
        }

        /** 
        Implementation of IHealth EntityHealthChange.
        @see IHealth.EntityHealthChange
        **/
        public event EventHandler<GameEvent> EntityHealthChange;
        /** 
        Implementation of IHealth EntityDeath.
        @see IHealth.EntityDeath
        **/
        public event EventHandler<GameEvent> EntityDeath;

        /**
        Implementation of IHealth addHearts
        @see IHealth.addHearts
        **/
        public void addHearts(int value)
        {
            Hearts += value;
            // Any result at or below zero kills, so one large hit from 2 hearts to -5 still calls
            // death once.
            if (Hearts <= 0)
            {
                death();
            }
        }

        /**
        Handler for EntityHealthChange. Tells core to distribute if action required.
        Param: how much health was affected.
        **/
        private void healthChange(int change)
        {
            GameEvent ev = new GameEvent(GameEvent.T.EntityHealthChange, "BasicHealth changed, " + change);
            // Fire an event and the Core.
            if (EntityHealthChange != null)
            {
                EntityHealthChange(this, ev);
            }
            gameObject.GetEntityCore().OnEvent(this, ev);
            
        }

        /**
        Handler for EntityDeath. Tells core to destroy the owning GameObject.
        **/
        private void death()
        {
            GameEvent ev = new GameEvent(GameEvent.T.EntityDeath, "BasicHealth depleted, " + gameObject.name + " died.");
            // Fire an event and the Core.
            if (EntityDeath != null)
            {
                EntityDeath(this, ev);
            }
            gameObject.GetEntityCore().OnEvent(this, ev);
            // Listeners and the core are told first, then the object is destroyed, so handlers can
            // still read this GameObject during the event.
            Destroy(gameObject);
        }
    }
}

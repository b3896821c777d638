/*
 * Raises one TimerNotify event on GameCore, tagged with timer_tag, a set number of seconds after
 * Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game
{
    public class Timer : MonoBehaviour
    {

        public float seconds;
        public string timer_tag = "REPLACE ME";
        // Use this for initialization
        void Start()
        {
            StartCoroutine(RunTimer(Time.time + seconds));
        }

        /// <summary>
        /// Rechecks after each wait and leaves only when no time remains; with seconds 2 started at
        /// Time.time 10, fireTime is 12.
        /// </summary>
        protected IEnumerator RunTimer(float fireTime)
        {
            while (true)
            {
                var secondsToSleep = fireTime - Time.time;
                if (secondsToSleep <= 0)
                {
                    break;
                }
                yield return new WaitForSeconds(secondsToSleep);
            }
            // A coroutine keeps running while its component is disabled, so this suppresses the
            // event then.
            if (enabled)
            {
                GameEvent msg = new GameEvent(GameEvent.T.TimerNotify, timer_tag);
                Singleton<GameCore>.Instance.OnEvent(this, msg);
            }
        }
    }
}

/*
 * Registers an audio clip with AudioGod on Awake. An ID of 0 gets the next free ID, and the effect
 * is then stored under its ID, where PlayEffect looks it up.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Audio Scripts/Audio Effect")]
    public class AudioEffect : AudioReference
    {
        // Use this for initialization
        void Awake()
        {
            register();
        }

        protected override void register()
        {
            if (ID == 0)
            {
                AudioGod.registerEffect(this);
            }
            AudioGod.prepEffect(this);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}

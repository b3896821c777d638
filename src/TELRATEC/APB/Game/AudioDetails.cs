/*
 * Settings for one sound: whether it plays, which AudioGod effect ID it uses, and its volume and
 * pitch from 0 to 1.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [System.Serializable]
    public class AudioDetails
    {
        public bool active;
        public int index;
        [Range(0.0f, 1.0f)]
        public float volume;
        [Range(0.0f, 1.0f)]
        public float pitch;
    }
}

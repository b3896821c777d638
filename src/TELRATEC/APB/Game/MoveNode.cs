using System;
using UnityEngine;

namespace TELRATEC.APB.Game
{
    /// <summary>
    /// A single movement target handled by a Motor.
    /// </summary>
    [Serializable]
    public class MoveNode
    {
        public Vector2 targetLocation;
        public bool removeOnCallback;
        public float distanceForCallback;
        public float nodeSpeed;
        /// <summary>
        /// Not serialized by Unity, so it is only set from code.
        /// </summary>
        public System.Action callback;
    }
}

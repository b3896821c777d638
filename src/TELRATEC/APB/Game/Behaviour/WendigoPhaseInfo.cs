/*
 * Inspector-editable counts, timings and end threshold for one phase; Serializable so Unity shows
 * it in the inspector.
 */
using System;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour
{
    [Serializable]
    public struct WendigoPhaseInfo
    {
        public int actionCount;
        public int attackPerAction;
        public float timeBetweenAttack;
        public float timeBetweenAction;
        public float timeBetweenGesture;
        public float timeBetweenTransition;
        public float phaseEndThreshold;
    }
}

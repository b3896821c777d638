/*
 * Inspector-editable settings for one enemy movement phase: speed, start point, move vectors,
 * looping, DOTween ease, and a fire mode with a shot interval.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour
{
    [Serializable]
    public struct EnemyPhaseInfo
    {
        public float moveSpeed;
        public Vector3 startingPoint;
        public Vector2[] moveVectors;
        public bool infiniteLooping;
        public float loopCycles;
        public Ease easeType;
        public enum fireType {
            fireAfterEveryMove, fireContinuously, noFire, fireOnce, fireEachMove
        }
        public fireType fireMethod;
        public float timeBetweenContinuousShots;

    }
}

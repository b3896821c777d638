/*
 * Scene component that owns a PathController and draws it as editor gizmos. OnEnable rebuilds the
 * controller's distance table before use, and Reset gives a fresh empty controller. With DebugDraw
 * set, the path is drawn red, or yellow while selected, as short lines built from the controller's
 * position deltas and laid from this object's position.
 */
using System;
using UnityEngine;

namespace TELRATEC.APB.Game.Action
{
    public class Path : MonoBehaviour
    {
        [SerializeField]
        private PathController _controller;

        /// <summary>
        /// Not saved with the component, so it starts false each time the component loads.
        /// </summary>
        [NonSerialized]
        public bool DebugDraw = false;
        [Range(0.01f, 100f)]
        public float DebugLineResolution = 1f;      

        public PathController controller
        {
            get
            {
                return _controller;
            }
        }

        void OnEnable()
        {
            _controller.Setup();
        }

        void Reset()
        {
            _controller = new PathController();
        }

        public void OnDrawGizmos()
        {
            if(DebugDraw)
            {
                DrawDebugLinesGizmo(Color.red);
            }
        }

        public void OnDrawGizmosSelected()
        {
            if (DebugDraw)
            {
                DrawDebugLinesGizmo(Color.yellow);
            }
        }

        private void DrawDebugLinesGizmo(Color drawColor)
        {
            if (_controller.Count > 1)
            {
                if (_controller.PathLength <= 0)
                    _controller.Setup();
                Color store = Gizmos.color;
                Gizmos.color = drawColor;

                //transform pos is center of entity. so objects seem to be moving from center, which is off.
                float pathLength = _controller.PathLength;
                Vector3 center, next;
                float incr = DebugLineResolution;
                center = transform.position;
                next = center;
                // Steps by DebugLineResolution while a full step still fits: a length of 10 with a
                // step of 3 draws lines ending at 3, 6 and 9, and leaves the last 1 undrawn.
                for(float i = 0; i <= pathLength - incr; i += incr)
                {
                    next += _controller.DeltaPosition(i, i + incr);
                    Gizmos.DrawLine( center, next);
                    center = next;
                }
                Gizmos.color = store;
            }
        }
    }
}

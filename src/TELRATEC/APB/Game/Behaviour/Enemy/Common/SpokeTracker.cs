/*
 * Spawns numberOfBees bee objects as children and keeps two phase values per bee that change every
 * frame. Start builds the bees before filling aList and bList, so index i in beeList, aList and
 * bList belongs to the same bee, and Death removes that index from all three. Each frame
 * UpdateRotation advances the phases by the rotation rates times the frame time, alternating
 * direction by index, and MoveSpokes converts them into circle positions through
 * CalculatePosition. Once the last tracked bee dies, the tracker destroys its own game object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using TELRATEC.APB.Game;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    public class SpokeTracker : MonoBehaviour
    {
        public float beeRotation;
        public float spokeRotation;
        public int numberOfBees;
        public GameObject beePrefab;
        public float aRadius;
        public float bRadius;
        /// <summary>
        /// Bee phase in turns per bee; only the fractional part affects the position.
        /// </summary>
        private List<float> aList = new List<float>();
        /// <summary>
        /// Spoke phase in turns, spaced twice as far apart as aList.
        /// </summary>
        private List<float> bList = new List<float>();
        private List<BeeAi> beeList = new List<BeeAi>();

        // Use this for initialization
        void Start()
        {
            BuildBees(beePrefab);
            FillList();
        }

        // Update is called once per frame
        void Update()
        {
            MoveSpokes();
        }

        void FillList()
        {
            // With 5 bees the spacing is 0.2: aList is 0, 0.2, 0.4, 0.6, 0.8 and bList 0, 0.4,
            // 0.8, 1.2, 1.6, the last two acting as 0.2 and 0.6; zero bees leave both lists empty.
            float offset = 1f / numberOfBees;
            aList = Enumerable.Range(0, numberOfBees).Select(x => x * offset).ToList();
            bList = Enumerable.Range(0, numberOfBees).Select(x => 2 * x * offset).ToList();
        }

        void UpdateRotation()
        {
            float beeOffset = beeRotation * Time.deltaTime;
            float spokeOffset = spokeRotation * Time.deltaTime;

            // Bounded by aList, which always has the same length as bList because both are filled
            // and trimmed together.
            for (int i = 0; i < aList.Count; i++)
            {
                aList[i] += beeOffset;
                bList[i] += spokeOffset;
                // Alternating signs spin neighbours in opposite directions: with spokeRotation 1
                // and a 0.02 s frame, index 0 gains 0.02 turns and index 1 loses 0.02.
                beeOffset = -beeOffset;
                spokeOffset = -spokeOffset;
            }
        }

        void MoveSpokes()
        {
            UpdateRotation();
            for (int i = 0; i < beeList.Count; i++)
            {
                Vector3 basePosition = BeePosition(i);
                Vector3 spokePosition = SpokePosition(i);
            }
        }

        void BuildBees(GameObject b)
        {
            // A zero or negative numberOfBees creates no bees.
            while (beeList.Count < numberOfBees)
            {
                beeList.Add(MakeBee());
                // Registering Death on each bee's EntityDeath event is what lets the lists shrink
                // as bees die.
                beeList.Last().gameObject.GetEntityCore().Register(GameEvent.T.EntityDeath, Death);
            }
        }

        BeeAi MakeBee()
        {
            GameObject newBee = Instantiate(beePrefab);
            // Parenting under the tracker makes the bees move with it.
            newBee.transform.parent = this.transform;
            BeeAi s = newBee.GetComponent<BeeAi>();
            // A prefab lacking BeeAi gets one added, so each bee has the component the lists
            // track.
            if (s == null)
            {
                s = newBee.AddComponent<BeeAi>();
            }

            return s;
        }

        Vector3 BeePosition(int index)
        {
            Vector3 basePosition = CalculatePosition(aList[index], aRadius, Vector3.zero);
            // Using the first point as the center doubles the distance along the same angle: phase
            // 0.5 with aRadius 10 gives about (-20, 0, 0).
            Vector3 position = CalculatePosition(aList[index], aRadius, basePosition);

            return position;
        }

        Vector3 SpokePosition(int index)
        {
            Vector3 baseSpoke = CalculatePosition(bList[index], bRadius, Vector3.zero);
            // Same doubling with bRadius and the spoke phase.
            Vector3 spoke = CalculatePosition(bList[index], bRadius, baseSpoke);

            return spoke;
        }

        /// <summary>
        /// Calculates a point on a circle of the given radius around the center
        /// </summary>
        Vector3 CalculatePosition(float val, float radius, Vector3 center)
        {
            // The value counts turns: its fractional part is turned into an angle in radians
            // before Cos and Sin.
            val = (val - (float)Math.Truncate(val)) * 2 * Mathf.PI;

            // Phase 1.75 keeps 0.75, three quarters of a turn, giving about (0, -radius) plus the
            // center.
            return new Vector3(Mathf.Cos(val), Mathf.Sin(val)) * radius + center;
        }

        private void Death(object source, GameEvent message)
        {
            if (source is MonoBehaviour)
            {
                MonoBehaviour monoBehaviourSource = (MonoBehaviour)source;
                BeeAi beeAi = monoBehaviourSource.GetComponent<BeeAi>();
                int index = beeList.IndexOf(beeAi);
                // A BeeAi not in beeList gives -1 and nothing changes, so a repeated death event
                // for a removed bee is ignored.
                if (index < 0)
                {
                    return;
                }
                // Removing the same index from all three lists keeps bee i paired with phase i.
                aList.RemoveAt(index);
                bList.RemoveAt(index);
                beeList.Remove(beeAi);
                // When the last tracked bee is gone, the tracker removes its own object.
                if (beeList.Count == 0)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}

using UnityEngine;

namespace TELRATEC.APB.Game.Behaviour.Enemy.Common
{
    /**
     * Allows the controlling of a random bee bullet in the swarm from the center using a sin/cos and lower/higher random 
     * values. 
     */

    public class BeeAi : BasicBehaviour
    {
        EntityCore swarmCore;
        float Rotation;

        public bool randomSpeed;//when multiple bees instantiated, give random rotation speed
        [Range(-30, 30)] public float rotationSpeed;//randomly set to a value between lower and higher values.
        public float width;
        public float height;

        private void Start()
        {
            // Uses the nearest ancestor's EntityCore as the swarm, searching from the parent
            // upwards.
            swarmCore = GetGrandParent.GetComponentInGrandParent<EntityCore>(gameObject);
            Core.EntityDeath += Death;
            // A random starting angle spreads the bees around the ellipse.
            Rotation = Random.Range(0, Mathf.PI * 2);//sets the rotation angle.
            if (randomSpeed)
            {
                // Range(-30f, 30f) for floats can include both ends; negative values make the bee
                // orbit the other way.
                rotationSpeed = Random.Range(-30f, 30f);
            }
        }

        private void Death(object sender, GameEvent e)
        {
            // Tells the swarm that a bee died so it can update its count, then unsubscribes so the
            // report is sent only once.
            swarmCore.OnEvent(this, new GameEvent(GameEvent.T.EntityDeath, "Bee"));
            Core.EntityDeath -= Death;
        }

        private void FixedUpdate()
        {
            // Angle advances in radians, e.g. speed 30 turns about 4.8 times per second.
            Rotation += Time.deltaTime * rotationSpeed;//advance the rotation over time
            transform.localPosition = RotateAroundCenter(Vector3.zero);
        }

        private Vector3 RotateAroundCenter(Vector3 center) //Takes the sin/cos of the rotation value * width or height of bullet
        {
            // Traces an ellipse around the parent, with half-axes width and height.
            return new Vector3(Mathf.Cos(Rotation) * width, Mathf.Sin(Rotation) * height, 0f) + center;
        }
    }
}

/*
 * Spins the object's 2D rigidbody by a fixed number of degrees at start and on every frame. When a
 * collider tagged Player enters its trigger, it points the motor toward the player at speed 300.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    public class ExpAnimation : BasicBehaviour
    {
        public int rotation;
        Vector3 reflectedDir;

        // Start is called before the first frame update
        void Start()
        {
            Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
            rb.rotation = rb.rotation + rotation;
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.tag == "Player")
            {
                motor.direction = GameCore.Player.transform.position - transform.position;
                motor.speed = 300f;
            }

        }

        // Update is called once per frame
        void Update()
        {
            Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
            // The spin is added per frame, not per second, so its rate depends on the frame rate.
            rb.rotation = rb.rotation + rotation;
        }
    }
}

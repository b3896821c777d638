/*
 * Moves a bee along an ellipse around its parent's local origin and, when its own core reports
 * death, passes an EntityDeath event tagged "Bee" up to an EntityCore above it. Start picks a
 * random starting angle in radians and, when randomSpeed is set, a random speed; FixedUpdate then
 * advances the angle and places the bee.
 */
using UnityEngine;

using TELRATEC.APB.Game;
using Random = UnityEngine.Random;

public class BeeAi : BasicBehaviour
{
    float Rotation;
    public bool randomSpeed;
    [Range(-30, 30)]
    public float rotationSpeed;

    public float width;
    public float height;

    void Start()
    {
        Core.EntityDeath += Death;
        Rotation = Random.Range(0, 2 * Mathf.PI);
        if (randomSpeed)
            rotationSpeed = Random.Range(-30f, 30f);
    }

    void Death(object source, GameEvent e)
    {
        GetGrandParent.GetComponentInGrandParent<EntityCore>(gameObject).OnEvent(this, new GameEvent(GameEvent.T.EntityDeath, "Bee"));
        Core.EntityDeath -= Death;
    }

    void FixedUpdate()
    {
        // Rotation is fed to Cos and Sin, so rotationSpeed is in radians per second, and negative
        // values orbit the other way.
        Rotation += Time.deltaTime * rotationSpeed;
        transform.localPosition = RotateAroundCenter(Vector3.zero);
    }

    private Vector3 RotateAroundCenter(Vector3 center)
    {
        return new Vector3(Mathf.Cos(Rotation) * width, Mathf.Sin(Rotation) * height) + center;
    }
}

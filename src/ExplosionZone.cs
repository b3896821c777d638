/*
 * Turns angles in degrees into unit directions on the X–Z plane, measured from +Z toward +X,
 * optionally relative to the object's own Y rotation.
 */
using UnityEngine;

public class ExplosionZone : MonoBehaviour
{
    public float viewRadius;
    public float viewAngle;

    void FindTargets()
    {
        Collider2D[] targetsInViewRadius = Physics2D.OverlapCircleAll(transform.position, viewRadius);
    }

    public Vector3 DirFromAngle(float angleInDegrees, bool angleisGlobal)
    {
        if(!angleisGlobal)
        {
            angleInDegrees += transform.eulerAngles.y;
        }
        // With angleisGlobal true, 0 gives (0, 0, 1) and 90 gives (1, 0, 0).
        return new Vector3(Mathf.Sin((angleInDegrees * Mathf.Deg2Rad)), 0, Mathf.Cos((angleInDegrees * Mathf.Deg2Rad)));
    }
}

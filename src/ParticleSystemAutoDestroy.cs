/*
 * Destroys its own GameObject once the attached ParticleSystem has no live particles left.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
    ParticleSystem particleSystem;

    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (particleSystem && !particleSystem.IsAlive())
            Destroy(gameObject);
    }
}

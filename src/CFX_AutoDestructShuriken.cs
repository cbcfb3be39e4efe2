/*
 * Destroys its game object once its particle system is no longer alive.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    void Update()
    {
        if(!particleSystem.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}

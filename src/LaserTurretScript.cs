/*
 * Takes one shield point from any ship hit by these particles, but ignores a hit on this object
 * itself or on any of its ancestors.
 */
using UnityEngine;

public class LaserTurretScript : MonoBehaviour {

    void OnParticleCollision(GameObject other)
    {
        if(transform.IsChildOf(other.transform))
        {
            return;
        }
        if(other.GetComponent<ShipController>() != null)
        {
            other.GetComponent<ShipController>().shield--;
        }
    }
}

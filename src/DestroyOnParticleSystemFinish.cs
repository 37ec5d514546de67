using UnityEngine;

public class DestroyOnParticleSystemFinish : MonoBehaviour
{

    ParticleSystem ps;
    // Use this for initialization
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // The null check skips objects without a ParticleSystem, which are never destroyed by this
        // script.
        if(ps && !ps.IsAlive()){
            Destroy(gameObject);
        }
    }
}

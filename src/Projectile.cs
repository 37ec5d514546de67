/*
 * Moves a fired shot forward at the speed set by its component definition and can steer it toward
 * a target. The shot is removed after its lifetime or on any collision. SetReference must be
 * called right after instantiation, before Start runs, because Start and Update read comp_ref.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

    float time = 0; //For different events to happen, eg particlesystems
    public bool followTarget = false;

    ShipComponentDefinition comp_ref;

    Transform target;
    Rigidbody rigidbody;
    public float rotation_speed = 0.4f;

    void Start()
    {
        rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.velocity = transform.TransformDirection(Vector3.forward).normalized * comp_ref.speedMultiplier;
        rigidbody.mass = 0;
        rigidbody.useGravity = false;
        rigidbody.freezeRotation = true;
    }

	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        // A homing shot whose target was destroyed removes itself instead of steering.
        if (time > comp_ref.lifetime || (target == null && followTarget == true))
        {
            Destroy(this.gameObject);
            return;
        }
        if(followTarget)
        {
            //Set directions
            Vector3 targetVector = target.position - transform.position;
            Quaternion look = Quaternion.LookRotation(targetVector);
            rigidbody.MoveRotation(Quaternion.Lerp(gameObject.GetComponent<Rigidbody>().rotation, Quaternion.AngleAxis(0, Vector3.up) * look, rotation_speed * Time.deltaTime));

            // Velocity is reset along the new facing every frame, so the shot turns with its
            // rotation.
            rigidbody.velocity = transform.TransformDirection(Vector3.forward).normalized * comp_ref.speedMultiplier;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // A hit on an object without a ShipController throws inside the try and is ignored; the
        // projectile is destroyed either way.
        try
        {
            collision.gameObject.GetComponent<ShipController>().DoDamage(comp_ref.damage_against_hull, comp_ref.damage_against_shields, comp_ref.ignoreShields);
        }
        catch{}
        Destroy(this.gameObject);
    }

    public void SetReference(ShipComponentDefinition comp_ref)
    {
        this.comp_ref = comp_ref;
    }

    public void setTarget(Transform target)
    {
        this.target = target;
    }
}

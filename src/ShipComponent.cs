/*
 * Describes each kind of ship part and runs the parts during play. ShipComponentDefinition holds
 * per-type settings shared through ShipComponents. Each ShipComponent looks up its definition in
 * Start, counts reload time only while it has a target from Attack, and spawns a Projectile on
 * each reload. If a part's definition has no projectile, the part clears its target on its first
 * shot.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipComponentDefinition
{
    public enum ComponentType
    {
        THRUSTERS,
        PLASMA_TURRET,
        LASER_TURRET,
        MISSLE_TURRET,
        MISSLE_DEFENSE,
        HANGAR,
        REACTOR,
        COMMAND_BRIDGE,
        SCANNER,
        SHIELD_GENERATOR
    }
    public ComponentType type;
    public Sprite img;
    public GameObject weapon_projectile;
    public bool ignoreShields;
    public string name = string.Empty;
    public float max_health = 100.0f;
    public float energy_usage = 1;
    public float reload_delay = 2;

    public float speedMultiplier = 1;
    public float lifetime = 5;

    public float damage_against_shields = 1;
    public float damage_against_hull = 1;
    
}

public class ShipComponent : MonoBehaviour
{
    public float max_health = 100.0f;
    public float current_health = 100.0f;
    [HideInInspector]
    public ShipComponentDefinition ship_ref;

    public float time;
    private Transform target;
    [SerializeField]
    public ShipComponentDefinition.ComponentType type;

    private ShipController shipController;
    
	// Use this for initialization
	void Start ()
    {
        ship_ref = ShipComponents.current.GetDefinitionOfComponent(type);
        // Starting just below the delay brings the first shot soon after a target is set, and the
        // random part staggers the parts. Example: with a delay of 2 and a roll of 0.3, time
        // starts at 1.7 and the first shot follows 0.3 seconds later.
        time = ship_ref.reload_delay - UnityEngine.Random.Range(0f, 1f); //Randomization
        shipController = transform.parent.GetComponent<ShipController>();
	}
	
	// Update is called once per frame
	void Update () {
        if (target != null)
        {
            time += Time.deltaTime;
            if (time > ship_ref.reload_delay)
            {
                time = 0;
                Shoot();
            }
        }
	}

    public void Attack(Transform target) //Called from shipcontroller.
    {
        this.target = target;
    }

    void Shoot()
    {
        if (ship_ref.weapon_projectile != null)
        {
            Vector3 targetVector = target.position - transform.position;
            var projectile = Instantiate(ship_ref.weapon_projectile, transform.position, Quaternion.LookRotation(targetVector), GameObject.Find("Bullets").transform).GetComponent<Projectile>();
            Physics.IgnoreCollision(projectile.GetComponent<BoxCollider>(), transform.parent.GetComponent<BoxCollider>());
            // Subtracting 4 moves from the team's ship layer to its projectile layer; for example,
            // TEAM1 ship layer 28 gives 24.
            projectile.gameObject.layer = ShipController.getLayer(shipController.team_membership) - 4;
            projectile.setTarget(target);
            projectile.SetReference(ship_ref);
        }
        else
        {
            target = null;
        }
    }
}

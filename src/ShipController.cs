/*
 * Controls one ship. It steers and accelerates the ship toward a target position in the horizontal
 * plane, passes attack orders to its child components, and applies hull and shield damage. It also
 * reports hover, selection and health changes to GUIController. Start must run before setSelected
 * or AttackTarget, because it caches the child components and the selection indicator and sets the
 * ship's team layer.
 */
using UnityEngine;

public class ShipController : MonoBehaviour
{
    public float max_health = 1000.0f;
    public float health = 1000.0f;
    public float max_shield = 1000.0f;
    public float shield = 1000.0f;
    private Transform selectionIndicator;
    public bool isSelected = false;
    public ShipComponent[] components;
    public bool hasShields;
    public bool isHunter;

    public float rotation_speed = 3;
    public float max_speed = 100;
    public float current_speed;
    public float max_accleration = 10;
    public Vector3 target_position;

    public float healthBarOffset;

    public TEAM team_membership;
    public enum TEAM
    {
        TEAM1,
        TEAM2,
        TEAM3,
        TEAM4
    }

    //shipui
    public ShipTypeDefinition.Type ship_type;
    //end shipui

    //---- Internal - Start . -- // 

    // Use this for initialization
    void Start()
    {
        target_position = transform.position;
        components = GetComponentsInChildren<ShipComponent>();
        selectionIndicator = this.transform.Find("SelectionIndicator");
        this.gameObject.layer = getLayer(team_membership);
    }

    public static int getLayer(TEAM t)
    {
        switch(t)
        {
            case TEAM.TEAM1:
                // Ship layers are 28 to 31, four above the projectile layers 24 to 27 that
                // ShipComponent derives from this value.
                return 24 + 4;
            case TEAM.TEAM2:
                return 25 + 4;
            case TEAM.TEAM3:
                return 26 + 4;
            case TEAM.TEAM4:
                return 27 + 4;
            default:
                return 0;
        }
    }

    private void FixedUpdate()
    {        
    }

    public void setSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        if (isSelected)
        {
            selectionIndicator.gameObject.SetActive(true);
        }
        else
        {
            selectionIndicator.gameObject.SetActive(false);
        }
    }
    
    public void setTargetVector(Vector3 towards)
    {
        this.target_position = towards;        
        float distanceTo = Vector3.Distance(transform.position, towards);
        // A target closer than 15 units is dropped by resetting it to the current position, so the
        // ship stays put.
        if (distanceTo < 15)
        {
            target_position = transform.position;
        }
    }

    // ---- Insternal - End. ---//
    // ---- Public - Start ---//
    void Update()
    {
        // Distance ignores height, so a target counts as reached once the ship is within 2 units
        // horizontally.
        float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(target_position.x, target_position.z));
        if (distance > 2f)
        {
            //Set directions
            Vector3 targetVector = target_position - transform.position;
            Quaternion look = Quaternion.LookRotation(targetVector);
            // The extra 180 degree turn points local negative z toward the target in the
            // horizontal plane, which is why the Translate below moves along negative z.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.AngleAxis(180, Vector3.up) * look, rotation_speed * Time.deltaTime);                       

            //Set directions
            current_speed += max_accleration * Time.deltaTime;
            if (current_speed > max_speed)
            {
                current_speed = max_speed;
            }
            transform.Translate(new Vector3(0, 0, -current_speed * Time.deltaTime));
            GUIController.current.MoveEvent();
        }
        else
        {
            // Arriving resets the speed, so each new move starts again from zero.
            current_speed = 0;
        }
    }

    private void OnMouseEnter()
    {        
        if(team_membership == ShipController.TEAM.TEAM1)
        {
            GUIController.current.setCursor(1);
        }
        else
        {
            GUIController.current.setCursor(2);
        }
        //Show shipUI
        if (Input.mousePosition.y > (Screen.height / 100f) * 30 && isHunter != true)
        {
            GUIController.current.setShipForDisplay(this);
        }
    }
    private void OnMouseExit()
    {
        GUIController.current.setCursor(0);
        GUIController.current.removeShipDisplay();
    }

    //AttackTarget Transform.
    public void AttackTarget(Transform t)
    {
        foreach(var component in components)
        {
            component.Attack(t);
        }
    }

    //--Public - End ---//

    //--Damage Control Start--
    public void DoDamage(float hullDamage, float shieldDamage, bool ignoreShields)
    {
        // Ships without shields and hits that ignore shields take full hull damage. Otherwise a
        // positive shield absorbs the whole hit, even when shieldDamage exceeds what is left, and
        // hull damage only starts once the shield is at or below zero.
        if(ignoreShields || !hasShields)
        {
            health = health - hullDamage;
        }
        else if (shield > 0)
        {
            shield = shield - shieldDamage;
            if(shield <= 0)
            {
                // Breaking the shield adds an Animator with the shared controller;
                // HideShieldObject removes such an Animator again.
                Animator anim = this.gameObject.AddComponent<Animator>();
                anim.runtimeAnimatorController = ShipTypes.current.animator;
            }
        }
        else
        {
            health = health - hullDamage;
        }
        if(health <= 0)
        {
            // Any exception in the explosion is swallowed, so the ship is still cleared from the UI
            // and destroyed.
            try
            {
                var explosion = Instantiate(ShipTypes.current.explosionPrefab, transform.Find("Hull").position, transform.rotation);
                // This throws when no ShipTypeDefinition matches ship_type.
                explosion.transform.localScale = ShipTypes.current.getDefintionFromType(ship_type).explosionScale;
            }
            catch
            {

            }
            GUIController.current.removeShipFromSelection(this);
            GUIController.current.removeShipDisplayIfIsShipController(this);
            Destroy(this.gameObject);
        }
        else
        {
            // A hit the ship survives only refreshes its health bar through GUIController.
            GUIController.current.updateHealthBarIfVisible(this);
        }
    }

    public void HideShieldObject()
    {
        this.transform.Find("Shield").gameObject.SetActive(false);
        try
        {
            Destroy(this.GetComponent<Animator>());
        }
        catch
        {
            //silently fail
        }
    }

    public void ShowShieldObject()
    {
        this.transform.Find("Shield").gameObject.SetActive(true);
    }
}

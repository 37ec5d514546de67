using UnityEngine;

public class ShipComponents : MonoBehaviour
{

    [SerializeField]
    public ShipComponentDefinition[] shipComponents;
    public static ShipComponents current;

    void Awake()
    {
        current = this;
    }

    //---- EACH COMPONENT DEFINES A COMPONENT FROM THE ARRAY ABOVE. --- //

    //Finds and returns the defining component need.
    public ShipComponentDefinition GetDefinitionOfComponent(ShipComponentDefinition.ComponentType type)
    {
        // The first definition matching the type wins, and null comes back when none match.
        foreach (ShipComponentDefinition comp in shipComponents)
        {
            if (comp.type == type)
            {
                return comp;
            }
        }
        return null;
    }

    //returns the raw sprite. for insertion into the ship-data class.
    public Sprite GetImageOfComponent(ShipComponentDefinition.ComponentType type)
    {
        // Uses the same first-match rule as GetDefinitionOfComponent.
        foreach (ShipComponentDefinition comp in shipComponents)
        {
            if (comp.type == type)
            {
                return comp.img;
            }
        }
        return null;
    }
}

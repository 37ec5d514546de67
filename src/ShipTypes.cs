/*
 * Lists the ship types in one static ShipTypes instance set in Awake, along with the shared
 * explosion prefab and shield animator controller. Lookups scan ship_types in order and return the
 * first match, or null if none matches.
 */
using UnityEngine;
using System;

[Serializable]
public class ShipTypeDefinition
{
    public enum Type
    {
        USS_Enterprise,
        Hunter,
        SuperStarDestroyer,
        Apollo,
        Dacia
    }
    public string ShipName;
    public Type type;
    public bool isCommandShip;
    public Sprite unitIcon;
    public GameObject shipPrefab;

    /// <summary>
    /// Default scale for the explosion spawned when a ship of this type is destroyed.
    /// </summary>
    public Vector3 explosionScale = new Vector3(20f,20f,20f);
}

public class ShipTypes : MonoBehaviour {
    [SerializeField]
    public ShipTypeDefinition[] ship_types;
    public static ShipTypes current;
    public GameObject explosionPrefab;
    public RuntimeAnimatorController animator;


    // Use this for initialization
    void Awake ()
    {
        current = this;
    }

    public ShipTypeDefinition getDefintionFromType(ShipTypeDefinition.Type type)
    {
        foreach(ShipTypeDefinition sd in ship_types)
        {
            if(sd.type.Equals(type))
            {
                return sd;
            }
        }
        return null;
    }
}

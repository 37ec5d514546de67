/*
 * Holds the new-game settings in one static instance that survives scene loads. Any later copy
 * destroys its own GameObject in Awake, so the first instance stays current.
 */
using UnityEngine;

//This saves gamestate/savegame
public class SaveGame : MonoBehaviour
{
    public static SaveGame current;

    public int command_ship_index;
    public string fleet_name = "Continuity One";
    public string command_ship_name = "DevOne";
    public bool isNewGame = true;

    public bool allowFriendlyFire = true;

    private void Awake()
    {
        if(current != null)
        {
            Destroy(gameObject);
        }
        else
        {
            current = this;
            DontDestroyOnLoad(gameObject);
        }
    }

}

using UnityEngine;


public class CommandShipController: MonoBehaviour {

    void Start()
    {
        // Passing true also finds inactive labels, which are then switched on showing the chosen
        // flagship name.
        TextMesh[] fleetName = GetComponentsInChildren<TextMesh>(true);
        foreach (TextMesh name in fleetName)
        {
            name.text = SaveGame.current.command_ship_name;
            name.gameObject.SetActive(true);
        }
    }
}

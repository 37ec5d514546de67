/*
 * Writes the saved command ship name into every child text label, including inactive ones, and
 * turns each label on.
 */
using UnityEngine;


public class CommandShipController: MonoBehaviour {

    void Start()
    {
        TextMesh[] shipNameLabels = GetComponentsInChildren<TextMesh>(true);
        foreach (TextMesh label in shipNameLabels)
        {
            label.text = SaveGame.current.command_ship_name;
            label.gameObject.SetActive(true);
        }
    }
}

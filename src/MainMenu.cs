/*
 * Drives the main menu. It switches between panels, cycles a preview through the ship types
 * flagged as command ships, and writes the chosen names and ship index into SaveGame.current
 * before it loads the game scene. shipSelectionIndex starts at -1, so the first NextShip call in
 * Awake lands on the first command ship in the list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public Transform initial_panel;
    public Transform[] allMenuPanels;
    public Image newGameShipPreview;
    int shipSelectionIndex = -1;

    private void Awake()
    {
        ShowMenuPanel(initial_panel);
        NextShip();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void HideAllPanels()
    {
        foreach (Transform panel in allMenuPanels)
        {
            panel.gameObject.SetActive(false);
        }
    }

    public void ShowMenuPanel(Transform to_show)
    {
        HideAllPanels();
        to_show.gameObject.SetActive(true);
    }

    public void StartNewGame()
    {
        SaveGame.current.isNewGame = true;
        
        InputField fleetName = GameObject.Find("FleetNamePanel").GetComponentInChildren<InputField>();
        InputField shipName = GameObject.Find("ShipNamePanel").GetComponentInChildren<InputField>();
        // An empty input field falls back to its placeholder text, so the saved name is never
        // empty unless the placeholder is.
        SaveGame.current.fleet_name = fleetName.text.Length > 0 ? fleetName.text : fleetName.placeholder.GetComponent<Text>().text;
        SaveGame.current.command_ship_name = shipName.text.Length > 0 ? shipName.text : shipName.placeholder.GetComponent<Text>().text;
        // The index stays -1 if no ship type is a command ship, because ChangeImage leaves it
        // unchanged when nothing matches.
        SaveGame.current.command_ship_index = shipSelectionIndex;
        SceneManager.LoadScene("game");
    }

    public void NextShip()
    {
        ChangeImage(1);
    }

    void ChangeImage(int direction)
    {
        int newIndex = -1; //set to bad index

        if(direction > 0) //if forwards
        {
            
            // Example: with command ships at 1 and 3 of five types, the forward scan from index 3
            // finds nothing, so the wrap-around scan below picks 1.
            for(int i = (shipSelectionIndex + 1); i < ShipTypes.current.ship_types.Length; i++) //skips to the next validcommand ship type
            {
                if(ShipTypes.current.ship_types[i].isCommandShip)
                {
                    newIndex = i;
                    break;
                }
            }
            if(newIndex == -1)
            {
                for(int i=0; i < ShipTypes.current.ship_types.Length; i++) //if not found, dynamically loops around to start
                {
                    if (ShipTypes.current.ship_types[i].isCommandShip)
                    {
                        newIndex = i;
                        break;
                    }
                }
            }
        }else
        {
            // From -1 this loop does not run, so a first backward step wraps to the last command
            // ship.
            for (int i = (shipSelectionIndex - 1); i >= 0; i--) //skips to the next validcommand ship type backwards
            {
                if (ShipTypes.current.ship_types[i].isCommandShip)
                {
                    newIndex = i;
                    break;
                }
            }
            if (newIndex == -1)
            {
                for (int i=(ShipTypes.current.ship_types.Length - 1); i >= 0; i--) //if not found, dynamically loops around to start - backwards
                {
                    if (ShipTypes.current.ship_types[i].isCommandShip)
                    {
                        newIndex = i;
                        break;
                    }
                }
            }
        }

        // When no type matches, the preview and the index stay as they were.
        if (newIndex != -1)
        {
            newGameShipPreview.sprite = ShipTypes.current.ship_types[newIndex].unitIcon;
            this.shipSelectionIndex = newIndex;
        }
    }

    public void PreviousShip()
    {
        ChangeImage(-1);
    }
}

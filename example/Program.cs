// The host: plays Unity's part, running the scenes frame by frame, and the player's input.
// dotnet run --project example -- "<fleet name>" "<ship name>" <n>
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Print(string line)
    {
        System.Console.WriteLine(line);
    }

    public static void Main(string[] args)
    {
        // A third argument sets how many times the new-game ship preview is stepped: positive
        // counts go forward, negative counts go back, and a missing argument means 0. A value that
        // is not a number makes int.Parse throw before anything runs.
        int steps = args.Length > 2 ? int.Parse(args[2]) : 0;
        Scenes.Register();
        SceneManager.LoadScene("intro");
        // Engine.Frame builds a pending scene only at the end of the frame, so the intro exists
        // once this first frame is done.
        Engine.Frame();
        Print("Scene: " + SceneManager.GetActiveScene().name);
        // At the fixed 0.02 s step this runs Round(2 / 0.02) = 100 frames.
        Engine.Run(2);
        Print("Intro draws \"" + GUI.drawnTexture.name + "\" at alpha " + GUI.drawnColor.a.ToString("0.00") + "; a key is pressed");
        // The key is held for exactly one frame and then released, so later frames do not see it
        // again.
        Input.anyKey = true;
        Engine.Frame();
        Input.anyKey = false;
        Print("Scene: " + SceneManager.GetActiveScene().name);

        MainMenu menu = GameObject.Find("MainMenu").GetComponent<MainMenu>();
        Print("Preview: " + menu.newGameShipPreview.sprite.name);
        for (int i = 0; i < System.Math.Abs(steps); i++)
        {
            if (steps > 0)
            {
                menu.NextShip();
            }
            else
            {
                menu.PreviousShip();
            }
            Print((steps > 0 ? "Next" : "Previous") + ", preview: " + menu.newGameShipPreview.sprite.name);
        }
        // Index 1 is the NewGamePanel. It is shown before its name fields are looked up, because
        // GameObject.Find skips objects that are not active in the hierarchy.
        menu.ShowMenuPanel(menu.allMenuPanels[1]);
        GameObject.Find("FleetNamePanel").GetComponentInChildren<InputField>().text = args.Length > 0 ? args[0] : "";
        GameObject.Find("ShipNamePanel").GetComponentInChildren<InputField>().text = args.Length > 1 ? args[1] : "";
        menu.StartNewGame();
        Print("Saved: fleet \"" + SaveGame.current.fleet_name + "\", ship \"" + SaveGame.current.command_ship_name + "\", type index " + SaveGame.current.command_ship_index);
        Engine.Frame();
        Print("Scene: " + SceneManager.GetActiveScene().name);

        // MapLoader spawns the command ship in the first frame, the ship starts in the second.
        Engine.Run(0.04f);
        ShipController ship = GameObject.Find("Ships").GetComponentInChildren<CommandShipController>().GetComponent<ShipController>();
        ShipController enemy = GameObject.Find("Enemy").GetComponent<ShipController>();
        Print("Command ship: " + ship.ship_type + " of " + ship.team_membership + " at " + ship.transform.position + ", label \"" + ship.gameObject.GetComponentInChildren<TextMesh>().text + "\"");
        // With the 1920 by 1080 screen this gives (960, 864, 0), and Screen.width / 2 is integer
        // division.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height * 0.8f, 0);
        // The engine raises no mouse events of its own, so the host sends OnMouseEnter to every
        // component of the enemy.
        enemy.gameObject.SendMessage("OnMouseEnter");
        // The name matches only an instantiated copy of the health-bar prefab, since
        // GameObject.Find passes over prefabs.
        Print("Mouse over the enemy: " + Cursor.texture.name + ", health bar shown: " + (GameObject.Find("HealthBar") != null));
        ship.setSelected(true);
        ship.setTargetVector(enemy.transform.position);
        ship.AttackTarget(enemy.transform);
        Print("Command ship selected, sent to " + ship.target_position + " and attacking the enemy");
        // Each pass runs 50 frames. The loop ends after 60 s, or earlier once the destroyed enemy
        // compares equal to null.
        for (int second = 1; second <= 60 && enemy != null; second++)
        {
            Engine.Run(1);
            Print(second + " s: " + (enemy != null ? "enemy shield " + enemy.shield + ", health " + enemy.health : "enemy destroyed") + "; command ship at " + ship.transform.position);
        }
    }
}

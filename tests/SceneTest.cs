using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean stand-in with the example's scenes registered.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;
    protected static MainMenu Menu => GameObject.Find("MainMenu").GetComponent<MainMenu>();
    protected static ShipController Enemy => GameObject.Find("Enemy").GetComponent<ShipController>();
    protected static ShipController CommandShip => GameObject.Find("Ships").GetComponentInChildren<CommandShipController>().GetComponent<ShipController>();
    protected static Projectile FirstShot => GameObject.Find("Bullets").GetComponentInChildren<Projectile>();

    // The game scene started alone: MapLoader spawns the command ship, which starts in the next frame.
    protected static ShipController StartGame()
    {
        Load("game");
        Engine.Run(0.04f);
        return CommandShip;
    }

    protected static HealthBar ShowOverlay(ShipController ship)
    {
        Input.mousePosition = new Vector3(960, 900, 0);
        ship.gameObject.SendMessage("OnMouseEnter");
        return GameObject.Find("HealthBar")?.GetComponent<HealthBar>();
    }

    protected static void AtScreenPointOf(Vector3 world, Transform ui)
    {
        Assert.True(Vector3.Distance(Camera.main.WorldToScreenPoint(world), ui.position) < 0.01f);
    }
}

// The game's scenes, built in code with the objects that its Unity scenes would hold, and registered
// with the stand-in's scene loader. Art is blank placeholders.
using UnityEngine;
using UnityEngine.UI;
using Part = ShipComponentDefinition.ComponentType;

public static class Scenes
{
    public static void Register()
    {
        // Scenes are built by name when they are loaded. A name not registered here makes the load
        // throw KeyNotFoundException from the scene dictionary.
        Engine.RegisterScene("intro", IntroScene);
        Engine.RegisterScene("main_menu", MenuScene);
        Engine.RegisterScene("game", GameScene);
    }

    /// <summary>
    /// SetParent keeps the world position, so a new child at the origin gets a zero local position
    /// only because every parent used here is still at the origin.
    /// </summary>
    static GameObject Child(Transform parent, string name, params System.Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.SetParent(parent);
        return child;
    }

    static GameObject AddCamera()
    {
        return new GameObject("Camera", typeof(Camera));
    }

    static void IntroScene()
    {
        AddCamera();
        // Awake is held back while a scene is built, so Intro already has its texture when it
        // wakes.
        new GameObject("Intro", typeof(Intro)).GetComponent<Intro>().IntroTexture = new Texture { name = "intro picture" };
    }

    static void MenuScene()
    {
        AddCamera().AddComponent<CameraAutoRotate>();
        new GameObject("SaveGame", typeof(SaveGame));
        AddShipTypes();
        var mainPanel = new GameObject("MainPanel");
        var newGamePanel = new GameObject("NewGamePanel");
        // The given names are only placeholders, and the fields' own text starts empty.
        AddNameField(newGamePanel.transform, "FleetNamePanel", "Home Fleet");
        AddNameField(newGamePanel.transform, "ShipNamePanel", "Pathfinder");
        MainMenu menu = new GameObject("MainMenu", typeof(MainMenu)).GetComponent<MainMenu>();
        menu.initial_panel = mainPanel.transform;
        // The host opens allMenuPanels[1] as the new-game panel, so this order has to stay.
        menu.allMenuPanels = new[] { mainPanel.transform, newGamePanel.transform };
        menu.newGameShipPreview = Child(newGamePanel.transform, "ShipPreview", typeof(Image)).GetComponent<Image>();
    }

    static void AddNameField(Transform panel, string name, string placeholder)
    {
        // Builds the chain panel, named holder, InputField, Placeholder. The host reaches the
        // field through the holder's name with GetComponentInChildren.
        InputField field = Child(Child(panel, name).transform, "InputField", typeof(InputField)).GetComponent<InputField>();
        Text text = Child(field.transform, "Placeholder", typeof(Text)).GetComponent<Text>();
        text.text = placeholder;
        field.placeholder = text;
    }

    // Ship types for the menu and the game; the Hunter and the SuperStarDestroyer are no command ships.
    static ShipTypes AddShipTypes()
    {
        ShipTypes types = new GameObject("ShipTypes", typeof(ShipTypes)).GetComponent<ShipTypes>();
        // Order matters: index 2, the SuperStarDestroyer, gets the larger explosion below and is
        // the type GameScene spawns as the enemy.
        types.ship_types = new[]
        {
            ShipType(ShipTypeDefinition.Type.USS_Enterprise, true, true, Part.PLASMA_TURRET, Part.PLASMA_TURRET, Part.LASER_TURRET, Part.REACTOR),
            ShipType(ShipTypeDefinition.Type.Hunter, false, false, Part.PLASMA_TURRET),
            ShipType(ShipTypeDefinition.Type.SuperStarDestroyer, false, true, Part.PLASMA_TURRET, Part.REACTOR),
            ShipType(ShipTypeDefinition.Type.Apollo, true, false, Part.PLASMA_TURRET, Part.PLASMA_TURRET, Part.REACTOR),
            ShipType(ShipTypeDefinition.Type.Dacia, true, true, Part.PLASMA_TURRET, Part.LASER_TURRET)
        };
        types.ship_types[2].explosionScale = new Vector3(40, 40, 40);
        types.explosionPrefab = Engine.Prefab(new GameObject("Explosion", typeof(ParticleSystem), typeof(DestroyOnParticleSystemFinish)));
        types.animator = new RuntimeAnimatorController { name = "shield down" };
        return types;
    }

    // A ship prefab: its collider and controller, hull, shield, selection indicator, name label and its
    // components directly under the ship.
    static ShipTypeDefinition ShipType(ShipTypeDefinition.Type type, bool isCommandShip, bool hasShields, params Part[] parts)
    {
        // Marked as a prefab, the ship gets no lifecycle calls and GameObject.Find ignores it;
        // ships come into play only as copies.
        GameObject prefab = Engine.Prefab(new GameObject(type.ToString(), typeof(BoxCollider), typeof(ShipController)));
        // Physics compares half sizes, so two unscaled ships of this size overlap when their
        // centres are less than 20 apart in x, 10 in y and 40 in z.
        prefab.GetComponent<BoxCollider>().size = new Vector3(20, 10, 40);
        ShipController ship = prefab.GetComponent<ShipController>();
        ship.ship_type = type;
        ship.hasShields = hasShields;
        ship.isHunter = type == ShipTypeDefinition.Type.Hunter;
        ship.healthBarOffset = 10;
        // Chained assignment starts each ship at full health, 200, and full shield, 100.
        ship.max_health = ship.health = 200;
        ship.max_shield = ship.shield = 100;
        ship.max_speed = 40;
        ship.max_accleration = 20;
        Child(prefab.transform, "Hull");
        Child(prefab.transform, "Shield");
        // Both start inactive. GetComponentInChildren skips inactive objects unless asked not to,
        // so the label is found only once something switches it on.
        Child(prefab.transform, "SelectionIndicator").SetActive(false);
        Child(prefab.transform, "Label", typeof(TextMesh)).SetActive(false);
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part = Child(prefab.transform, parts[i].ToString(), typeof(ShipComponent));
            // Parts run from bow to stern 5 units apart, so the Enterprise's four parts sit at z
            // 10, 5, 0 and -5.
            part.transform.localPosition = new Vector3(0, 0, 10 - 5 * i);
            part.GetComponent<ShipComponent>().type = parts[i];
            if (parts[i] == Part.LASER_TURRET)
            {
                part.AddComponent<LaserTurretScript>();
            }
        }
        // The icon is named after the type, for example "Apollo icon".
        return new ShipTypeDefinition { ShipName = type.ToString(), type = type, isCommandShip = isCommandShip, unitIcon = new Sprite { name = type + " icon" }, shipPrefab = prefab };
    }

    // A camera looking down on the map, the game's definitions, its UI and one enemy ship 200 units off.
    static void GameScene()
    {
        Transform camera = AddCamera().transform;
        // Euler(90, 0, 0) turns forward (0, 0, 1) into (0, -1, 0), so the camera looks straight
        // down from 300 units up, above z 100, halfway to the enemy.
        camera.position = new Vector3(0, 300, 100);
        camera.rotation = Quaternion.Euler(90, 0, 0);
        new GameObject("SaveGame", typeof(SaveGame));
        ShipTypes types = AddShipTypes();
        GameObject shot = Engine.Prefab(new GameObject("PlasmaShot", typeof(Projectile), typeof(BoxCollider)));
        // Only the plasma turret has projectile, reload and damage values; the laser turret and
        // reactor definitions leave these at their defaults.
        new GameObject("ShipComponents", typeof(ShipComponents)).GetComponent<ShipComponents>().shipComponents = new[]
        {
            new ShipComponentDefinition { type = Part.PLASMA_TURRET, name = "Plasma turret", img = new Sprite { name = "plasma turret icon" }, weapon_projectile = shot, speedMultiplier = 100, reload_delay = 1, damage_against_shields = 25, damage_against_hull = 25 },
            new ShipComponentDefinition { type = Part.LASER_TURRET, name = "Laser turret", img = new Sprite { name = "laser turret icon" } },
            new ShipComponentDefinition { type = Part.REACTOR, name = "Reactor" }
        };
        GUIController gui = new GameObject("Canvas", typeof(RectTransform), typeof(GUIController)).GetComponent<GUIController>();
        // The order follows GUIController's cursor indices: normal, own ship, other team's ship.
        gui.cursorTextures = new[] { new Texture2D { name = "cursor" }, new Texture2D { name = "friend cursor" }, new Texture2D { name = "foe cursor" } };
        gui.healthBarPrefab = Engine.Prefab(new GameObject("HealthBar", typeof(RectTransform), typeof(Image), typeof(HealthBar)));
        HealthBar bar = gui.healthBarPrefab.GetComponent<HealthBar>();
        // These references point into the prefab. Instantiate maps them onto the copy, so each
        // health bar drives its own Fill images.
        bar.healthBar = Child(Child(bar.transform, "HealthRow").transform, "Fill", typeof(Image)).GetComponent<Image>();
        bar.shieldBar = Child(Child(bar.transform, "ShieldRow").transform, "Fill", typeof(Image)).GetComponent<Image>();
        gui.shipSystemDisplayPrefab = Engine.Prefab(new GameObject("SystemIcon", typeof(RectTransform), typeof(Image), typeof(ShipSystemDisplay)));
        // The host looks for the command ship under this object.
        Transform ships = new GameObject("Ships").transform;
        new GameObject("Bullets");
        new GameObject("MapLoader", typeof(MapLoader));
        // Instantiate's Awake is held back while the scene is built. Load wakes the Ships root
        // afterwards, and this child with it.
        GameObject enemy = Object.Instantiate(types.ship_types[2].shipPrefab, new Vector3(0, 0, 200), Quaternion.identity, ships);
        enemy.name = "Enemy";
        // Set before anything wakes, so the enemy's scripts see TEAM2 from their first call.
        enemy.GetComponent<ShipController>().team_membership = ShipController.TEAM.TEAM2;
    }
}

/*
 * Drives each scene of the game through its visible jobs: a test loads a scene with the inherited
 * helpers, advances simulated time with Engine.Run or Engine.Frame, and asserts on engine state
 * such as the drawn GUI colour, the active scene, physics layers, the cursor and UI positions.
 * Tests that need a running battle call StartGame, which returns the spawned command ship, then
 * reach the other objects through Enemy, ShowOverlay and FirstShot. Time moves only when a test
 * advances it, so each chosen delay brackets a timed step from both sides.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job in JOBS.md, started as the host starts it.
public class JobTests : SceneTest
{
    [Fact]
    public void Intro_FadesInAndOutThenOpensTheMenuAfterSixSeconds()
    {
        Load("intro");
        Engine.Run(1);
        // Alpha is sampled after one second so that the next check can show it kept rising.
        float early = GUI.drawnColor.a;
        Engine.Run(2.4f);
        Assert.Equal("intro picture", GUI.drawnTexture.name);
        // Between 1 s and 3.4 s the picture's alpha must climb by more than 0.3, so a fade that
        // jumps straight to full or stays flat fails.
        Assert.True(early > 0 && GUI.drawnColor.a > early + 0.3f);
        // At 5.8 s the picture has nearly faded out but the scene has not changed yet; the extra
        // 0.3 s crosses the six-second mark.
        Engine.Run(2.4f);
        Assert.True(GUI.drawnColor.a < 0.1f);
        Assert.Equal("intro", ActiveScene);
        Engine.Run(0.3f);
        Assert.Equal("main_menu", ActiveScene);
    }

    [Fact]
    public void Intro_OpensTheMenuAtOnceOnAKey()
    {
        Load("intro");
        // A key held on the first frame skips the rest of the timed intro.
        Input.anyKey = true;
        Engine.Frame();
        Assert.Equal("main_menu", ActiveScene);
    }

    [Fact]
    public void MenuPanels_StartOnTheFirstSwitchAndQuit()
    {
        Load("main_menu");
        Transform[] panels = Menu.allMenuPanels;
        Assert.True(panels[0].gameObject.activeSelf && !panels[1].gameObject.activeSelf);
        Menu.ShowMenuPanel(panels[1]);
        Assert.True(!panels[0].gameObject.activeSelf && panels[1].gameObject.activeSelf);
        Menu.ExitGame();
        Assert.True(Application.isQuitting);
    }

    // Hunter and SuperStarDestroyer, at 1 and 2, are no command ships.
    [Fact]
    public void ShipChoice_StepsThroughCommandShipsOnlyAndWrapsBothWays()
    {
        Load("main_menu");
        MainMenu menu = Menu;
        // Index 0 shows the Enterprise. NextShip skips indexes 1 and 2, lands on Apollo, then
        // Dacia, and wraps back to index 0. PreviousShip walks the same ring in reverse.
        Assert.Equal("USS_Enterprise icon", menu.newGameShipPreview.sprite.name);
        foreach (string icon in new[] { "Apollo icon", "Dacia icon", "USS_Enterprise icon" })
        {
            menu.NextShip();
            Assert.Equal(icon, menu.newGameShipPreview.sprite.name);
        }
        foreach (string icon in new[] { "Dacia icon", "Apollo icon", "USS_Enterprise icon" })
        {
            menu.PreviousShip();
            Assert.Equal(icon, menu.newGameShipPreview.sprite.name);
        }
    }

    [Fact]
    public void NewGame_SavesNamesAndTypeAndKeepsTheFirstSaveGame()
    {
        Load("main_menu");
        // The menu's SaveGame is kept here so it can be compared by reference after the scene
        // change.
        SaveGame save = SaveGame.current;
        MainMenu menu = Menu;
        // One step from index 0 lands on Apollo at index 3, which the assertion on
        // command_ship_index expects.
        menu.NextShip();
        menu.ShowMenuPanel(menu.allMenuPanels[1]);
        GameObject.Find("FleetNamePanel").GetComponentInChildren<InputField>().text = "Red Fleet";
        GameObject.Find("ShipNamePanel").GetComponentInChildren<InputField>().text = "Valiant";
        menu.StartNewGame();
        // The 0.04 s lets the pending scene load run at the end of a frame.
        Engine.Run(0.04f);
        Assert.Equal("game", ActiveScene);
        Assert.Same(save, SaveGame.current);
        Assert.Equal(("Red Fleet", "Valiant", 3), (save.fleet_name, save.command_ship_name, save.command_ship_index));
        save.gameObject.SetActive(false);
        // Find returns null once this object is inactive, so the carried-over object is the only
        // active SaveGame in the new scene.
        Assert.Null(GameObject.Find("SaveGame"));
    }

    [Fact]
    public void GameStart_SetsCollisionRulesAndSpawnsTheChosenCommandShip()
    {
        Load("game");
        // The save fields are set after the load frame and before Run, so the spawn that follows
        // uses index 3 and the given name.
        SaveGame.current.command_ship_index = 3;
        SaveGame.current.command_ship_name = "Valiant";
        Engine.Run(0.04f);
        ShipController ship = CommandShip;
        Assert.Equal(ShipTypeDefinition.Type.Apollo, ship.ship_type);
        Assert.Equal(Vector3.zero, ship.transform.position);
        Assert.Equal(ShipController.TEAM.TEAM1, ship.team_membership);
        // Team one's ships sit on layer 28. Its shot layer 24 must still collide with them, while
        // the pairs 8/27 and 25/24 are ignored.
        Assert.Equal(28, ship.gameObject.layer);
        Assert.Equal("Valiant", ship.gameObject.GetComponentInChildren<TextMesh>().text);
        Assert.True(Physics.GetIgnoreLayerCollision(8, 27) && Physics.GetIgnoreLayerCollision(25, 24));
        Assert.False(Physics.GetIgnoreLayerCollision(24, 28));
    }

    [Fact]
    public void MovingShip_TurnsSpeedsUpAndStopsAtItsTarget()
    {
        ShipController ship = StartGame();
        var target = new Vector3(-100, 0, -100);
        // The target (-100,0,-100) is about 141 units away. After 3 s the ship is at full speed,
        // and by 8 s it is within 2 units and stopped.
        ship.setTargetVector(target);
        Engine.Run(3);
        Assert.Equal(ship.max_speed, ship.current_speed);
        Engine.Run(5);
        Assert.True(Vector3.Distance(target, ship.transform.position) <= 2);
        Assert.Equal(0, ship.current_speed);
    }

    [Fact]
    public void Selection_ShowsTheIndicatorAndADestroyedShipLeavesIt()
    {
        ShipController ship = StartGame();
        GameObject indicator = ship.transform.Find("SelectionIndicator").gameObject;
        ship.setSelected(true);
        Assert.True(indicator.activeSelf);
        ship.setSelected(false);
        Assert.False(indicator.activeSelf);
        ShipController enemy = Enemy;
        enemy.setSelected(true);
        // 1000 hull damage with shields ignored destroys the enemy, which must also clear its
        // selection.
        enemy.DoDamage(1000, 0, true);
        Assert.False(enemy.isSelected);
    }

    [Fact]
    public void Pointing_ShowsCursorAndAnOverlayThatFollowsTheShipUntilExit()
    {
        ShipController ship = StartGame();
        ShipController enemy = Enemy;
        // ShowOverlay puts the mouse at y 900, high enough for the overlay to appear.
        HealthBar bar = ShowOverlay(enemy);
        Assert.Equal("foe cursor", Cursor.texture.name);
        Assert.Same(enemy, bar.shipController);
        enemy.setTargetVector(new Vector3(100, 0, 200));
        Engine.Run(1);
        // After the enemy has moved for a second, the bar still sits at the screen point
        // healthBarOffset above it.
        AtScreenPointOf(enemy.transform.position + new Vector3(0, enemy.healthBarOffset, 0), bar.transform);
        enemy.gameObject.SendMessage("OnMouseExit");
        // The bar is gone one frame after OnMouseExit.
        Engine.Frame();
        Assert.Equal("cursor", Cursor.texture.name);
        Assert.Null(GameObject.Find("HealthBar"));
        ShowOverlay(ship);
        Assert.Equal("friend cursor", Cursor.texture.name);
    }

    [Fact]
    public void Attacking_EachTurretFiresEveryReloadDelayOnItsTeamsShotLayer()
    {
        ShipController ship = StartGame();
        ship.AttackTarget(Enemy.transform);
        foreach (ShipComponent component in ship.components)
        {
            // Zeroing every component's timer puts all turrets on one schedule, so the counts are
            // exact: two shots by 1.1 s and four by 2.1 s, which means two firing turrets, each
            // firing once a second.
            component.time = 0;
        }
        Transform bullets = GameObject.Find("Bullets").transform;
        Engine.Run(1.1f);
        Assert.Equal(2, bullets.GetComponentsInChildren<Projectile>().Length);
        Engine.Run(1);
        Projectile[] shots = bullets.GetComponentsInChildren<Projectile>();
        Assert.Equal(4, shots.Length);
        // Layer 24 is team one's shot layer.
        Assert.All(shots, shot => Assert.Equal(24, shot.gameObject.layer));
    }

    [Fact]
    public void Projectiles_FlyAtTheirSpeedAndDamageTheShipTheyHit()
    {
        StartGame().AttackTarget(Enemy.transform);
        Engine.Run(1.1f);
        Transform shot = FirstShot.transform;
        Vector3 start = shot.position;
        Engine.Run(0.5f);
        // Covering 50 units in 0.5 s means a speed of 100 units per second.
        Assert.Equal(50, Vector3.Distance(start, shot.position), 0);
        Engine.Run(2);
        Assert.True(shot == null);
        // The shot is gone within 2 more seconds, and the enemy's shield, which starts at 100, has
        // dropped.
        Assert.True(Enemy.shield < 100);
    }

    [Fact]
    public void Damage_ShieldsThenHullAndTheShipExplodesAtZero()
    {
        StartGame();
        ShipController enemy = Enemy;
        HealthBar bar = ShowOverlay(enemy);
        // The 60 shield damage takes the shield from 100 to 40, and the 10 hull damage is not
        // applied; the bar shows 40/100.
        enemy.DoDamage(10, 60, false);
        Assert.Equal((40f, 200f), (enemy.shield, enemy.health));
        Assert.Equal(0.4f, bar.shieldBar.fillAmount, 3);
        // A second hit drains the rest of the shield and puts the shared animator on the ship.
        enemy.DoDamage(10, 60, false);
        Assert.Same(ShipTypes.current.animator, enemy.GetComponent<Animator>().runtimeAnimatorController);
        // Health of 200 minus 195 leaves 5, so the earlier hits left the hull whole; the bar shows
        // 5/200 = 0.025.
        enemy.DoDamage(195, 60, false);
        Assert.Equal(5, enemy.health);
        Assert.Equal(0.025f, bar.healthBar.fillAmount, 3);
        Assert.Single(enemy.gameObject.GetComponentsInChildren<Animator>());
        // Ten more damage takes the hull below zero. An explosion of scale 40 spawns at the
        // enemy's position, and the ship and its overlay are gone one frame later.
        enemy.DoDamage(10, 60, false);
        Transform explosion = GameObject.Find("Explosion").transform;
        Assert.Equal(new Vector3(40, 40, 40), explosion.localScale);
        Assert.Equal(new Vector3(0, 0, 200), explosion.position);
        Engine.Frame();
        Assert.True(enemy == null);
        Assert.Null(GameObject.Find("HealthBar"));
    }

    [Fact]
    public void LaserHits_DrainAnotherShipsShieldButNotItsOwn()
    {
        ShipController ship = StartGame();
        GameObject laser = ship.transform.Find("LASER_TURRET").gameObject;
        // A laser hit takes 1 from the enemy's shield, while a hit on its own ship leaves that
        // shield at 100.
        laser.SendMessage("OnParticleCollision", Enemy.gameObject);
        laser.SendMessage("OnParticleCollision", ship.gameObject);
        Assert.Equal((99f, 100f), (Enemy.shield, ship.shield));
    }

    [Fact]
    public void ShieldObject_HidesAndShowsOnAnimationEvents()
    {
        StartGame();
        ShipController enemy = Enemy;
        GameObject shield = enemy.transform.Find("Shield").gameObject;
        // Draining the full 100 of shield starts the shield animation. HideShieldObject then hides
        // the shield, and the Animator is removed by the next frame.
        enemy.DoDamage(0, 100, false);
        enemy.gameObject.SendMessage("HideShieldObject");
        Engine.Frame();
        Assert.False(shield.activeSelf);
        Assert.Null(enemy.GetComponent<Animator>());
        enemy.gameObject.SendMessage("ShowShieldObject");
        Assert.True(shield.activeSelf);
    }

    [Fact]
    public void HealthBar_ClampsFillsAndSitsAboveTheShip()
    {
        StartGame();
        // Out-of-range values clamp: health 300 fills 1, and shield -50 fills 0.
        Enemy.health = 300;
        Enemy.shield = -50;
        HealthBar bar = ShowOverlay(Enemy);
        Assert.Equal((1f, 0f), (bar.healthBar.fillAmount, bar.shieldBar.fillAmount));
        // The bar sits at the screen point 10 units above the enemy at (0,0,200).
        AtScreenPointOf(new Vector3(0, 10, 200), bar.transform);
        Assert.Equal(new Vector2(274, 25), bar.GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void ComponentIcons_SitOverTheirComponentsExceptWithoutSprite()
    {
        StartGame();
        ShowOverlay(Enemy);
        Engine.Frame();
        // Exactly one icon exists; it shows the plasma turret sprite and sits over that turret's
        // screen point.
        ShipSystemDisplay icon = Assert.Single(GameObject.Find("Canvas").GetComponentsInChildren<ShipSystemDisplay>());
        Assert.Equal("plasma turret icon", icon.GetComponent<Image>().sprite.name);
        AtScreenPointOf(Enemy.transform.Find("PLASMA_TURRET").position, icon.transform);
    }

    [Fact]
    public void MenuCamera_TurnsFiveDegreesASecond()
    {
        Load("main_menu");
        Engine.Frame();
        Quaternion a = Camera.main.transform.rotation;
        Engine.Run(1);
        Quaternion b = Camera.main.transform.rotation;
        // The angle between two rotations is twice the arccos of the absolute quaternion dot
        // product, clamped to 1 against rounding. One second must give 5 degrees, within 0.1.
        float dot = System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w);
        Assert.InRange(2 * System.Math.Acos(System.Math.Min(dot, 1)) * 180 / System.Math.PI, 4.9, 5.1);
    }

    [Fact]
    public void Effects_ExplosionGoesWhenItsParticlesFinishAndNavMarkerWhenTold()
    {
        StartGame();
        Enemy.DoDamage(1000, 0, true);
        // The explosion is still there one frame after the kill and is gone within one second.
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Explosion"));
        Engine.Run(1);
        Assert.Null(GameObject.Find("Explosion"));
        // A bare NavMarker removes itself one frame after DestroySelf.
        var marker = new GameObject("NavMarker", typeof(NavMarker));
        marker.SendMessage("DestroySelf");
        Engine.Frame();
        Assert.True(marker == null);
    }
}

/*
 * Checks the fallbacks and limits behind those jobs with the same pattern: load or start a scene,
 * set a field or send a message to push the code down one branch, advance time, and assert on the
 * result. Each test isolates one rule: placeholder names, the friendly-fire layer matrix, the
 * minimum move distance, hull-only damage, overlay suppression, projectile lifetime and homing,
 * and components with nothing to fire.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : SceneTest
{
    [Fact]
    public void NewGame_EmptyFieldsFallBackToTheirPlaceholders()
    {
        Load("main_menu");
        // With both inputs left empty, the names come from the placeholders, and with no NextShip
        // call the index stays 0.
        Menu.ShowMenuPanel(Menu.allMenuPanels[1]);
        Menu.StartNewGame();
        Assert.Equal("Home Fleet", SaveGame.current.fleet_name);
        Assert.Equal("Pathfinder", SaveGame.current.command_ship_name);
        Assert.Equal(0, SaveGame.current.command_ship_index);
    }

    [Fact]
    public void MapLoader_WithoutFriendlyFireEachShotLayerIgnoresItsTeamsShips()
    {
        Load("game");
        SaveGame.current.allowFriendlyFire = false;
        Engine.Frame();
        // For teams 0 to 3, shot layer 24+team ignores ship layer 28+team, yet team one's shots
        // still hit ship layer 29.
        for (int team = 0; team < 4; team++)
        {
            Assert.True(Physics.GetIgnoreLayerCollision(24 + team, 28 + team));
        }
        Assert.False(Physics.GetIgnoreLayerCollision(24, 29));
    }

    [Fact]
    public void SetTargetVector_IgnoresOrdersUnderFifteenUnits()
    {
        ShipController ship = StartGame();
        // A target 14 units away is dropped: target_position stays zero and the ship does not
        // move.
        ship.setTargetVector(new Vector3(14, 0, 0));
        Assert.Equal(Vector3.zero, ship.target_position);
        Engine.Run(1);
        Assert.Equal(Vector3.zero, ship.transform.position);
    }

    [Fact]
    public void Damage_IgnoringShieldsOrWithoutShieldsGoesToTheHull()
    {
        StartGame();
        ShipController enemy = Enemy;
        // Ignoring shields sends 10 to the hull, taking it from 200 to 190. With hasShields false,
        // the next 10 does the same and leaves 180; the shield stays at 100 and no shield animator
        // appears.
        enemy.DoDamage(10, 60, true);
        enemy.hasShields = false;
        enemy.DoDamage(10, 60, false);
        Assert.Equal(180, enemy.health);
        Assert.Equal(100, enemy.shield);
        Assert.Null(enemy.GetComponent<Animator>());
    }

    [Fact]
    public void Overlay_NotShownLowOnTheScreenOrForHunters()
    {
        StartGame();
        // At mouse y 300 the foe cursor is still set but no bar appears; a hunter gets no bar even
        // at y 900.
        Input.mousePosition = new Vector3(960, 300, 0);
        Enemy.gameObject.SendMessage("OnMouseEnter");
        Assert.Equal("foe cursor", Cursor.texture.name);
        Assert.Null(GameObject.Find("HealthBar"));
        GameObject hunter = Object.Instantiate(ShipTypes.current.ship_types[1].shipPrefab, new Vector3(100, 0, 0), Quaternion.identity);
        // The frame lets the new hunter start before the mouse enters it.
        Engine.Frame();
        Assert.Null(ShowOverlay(hunter.GetComponent<ShipController>()));
    }

    [Fact]
    public void HealthBar_HiddenBehindTheCameraAndSmallerWithoutShields()
    {
        StartGame();
        ShipController enemy = Enemy;
        HealthBar bar = ShowOverlay(enemy);
        enemy.hasShields = false;
        // updateDisplay is called directly so the change shows without waiting a frame. Without
        // shields the bar shrinks from 274x25 to 128x13.
        bar.updateDisplay();
        Assert.False(bar.shieldBar.transform.parent.gameObject.activeSelf);
        Assert.Equal(new Vector2(128, 13), bar.GetComponent<RectTransform>().sizeDelta);
        // At (0,400,200) the enemy is behind the camera, so the bar hides.
        enemy.transform.position = new Vector3(0, 400, 200);
        bar.updateDisplay();
        Assert.False(bar.gameObject.activeSelf);
    }

    [Fact]
    public void Projectile_EndsAfterItsLifetime()
    {
        ShipController ship = StartGame();
        // Targeting a bare object and then clearing the target leaves one shot in flight; it
        // survives 3.8 s more and is gone 1.2 s after that.
        ship.AttackTarget(new GameObject("Mark").transform);
        Engine.Run(1.1f);
        ship.AttackTarget(null);
        Projectile shot = FirstShot;
        Engine.Run(3.8f);
        Assert.True(shot != null);
        Engine.Run(1.2f);
        Assert.True(shot == null);
    }

    [Fact]
    public void Projectile_HomingSteersToItsTargetAndEndsWhenItIsGone()
    {
        ShipController ship = StartGame();
        ShipController enemy = Enemy;
        ship.AttackTarget(enemy.transform);
        Engine.Run(1.1f);
        ship.AttackTarget(null);
        Projectile shot = FirstShot;
        // With followTarget set, moving the enemy to x 300 turns the shot's velocity toward
        // positive x; destroying the enemy ends the shot within 0.04 s.
        shot.followTarget = true;
        enemy.transform.position = new Vector3(300, 0, 100);
        Engine.Run(0.5f);
        Assert.True(shot.GetComponent<Rigidbody>().velocity.x > 10);
        Object.Destroy(enemy.gameObject);
        Engine.Run(0.04f);
        Assert.True(shot == null);
    }

    [Fact]
    public void ShipComponent_WithoutProjectileDropsItsTarget()
    {
        ShipController ship = StartGame();
        ship.AttackTarget(Enemy.transform);
        Engine.Run(1.1f);
        // The reactor has no projectile, so it drops its target and its timer stays at 0.
        Assert.Equal(0, ship.transform.Find("REACTOR").GetComponent<ShipComponent>().time);
    }
}

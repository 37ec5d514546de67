/*
 * Keeps the on-screen overlay of one ship at a time and sets the mouse cursor. setShipForDisplay
 * first clears any earlier overlay, then copies the health-bar prefab and one system display per
 * ship component onto this object and links each copy to the ship. removeShipDisplay destroys
 * those copies and forgets the ship. Calls that update or remove the display for a ship other than
 * the displayed one change nothing. Other scripts reach the controller through the static current,
 * which is set only once Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIController : MonoBehaviour
{
    public static GUIController current;

    // 0 normal, 1 over an own ship, 2 over another team's ship.
    public Texture2D[] cursorTextures;
    // The overlay's parts are copied from these onto this object's canvas.
    public GameObject healthBarPrefab;
    public GameObject shipSystemDisplayPrefab;

    private ShipController displayedShip;
    private HealthBar healthBar;
    private List<ShipSystemDisplay> systemDisplays = new List<ShipSystemDisplay>();

    void Awake()
    {
        current = this;
    }

    public void setCursor(int cursor)
    {
        // An index outside cursorTextures throws IndexOutOfRangeException. A zero hotspot puts the
        // click point at the texture's top-left corner.
        Cursor.SetCursor(cursorTextures[cursor], Vector2.zero, CursorMode.Auto);
    }

    public void setShipForDisplay(ShipController ship)
    {
        // Clearing first keeps at most one health bar and one set of system displays on the
        // canvas.
        removeShipDisplay();
        displayedShip = ship;
        healthBar = Instantiate(healthBarPrefab, transform).GetComponent<HealthBar>();
        healthBar.setDisplayComponent(ship);
        foreach (ShipComponent component in ship.components)
        {
            ShipSystemDisplay display = Instantiate(shipSystemDisplayPrefab, transform).GetComponent<ShipSystemDisplay>();
            display.setDisplayComponent(component);
            systemDisplays.Add(display);
        }
    }

    public void removeShipDisplay()
    {
        if (healthBar != null)
        {
            Destroy(healthBar.gameObject);
        }
        foreach (ShipSystemDisplay display in systemDisplays)
        {
            // An entry destroyed elsewhere compares equal to null and is skipped rather than
            // destroyed twice.
            if (display != null)
            {
                Destroy(display.gameObject);
            }
        }
        systemDisplays.Clear();
        displayedShip = null;
    }

    public void removeShipDisplayIfIsShipController(ShipController ship)
    {
        if (displayedShip == ship)
        {
            removeShipDisplay();
        }
    }

    public void updateHealthBarIfVisible(ShipController ship)
    {
        if (healthBar != null && displayedShip == ship)
        {
            healthBar.updateDisplay();
        }
    }

    // Moving ships call this every frame, so the overlay follows its ship.
    public void MoveEvent()
    {
        if (healthBar != null)
        {
            healthBar.updateDisplay();
        }
        foreach (ShipSystemDisplay display in systemDisplays)
        {
            if (display != null)
            {
                display.updateDisplay();
            }
        }
    }

    public void removeShipFromSelection(ShipController ship)
    {
        ship.setSelected(false);
    }
}

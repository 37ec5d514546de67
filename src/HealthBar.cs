/*
 * Positions and fills a screen-space health and shield bar over one ship. setDisplayComponent must
 * run first, since it binds the ship and caches the RectTransform that updateDisplay uses.
 * updateDisplay then turns the ship's values into percentages, clamps them through setFillAmount,
 * and projects the ship's position plus healthBarOffset onto the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{

    public Image healthBar;
    public Image shieldBar;
    public Image background;
    private RectTransform rect_trans;

    [HideInInspector]
    public ShipController shipController;


    public void setDisplayComponent(ShipController shipController)
    {
        this.shipController = shipController;
        rect_trans = this.GetComponent<RectTransform>();
        this.background = this.GetComponent<Image>();
        updateDisplay();
    }

    public void updateDisplay()
    {
        // Unity's overloaded null check is also true for a destroyed ship, so the bar removes
        // itself once its ship is gone.
        if(shipController == null){
            Destroy(this.gameObject);
            return;
        }
        setHealthDisplay(shipController.health, shipController.max_health);
        setShieldDisplay(shipController.shield, shipController.max_shield);
        rect_trans.position = Camera.main.WorldToScreenPoint(shipController.transform.position + new Vector3(0, shipController.healthBarOffset, 0));
        // A positive z means the point is in front of the camera; when the ship is behind it, the
        // bar is hidden instead.
        if(rect_trans.position.z > 0)
        {
            gameObject.SetActive(true);
            if(!shipController.hasShields)
            {
                this.shieldBar.transform.parent.gameObject.SetActive(false);
                rect_trans.sizeDelta = new Vector2(Screen.width / 15, 13);
            }
            else
            {
                rect_trans.sizeDelta = new Vector2(Screen.width / 7, 25); 
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void setHealthDisplay(float current, float max)
    {
        // Example: 250 of 1000 gives 25, which setFillAmount turns into a fill of 0.25.
        setHealthDisplay(100.0f * current / max);
    }

    public void setHealthDisplay(float percent)
    {
        setFillAmount(healthBar, percent);
    }

    public void setShieldDisplay(float current, float max)
    {
        setShieldDisplay(100.0f * current / max);
    }

    public void setShieldDisplay(float percent)
    {
        setFillAmount(shieldBar, percent);
    }

    private void setFillAmount(Image img, float percent)
    {
        // Clamps to 0..100 so values above max or below zero still give an Image fill between 0
        // and 1.
        if(percent > 100)
        {
            percent = 100;
        }
        if(percent < 0)
        {
            percent = 0;
        }
        img.fillAmount = percent/100;
    }
}

/*
 * Places a component's icon on screen over that component. setDisplayComponent binds the component
 * and caches the Image and RectTransform. updateDisplay removes the icon when the definition has
 * no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipSystemDisplay : MonoBehaviour {

	private ShipComponent comp;
    private Image image_comp;
    private RectTransform rect_trans;

    public void setDisplayComponent(ShipComponent comp)
    {
        this.comp = comp;
        this.image_comp = this.GetComponent<Image>();
        this.rect_trans = this.GetComponent<RectTransform>();
        updateDisplay();
    }

    public void updateDisplay()
    {
        if (comp.ship_ref.img == null)
        {
            Destroy(this.gameObject);
            return;
        }
        image_comp.sprite = comp.ship_ref.img;
        rect_trans.position = Camera.main.WorldToScreenPoint(comp.transform.position);
    }
}

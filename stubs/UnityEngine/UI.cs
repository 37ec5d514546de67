// A plain stand-in for the Unity engine: the UI module.
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
}

public class Image : Graphic
{
    public Sprite sprite;
    public float fillAmount = 1;
}

public class Text : Graphic
{
    public string text = "";
}

public class InputField : MonoBehaviour
{
    public string text = "";
    public Graphic placeholder;
}

// Stand-in for the engine's UI components: Graphic, Image, Text, Slider, Button.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

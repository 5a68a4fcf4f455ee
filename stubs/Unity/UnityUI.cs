// Stand-in for Unity's UI and event system components that the scripts use: they hold what would
// be drawn, nothing is drawn. Not Unity itself.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1, value;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
}

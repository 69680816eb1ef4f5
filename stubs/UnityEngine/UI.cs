// Stand-in for Unity's UI components (UnityEngine.UI): they hold what the screen shows and draw
// nothing.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        private float m_value;

        /// <summary>Kept within 0..1.</summary>
        public float value
        {
            get { return m_value; }
            set { m_value = Mathf.Clamp01(value); }
        }
    }
}

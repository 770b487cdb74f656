// Stand-in for the Unity engine's UI (UnityEngine.UI): Graphic, Text, Image, Button and Slider, which keep their values and draw nothing.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static Material s_DefaultMaterial;

        public Color color = Color.white;
        Material m_Material;

        // UI objects carry a RectTransform, as in Unity.
        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }

        // The material set, else the UI's shared default material (white), as in Unity.
        public Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (s_DefaultMaterial == null)
                    s_DefaultMaterial = new Material();
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public Font font;

        // Width of the text on one line: 0.6 of the font size a character.
        public float preferredWidth
        {
            get { return 0.6f * fontSize * (text == null ? 0 : text.Length); }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
    }
}

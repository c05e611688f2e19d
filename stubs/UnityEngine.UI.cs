// A stand-in for the Unity engine's UI types (UnityEngine.UI), not the real engine: the labels,
// images, buttons and sliders that the game's scripts set and read.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        private float current;

        // Called with the new value whenever it changes, by a drag or by code.
        public Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                float clamped = Math.Clamp(value, 0f, 1f);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged?.Invoke(current);
                }
            }
        }
    }
}

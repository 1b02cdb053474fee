// Stand-in for Unity's UI package (not Unity): the four controls the scripts read and set.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Sprite sprite; }
    public class Button : Behaviour { public bool interactable = true; }

    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        float current;
        /// <summary>Kept between minValue and maxValue, as the control does.</summary>
        public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
    }
}

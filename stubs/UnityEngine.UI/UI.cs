// Stand-in for Unity UI (UnityEngine.UI): Graphic, Image, Text, Button, Slider, ScrollRect; with Canvas and RectTransformUtility (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    // Anything drawn on a canvas: a colour and a material, laid out by its RectTransform.
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    // The host presses a button by invoking onClick; it checks `enabled` and `interactable` first.
    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveListener(Action call) => listeners.Remove(call);
            public void RemoveAllListeners() => listeners.Clear();
            public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
        }
    }

    public class Slider : MonoBehaviour
    {
        float min, max = 1f, val;
        public float minValue { get => min; set { min = value; this.value = val; } }
        public float maxValue { get => max; set { max = value; this.value = val; } }
        public float value { get => val; set => val = Mathf.Clamp(value, min, max); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        // Casts the screen point (through the camera, or straight in for an overlay canvas) onto the rect's plane,
        // and gives the hit point in the rect's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin, dir;
            if (cam == null) { origin = new Vector3(screenPoint.x, screenPoint.y, 0); dir = Vector3.forward; }
            else { var ray = cam.ScreenPointToRay(screenPoint); origin = ray.origin; dir = ray.direction; }
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(dir, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - origin, normal) / denom;
            if (t < 0) return false;
            localPoint = rect.InverseTransformPoint(origin + dir * t);
            return true;
        }
    }
}

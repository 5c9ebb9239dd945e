// Stand-in for Unity's UI and EventSystems: components that keep their state and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Only subtracts the transform position and always returns true; Unity projects through
        /// the camera and rect, and can return false.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.transform.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        bool pressed;
        public virtual void OnPointerDown(PointerEventData eventData) { pressed = true; }
        public virtual void OnPointerUp(PointerEventData eventData) { pressed = false; }
        protected bool IsPressed() { return pressed && isActiveAndEnabled; }
    }

    public class Button : Selectable { }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>
        /// Always false; Unity reports whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}

// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems): components without drawing.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// UI and event-system types as plain components with empty drawing hooks; ScrollRect only maps
    /// its normalized position to the content's x.
    /// </summary>
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
    }

    public class EventSystem : UIBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        protected static Texture2D s_WhiteTexture = new Texture2D(4, 4);
        public virtual Texture mainTexture => s_WhiteTexture;
        protected virtual void UpdateMaterial() { }
        protected virtual void UpdateGeometry() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public float fillAmount = 1;
    }

    // Needs a RectTransform: the viewport is its rect; the content slides left as the position goes from 0 to 1.
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool inertia = true;
        float hidden => content.rect.width - ((RectTransform)transform).rect.width;

        public float horizontalNormalizedPosition
        {
            get => hidden <= 0 ? 0 : -content.anchoredPosition.x / hidden;
            set => content.anchoredPosition = new Vector2(-value * Mathf.Max(0, hidden), content.anchoredPosition.y);
        }
    }
}

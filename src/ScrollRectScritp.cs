using SLua;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pages of a horizontal ScrollRect (one page per child of its content, pages numbered from 0).
/// After a drag it glides to the nearest page, or to the next or previous one after a fast swipe
/// (over fastSwipeThresholdDistance pixels within fastSwipeThresholdTime seconds). The static
/// calls act on the last one created. A page change calls lua:OnPageChanged(page); img fills
/// in proportion to the page reached.
/// </summary>
[CustomLuaClass]
public class ScrollRectScritp : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static LuaTable lua;

    public int fastSwipeThresholdDistance = 100;
    public float fastSwipeThresholdTime = 0.3f;
    public float decelerationRate = 10f;
    public int startingPage = 0;
    public Image img;

    private static ScrollRectScritp current;

    private ScrollRect scrollRect;
    private int pageCount;
    private int page;
    private bool lerping;
    private float lerpTo;
    private float dragStartTime;
    private Vector2 dragStartPosition;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.inertia = false;
        pageCount = scrollRect.content.childCount;
        page = Mathf.Clamp(startingPage, 0, pageCount - 1);
        scrollRect.horizontalNormalizedPosition = PagePosition(page);
        ShowPage();
    }

    void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    void Update()
    {
        if (!lerping)
        {
            return;
        }
        float pos = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, lerpTo, decelerationRate * Time.deltaTime);
        if (Mathf.Abs(pos - lerpTo) < 0.001f)
        {
            pos = lerpTo;
            lerping = false;
        }
        scrollRect.horizontalNormalizedPosition = pos;
    }

    public static int GetCurrentPage()
    {
        return current.page;
    }

    public static void LerpToPage(int index)
    {
        current.SetPage(index);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        lerping = false;
        dragStartTime = Time.time;
        dragStartPosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // ScrollRect moves the content while dragging; a drag started elsewhere still stops the glide.
        lerping = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - dragStartPosition.x;
        if (Time.time - dragStartTime < fastSwipeThresholdTime && Mathf.Abs(dx) > fastSwipeThresholdDistance)
        {
            // Dragging to the left shows the next page.
            SetPage(dx < 0 ? page + 1 : page - 1);
        }
        else
        {
            SetPage(Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * (pageCount - 1)));
        }
    }

    private float PagePosition(int index)
    {
        return pageCount > 1 ? (float)index / (pageCount - 1) : 0;
    }

    private void SetPage(int index)
    {
        index = Mathf.Clamp(index, 0, pageCount - 1);
        lerpTo = PagePosition(index);
        lerping = true;
        if (index != page)
        {
            page = index;
            ShowPage();
            LuaFunction changed = lua != null ? lua["OnPageChanged"] as LuaFunction : null;
            if (changed != null)
            {
                changed.call(lua, page);
            }
        }
    }

    private void ShowPage()
    {
        if (img != null)
        {
            img.fillAmount = (page + 1f) / pageCount;
        }
    }
}

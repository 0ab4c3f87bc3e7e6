/*
 * Static helpers drive DOTween animations on any GameObject passed in, for calls from Lua. Each
 * helper starts its tween and returns at once. BeginMove alone reports back, by calling the Lua
 * callback when the move ends.
 */
using DG.Tweening;
using IxsaNex;
using SLua;
using UnityEngine;

[CustomLuaClass]
public class BoxsAnimation : MonoBehaviour
{
    public BoxsAnimation()
    {
    }

    public static void BeginMove(GameObject obj, Vector3 endPos, LuaFunction callback)
    {
        // A BoxsAnimation component is added on every call, even if the object already has one.
        obj.AddComponent<BoxsAnimation>();
        // The ball moves to endPos in world space over 0.2 seconds, easing out so it slows near
        // the end.
        Tweener tweener = obj.transform.DOMove(endPos, 0.2f, false);
        tweener.SetEase(Ease.OutQuart);
        tweener.OnComplete(delegate ()
        {
            callback.call();
        });
    }

    /// <summary>
    /// value is a uniform scale target, so 0.9 shrinks the object to 90% over times seconds.
    /// </summary>
    public static void ClickDown(GameObject obj, float value, float times)
    {
        obj.transform.DOScale(value, times);
    }

    public static void MoveAnimation(GameObject obj)
    {
        // Every target below is read from localPosition before any tween runs, so the shake goes
        // -30, +50, -30 and then back to the starting x, relative to where the object stood at
        // call time.
        Sequence sequence = DOTween.Sequence();
        Tweener t = obj.transform.DOLocalMoveX(obj.transform.localPosition.x - 30f, 0.1f, false);
        Tweener t2 = obj.transform.DOLocalMoveX(obj.transform.localPosition.x + 50f, 0.05f, false).SetDelay(0.1f);
        Tweener t3 = obj.transform.DOLocalMoveX(obj.transform.localPosition.x - 30f, 0.05f, false).SetDelay(0.05f);
        Tweener t4 = obj.transform.DOLocalMoveX(obj.transform.localPosition.x, 0.05f, false).SetDelay(0.05f);
        sequence.Append(t);
        sequence.Append(t2);
        sequence.Append(t3);
        sequence.Append(t4);
    }

    public static void MoveBattlePage(GameObject obj1, float endValue, float times)
    {
        obj1.transform.DOLocalMoveX(endValue, times, false);
    }

    public static void MovePosition_X(GameObject obj1, float endValue, float times)
    {
        obj1.transform.DOMoveX(endValue, times, false);
    }

    public static void SetOpenSibling(GameObject obj, int index)
    {
        obj.transform.SetSiblingIndex(index);
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }
}

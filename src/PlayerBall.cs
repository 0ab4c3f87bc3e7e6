/*
 * A player ball follows positions pushed from the game world. It eases toward each target on a
 * scheduler tick and does not jump there. Init registers UpdateMove and spawns pooled children:
 * the name label, an optional arrow, optional light and tail dress parts, and the invulnerability
 * effect. Move stores the target in newPos and turns the arrow and tail. UpdateMove then
 * SmoothDamps transform.position toward newPos, using the velocity kept in v. DestroyGameObject
 * returns every child and the ball itself to the pool and resets the fields, so the next Move on a
 * reused ball snaps rather than glides.
 */
using DG.Tweening;
using IxsaNex;
using SLua;
using Spark;
using TMPro;
using UnityEngine;

[CustomLuaClass]
public class PlayerBall : GameBall
{
    /// <summary>
    /// Seconds per step of the split scale animations.
    /// </summary>
    private const float interval = 0.08f;

    private TextMeshPro textMesh;

    private Transform light;

    private Transform tail;

    private RototeSmoothDamp arrow;

    private GameObject wd;

    private bool isInit;

    private Vector3 newPos;

    /// <summary>
    /// SmoothDamp velocity, carried between UpdateMove ticks.
    /// </summary>
    private Vector3 v = new Vector3();
    public override void Move(float posX, float posY, float sortOrder, float scaler, float angle, bool showLight, bool isSeparate)
    {
        // isSeparate picks the split smoothing time instead of the normal one; UpdateMove reads
        // smoothTime each tick.
        smoothTime = isSeparate ? splitTime : desiredTime;
        newPos.x = posX;
        newPos.y = posY;
        // sortOrder is carried as z, so draw order rides on the position.
        newPos.z = sortOrder;
        // angle arrives in radians; the arrow sprite needs a further 90 degree offset, while the
        // tail uses the raw angle.
        float degrees = angle * Mathf.Rad2Deg;
        if (!isInit)
        {
            // On the first Move after Init or after a reset, the ball and arrow snap to place;
            // later calls only move the target and smooth the arrow.
            transform.position = newPos;
            if (arrow != null)
            {
                arrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, degrees + 90f));
            }
            isInit = true;
        }
        else if (arrow != null)
        {
            arrow.SmoothTo(new Vector3(0f, 0f, degrees + 90f));
        }
        if (tail != null)
        {
            tail.gameObject.SetActive(showLight);
            tail.transform.eulerAngles = new Vector3(0f, 0f, degrees);
        }
        if (light != null)
        {
            light.gameObject.SetActive(showLight);
        }
        base.Move(posX, posY, sortOrder, scaler, angle, showLight, isSeparate);
    }

    protected override void Init(bool showArrow, string userName, string leagueId, string dress1, string dress2, string dress3, float lifeTime)
    {
        // Registered before any child is spawned. It removes itself on any tick where isInit is
        // still false.
        Scheduler.Update(UpdateMove);
        Vector3 childScale = new Vector3(0.1f, 0.1f, 0.1f);
        textMesh = PoolManager.Spawn<TextMeshPro>(ResCache.TextPrefab);
        textMesh.transform.SetParent(transform, false);
        textMesh.transform.localPosition = Vector3.zero;
        textMesh.transform.localScale = childScale;
        string text = userName;
        if (leagueId != null)
        {
            // A league tag is prefixed in green rich text, so leagueId 7 gives
            // "<color=#00FF00>[7]</color>" before the user name.
            text = "<color=#00FF00>[" + leagueId + "]</color>" + text;
        }
        textMesh.text = text;
        // The same variable is reused: the label uses 0.1 scale, while the dress parts and the
        // effect below use 0.4.
        childScale = new Vector3(0.4f, 0.4f, 0.4f);
        if (showArrow)
        {
            arrow = PoolManager.Spawn<RototeSmoothDamp>(ResCache.ArrowPrefab);
            arrow.transform.SetParent(transform, false);
            arrow.transform.localPosition = Vector3.zero;
        }
        if (dress2 != null)
        {
            light = ResCache.SpawnDress<Transform>(dress2);
            light.transform.SetParent(transform, false);
            light.transform.localPosition = Vector3.zero;
            light.transform.localScale = childScale;
        }
        if (dress3 != null)
        {
            tail = ResCache.SpawnDress<Transform>(dress3);
            tail.SetParent(transform, false);
            tail.localPosition = Vector3.zero;
            tail.localScale = childScale;
            // The tail starts at -45 degrees locally; Move later sets its world rotation to the
            // heading.
            tail.localEulerAngles = new Vector3(0.0f, 0.0f, -45f);
        }
        // The invulnerability effect shows only while lifeTime is in [0, 3). The animator skips
        // ahead by the time already spent, and the effect is unspawned after the rest; lifeTime
        // 1.2 gives 1800 ms. DestroyGameObject cancels that timeout.
        if (lifeTime < 3f && lifeTime >= 0)
        {
             wd = PoolManager.Spawn<Transform>(ResCache.WudiPrefab).gameObject;
             wd.transform.SetParent(transform, false);
             wd.transform.localPosition = Vector3.zero;
             wd.transform.localScale = childScale;
             wd.GetComponentInChildren<Animator>().SetTime(lifeTime);
             Scheduler.Timeout(UnspawnWudi, (int)((3 - lifeTime) * 1000));
        }
    }

    private void UnspawnWudi()
    {
        PoolManager.Unspawn(wd);
        // Clearing wd keeps DestroyGameObject from returning the same effect to the pool a second
        // time.
        wd = null;
    }

    private void UpdateMove()
    {
        // The handler unregisters itself once the world is gone, the component is destroyed, or
        // the ball is not initialized. The last case covers the time before the first Move and
        // after DestroyGameObject.
        if (GameWorld.instance == null || this == null || !isInit)
        {
            Scheduler.Remove(UpdateMove);
        }
        else if (!GameWorld.instance.IsDisconnected())
        {
            // While disconnected the ball holds still but stays registered, and it resumes toward
            // the latest newPos on reconnect.
            transform.position = Vector3.SmoothDamp(transform.position, newPos, ref v, smoothTime);
        }
    }

    protected override void DestroyGameObject()
    {
        if (GameWorld.instance != null && gameObject != null)
        {
            // Running scale tweens are killed and the pending effect timeout is cancelled before
            // the children go back to the pool.
            transform.DOKill();
            Scheduler.Remove(UnspawnWudi);

            if (this.arrow)
                PoolManager.Unspawn(arrow.transform, true);

            PoolManager.Unspawn(textMesh.transform, true);
            PoolManager.Unspawn(wd);
            PoolManager.Unspawn(light, true);
            PoolManager.Unspawn(tail, true);

            // Resetting these lets a pooled ball be reused cleanly: isInit false makes the next
            // Move snap, and the null fields stop stale children from being moved.
            isInit = false;
            arrow = null;
            wd = null;
            textMesh = null;
            light = null;
            tail = null;

            PoolManager.Unspawn(gameObject);
        }
    }
    public override void PlaySaparateBackAnim(float size)
    {
        // Scales run 0.8, then 1.2, then 0.8, then 1.0 of size, one interval each. For size 2 that
        // is 1.6, up to 2.4 by 0.08 s, back to 1.6 by 0.16 s, and 2.0 by 0.24 s.
        Vector3 endValue = new Vector3(size, size, size);
        Vector3 shrunk = endValue * 0.8f;
        Vector3 grown = endValue * 1.2f;
        transform.localScale = shrunk;
        transform.DOScale(grown, interval);
        transform.DOScale(shrunk, interval).SetDelay(interval);
        transform.DOScale(endValue, interval).SetDelay(interval * 2);
    }

    public override void PlaySaparateFrontAnim(float size)
    {
        // Holds at 0.8 of size for one interval, grows to 1.2 by 0.16 s, then settles at size by
        // 0.24 s. Size 1 goes 0.8, 0.8, 1.2, 1.0.
        Vector3 endValue = new Vector3(size, size, size);
        Vector3 shrunk = endValue * 0.8f;
        Vector3 grown = endValue * 1.2f;
        transform.localScale = shrunk;
        transform.DOScale(grown, interval).SetDelay(interval);
        transform.DOScale(endValue, interval).SetDelay(interval * 2);
    }

    private void OnDisable()
    {
        // Removing the tick here stops a pooled or disabled ball from being moved by SmoothDamp.
        Scheduler.Remove(UpdateMove);
    }
}

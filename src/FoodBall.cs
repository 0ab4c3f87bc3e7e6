/*
 * A pooled ball that glides toward the newest position from Move by smooth damping, where the base
 * class only changes scale. Init registers UpdateMove as a repeating scheduler callback and
 * schedules RemoveUpdate after a 1000 timeout, which stops the gliding. OnDisable unregisters both
 * callbacks so a pooled, inactive ball gets no calls. DestroyGameObject clears isInit, so a reused
 * instance snaps to its first position again instead of gliding there from where it was left.
 */
using DG.Tweening;
using UnityEngine;

[SLua.CustomLuaClass]
public class FoodBall : IxsaNex.GameBall
{
    private Vector3 newPos;
    private bool isInit = false;

    private Vector3 v;
    protected override void Init()
    {
        Spark.Scheduler.Update(UpdateMove);
        Spark.Scheduler.Timeout(RemoveUpdate, 1000);
    }

    void RemoveUpdate()
    {
        Spark.Scheduler.Remove(UpdateMove);
    }
    
    void OnDisable()
    {
        Spark.Scheduler.Remove(UpdateMove);
        Spark.Scheduler.Remove(RemoveUpdate);
    }

    /// <summary>
    /// The first Move after spawning places the ball at once. Later calls only set the target that
    /// UpdateMove damps toward, using splitTime as the smoothing time. A scale of 0 marks a ball
    /// that Create spawned hidden, so the ball is shown here. Scale is set directly, with no tween.
    /// </summary>
    public override void Move(float posX, float posY, float sortOrder, float scaler, float angle, bool showLight, bool isSeparate)
    {
        this.smoothTime = splitTime;
        this.newPos.x = posX;
        this.newPos.y = posY;
        this.newPos.z = sortOrder;
        if (!isInit)
        {
            transform.position = this.newPos;
            isInit = true;
        }
        if (scale == 0)
        {
            gameObject.SetActive(true);
        }
        transform.localScale = new Vector3(scaler, scaler, scaler);
        scale = scaler;
    }

    private void UpdateMove()
    {
        // The callback removes itself when the world is gone, the object has been destroyed, or
        // the ball has been released to the pool.
        if (IxsaNex.GameWorld.instance == null || this == null || !isInit)
        {
            Spark.Scheduler.Remove(UpdateMove);
            return;
        }

        // While disconnected the ball stays where it is, but the callback stays registered.
        if (IxsaNex.GameWorld.instance.IsDisconnected())
        {
            return;
        }
        // v is the SmoothDamp velocity and carries over between calls.
        transform.position = Vector3.SmoothDamp(transform.position, newPos, ref v, smoothTime);
    }

    protected override void DestroyGameObject()
    {
        if (IxsaNex.GameWorld.instance == null || gameObject == null)
        {
            return;
        }
        isInit = false;
        transform.DOKill(false);
        PoolManager.Unspawn(gameObject);
    }
}

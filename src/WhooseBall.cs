/*
 * A whoose ball snaps to its first reported position, then glides to later ones through
 * MoveSmoothDamp using the split smoothing time. A reset clears isInit so a reused ball snaps
 * again.
 */
using DG.Tweening;
using IxsaNex;
using SLua;
using UnityEngine;

[CustomLuaClass]
public class WhooseBall : GameBall
{
    private bool isInit;

    private MoveSmoothDamp moveSmoothDamp;

    protected override void Init()
    {
        // The component lookup is cached and runs only while moveSmoothDamp is unset, so Init can
        // run on every spawn.
        if (moveSmoothDamp == null)
        {
            moveSmoothDamp = GetComponent<MoveSmoothDamp>();
        }
    }

    public override void Move(float posX, float posY, float sortOrder, float scaler, float angle, bool showLight, bool isSeparate)
    {
        smoothTime = splitTime;
        if (!isInit)
        {
            transform.position = new Vector3(posX, posY, sortOrder);
            isInit = true;
        }
        else
        {
            // Later moves always use splitTime, whatever isSeparate says.
            moveSmoothDamp.SmoothTo(new Vector3(posX, posY, sortOrder), splitTime);
        }
        base.Move(posX, posY, sortOrder, scaler, angle, showLight, isSeparate);
    }

    protected override void DestroyGameObject()
    {
        if (GameWorld.instance != null && gameObject != null)
        {
            // Clearing isInit makes the first Move after the ball is reused from the pool snap
            // instead of smoothing from its old spot.
            isInit = false;
            transform.DOKill();
            PoolManager.Unspawn(gameObject);
        }
    }
}

/*
 * A star ball is placed exactly at each reported position with no smoothing. ResCache.SpawnStar
 * sets SizeRandomed so its size is drawn only once.
 */
using DG.Tweening;
using IxsaNex;
using SLua;
using UnityEngine;

[CustomLuaClass]
public class StarBall : GameBall
{
    public bool SizeRandomed;

    public override void Move(float posX, float posY, float sortOrder, float scaler, float angle, bool showLight, bool isSeparate)
    {
        transform.position = new Vector3(posX, posY, sortOrder);
        base.Move(posX, posY, sortOrder, scaler, angle, showLight, isSeparate);
    }
}

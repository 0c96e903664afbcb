/*
 * Obstacle that waits for the player, slides its model from its start to the local position of
 * endTr over moveTime seconds, and spins the model every frame. The first player hit starts the
 * slide, and any later player hit destroys it. timeCurr holds the state: timeNone before the
 * trigger, zero or more while sliding, and timeEnd once the slide is done or skipped. OnInit and
 * OnReset both put it back to timeNone.
 */
using Howin;
using UnityEngine;
using UnityEngine.SA.Data;

/// <summary>
/// 运动+燃烧的障碍
/// </summary>
public class ItemBreakableMove : BaseItem
{
    /// <summary>
    /// Both sentinels are negative, so Update's timeCurr &gt;= 0 check moves the model only while a
    /// slide is running.
    /// </summary>
    private const int timeNone = -1;
    private const int timeEnd = -2;
    private float timeCurr = timeNone;

    public Transform model;
    public Transform endTr;

    [DataSerializable]
    private float moveTime;
    [DataSerializable]
    private Vector3 rotateSpeed;

    private Vector3 startVec;
    private Vector3 endVec;


    protected override void OnInit()
    {
        base.OnInit();
        timeCurr = timeNone;
        endVec = endTr.localPosition;
        startVec = model.localPosition;
    }

    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);

        dataSerializer.Serialize("moveTime", ref moveTime);
        dataSerializer.Serialize("rotateSpeed", ref rotateSpeed);
    }

    protected override void OnReset()
    {
        base.OnReset();
        timeCurr = timeNone;
        model.localPosition = startVec;
    }

    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer)
        {
            if (timeCurr == timeNone)
            {
                // A moveTime of zero or less skips the slide. The item goes straight to timeEnd,
                // so the next hit destroys it.
                if (moveTime > 0.0f)
                {
                    timeCurr = 0.0f;
                }
                else
                {
                    timeCurr = timeEnd;
                }
            }
            else
            { 
                Hit(avatar);
            }
        }
    }

    void Update()
    {
        if (timeCurr >= 0.0f)
        {
            timeCurr += Time.deltaTime;
            // Lerp clamps its factor to 1, so the last frame ends exactly on endVec. For example,
            // with moveTime 2 and timeCurr 1, the model is halfway.
            model.localPosition = Vector3.Lerp(startVec, endVec, timeCurr / moveTime);
            if (timeCurr > moveTime)
            { 
                timeCurr = timeEnd;
            }
        }

        model.transform.Rotate(rotateSpeed * Time.deltaTime);
    }

    private void Hit(Avatar avatar)
    {
        // Moves the item root onto the model's current world position before destroying it, so the
        // destruction happens where the obstacle is seen.
        trans.position = model.transform.position;
        DestroyByAvatar(avatar);
    }
}

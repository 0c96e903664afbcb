/*
 * Moves a model once, from wherever it currently is to a target's local position, over timeTotal
 * seconds after the player hits the item. The hit disables the item's colliders, captures both
 * positions and starts the timer at 0. Update lerps until the timer reaches timeTotal and then
 * parks it at -1. Reset only stops the timer and leaves the model where it is.
 */
using UnityEngine;

public class DecorationMovieStatic : BaseItem
{
    public Transform model; //平台受到碰撞后移动的模型
    public Transform target;
    [DataSerializable]
    private float timeTotal;//时间
    private Vector3 startVec;
    private Vector3 endVec;

    private float timeCurr = -1;

    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("timeTotal", ref timeTotal);
    }

    protected override void OnReset()
    {
        base.OnReset();
        timeCurr = -1;
    }

    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer)
        {
            // A zero timeTotal makes the hit do nothing, which also keeps Update from dividing by
            // zero.
            if (timeTotal > 0)
            {
                DisableColliders();
                timeCurr = 0;
                startVec = model.localPosition;
                endVec = target.localPosition;
            }
        }
    }

    private void Update()
    {
        if (timeCurr >= 0)
        {
            timeCurr += Time.deltaTime;
            model.transform.localPosition = Vector3.Lerp(startVec, endVec,timeCurr/ timeTotal);
            if (timeCurr >= timeTotal)
            {
                timeCurr = -1;
            }
        }
    }
}

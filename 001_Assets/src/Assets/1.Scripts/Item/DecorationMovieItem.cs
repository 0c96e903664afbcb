/*
 * Plays indexed animator states on a model and slides it between its start local position and an
 * end marker's local position. Serialized settings choose the initial and hit animations, the
 * travel time and whether the motion ping-pongs. OnInit caches the start position and, when
 * looping, starts the timer at once; otherwise a player hit starts a single run. Update advances
 * the timer, flipping its sign at each end while looping, and lerps the model; a negative timer
 * means idle. The context-menu method builds the trigger box and end marker children in the
 * editor.
 */
using UnityEngine;

public class DecorationMovieItem : BaseItem
{
    public Transform model; //平台受到碰撞后移动的模型
    public Transform endTr;
    [DataSerializable]
    private int actionInitInd = -1;//初始动作
    [DataSerializable]
    private int actionHitInd = -1;//碰撞动作
    [DataSerializable]
    private float moveTime = 0;//到终点时间,默认0
    [DataSerializable]
    private bool isLoop = false;
    private Vector3 startVec;
    private Vector3 endVec;
    public string[] animList;

    private Animator anim;
    /// <summary>
    /// Seconds into the current run; any negative value stops Update from moving the model, so -1
    /// is the idle state.
    /// </summary>
    private float timeCurr = -1;
    /// <summary>
    /// +1 moves toward endVec and -1 back toward startVec; it only flips while isLoop is set.
    /// </summary>
    private float timeDir = 1;

    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("actionInitInd", ref actionInitInd);
        dataSerializer.Serialize("actionHitInd", ref actionHitInd);
        dataSerializer.Serialize("moveTime", ref moveTime);
        dataSerializer.Serialize("isLoop", ref isLoop);
    }

    protected override void OnInit()
    {
        base.OnInit();
        anim = model.GetComponent<Animator>();
        PlayAnim(actionInitInd);
        timeDir = 1;
        startVec = model.localPosition;
        if (moveTime > 0)
        {
            // endTr is read only when there is travel time, so a zero moveTime never reads it
            // here.
            endVec = endTr.localPosition;
        }
        if (isLoop)
        {
            timeCurr = 0;
        }
    }

    protected override void OnReset()
    {
        base.OnReset();
        timeCurr = -1;
        // Restores the start position cached in OnInit, which must have run first for startVec to
        // be set.
        model.localPosition = startVec;
    }

    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer)
        {
            PlayAnim(actionHitInd);
            // A looping item is already moving from OnInit, so a hit restarts the run only for
            // one-shot items; a hit mid-run sends it back to the start.
            if (!isLoop && moveTime > 0)
            {
                timeCurr = 0;
            }
        }
    }

    void Update()
    {
        if (timeCurr >= 0)
        {
            timeCurr += Time.deltaTime * timeDir;
            model.localPosition = Vector3.Lerp(startVec, endVec, timeCurr / moveTime);

            // Example with moveTime 2: at timeCurr 2.1 a looping item clamps to 2 and reverses,
            // while a one-shot item stops; Lerp clamps t above 1, so the model sits exactly at
            // endVec.
            if (timeCurr > moveTime)//max
            {
                if (isLoop)
                {
                    timeDir *= -1;
                    timeCurr = moveTime;
                }
                else
                {
                    timeCurr = -1;
                }
            }
            else if (timeCurr < 0)//min
            {
                timeDir *= -1;
                timeCurr = 0;
            }
        }
    }

    private void PlayAnim(int ind)
    {
        // Negative indices mean no animation, so the default -1 fields play nothing, as does an
        // index past the end of animList.
        if (anim==null || ind<0 || animList==null || animList.Length<= ind)
        {
            return;
        }
        anim.Play(animList[ind]);
    }

    [UnityEngine.ContextMenu("关联模型")]
    public void AddModel()
    {
        // Takes the first existing child as the model before the new children are added, so they
        // cannot be picked.
        foreach (Transform item in transform)//model
        {
            model = item;
            break;
        }
        Transform boxTr = AddTransform("Box");
        BoxCollider boxCollider = boxTr.gameObject.AddComponent<BoxCollider>();
        boxCollider.isTrigger = true;
        this.colliders = new Collider[] { boxCollider };

        Transform endTr = AddTransform("EndPosition");
        this.endTr = endTr;
        // Replaces the colliders and editableTransforms arrays outright rather than appending to
        // them.
        this.editableTransforms = new[] { boxTr, endTr};
    }

    private Transform AddTransform(string nameStr)
    {
        Transform trans = new GameObject().transform;
        trans.parent = transform;
        trans.name = nameStr;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        trans.localRotation = Quaternion.identity;
        return trans;
    }
}

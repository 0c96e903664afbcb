/*
 * An NPC that repeatedly picks up a bomb and drops it on the track. OnUpdate counts bombLastTime
 * down. At zero it asks ItemBombPool whether another bomb is allowed: if so, it starts the throw
 * animation and takes a pooled bomb under bombParetn; if not, it draws a new wait. The animation
 * reports its end through BombAnimEnd. The bomb is released only once that flag is set and the NPC
 * is on the floor, and then a new random wait between bombGapTimeMin and bombGapTimeMax begins.
 */
using UnityEngine;

public class NpcAvatarBombNpc : NpcAvatarAttackNpc
{
    public float bombGapTimeMin = 4;
    public float bombGapTimeMax = 8;//描述Npc下次投掷包裹的两个时间极限值

    public float bombLastTime = 4;//投掷下个包裹剩余时间

    public NpcBombAnimtion bombAnim;//投掷动作
    public Transform bombParetn;//包裹的放置点
    private NpcItemBomb itemBomb;//投掷包裹的实例脚本

    private bool isBombAnimEnd;//投掷动作是否完成

    //Use this for initialization
    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void OnReset(bool newGame)
    {
        base.OnReset(newGame);
        SetNextBombTime(false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (PauseManager.Pause)
            return;
        PlayerAvatar player = CharHelper.GetAvatar();
        if (Alive && player && player.Alive)
        {
            if (bombLastTime > 0)
            {//减少至产生下个包裹的时间
                bombLastTime -= Time.deltaTime;
                if (bombLastTime <= 0)
                {//产生时间到，进入产生包裹前的动作
                    // Holding the timer at zero keeps the countdown branch from running again
                    // until SetNextBombTime sets a new positive wait.
                    bombLastTime = 0;
                    if (ItemBombPool.Instance.AllowCreatBomb())
                    {//允许产生大炸弹
                        CreatBomb();
                    }
                    else
                    {//是否产生大炸弹，达到炸弹的数量上限
                        SetNextBombTime(false);
                    }
                }
            }
            // isBombAnimEnd stays true until SetNextBombTime(true) clears it, so the release runs
            // once per finished animation.
            if (isBombAnimEnd && physics.IsOnFloor())
            {//动作完成且NPC在地面上，开始放置炸弹
                OpenBomb();
                SetNextBombTime(true);
            }
        }
    }

    /// <summary>
    /// 动作完成
    /// </summary>
    public void BombAnimEnd()
    {
        isBombAnimEnd = true;
    }

    //-------------------------
    //------NPC投包裹
    //-------------------------

    /// <summary>
    /// 放置炸弹
    /// </summary>
    public void OpenBomb()
    {
        if (itemBomb != null)
        {
            itemBomb.transform.parent = null;
            // The bomb is detached and given the NPC's path distance, so NpcItemBomb.CheckPlayer
            // can compare the player's path distance with the drop point.
            itemBomb.pathDistance = physics.lastChunkBelowHitInfo.pathDistanceAbsolute;
            itemBomb.isOpen = true;
            // Clearing the reference means a later OpenBomb call with no new CreatBomb in between
            // does nothing.
            itemBomb = null;
        }
        else
        {
        }
    }
    /// <summary>
    /// 产生大炸弹
    /// </summary>
    private void CreatBomb()
    {
        bombAnim.StartCreatBomb();
        itemBomb = ItemBombPool.Instance.CreatBomb(bombParetn);
    }
    private void SetNextBombTime(bool isCreat)
    {
        // Random.Range with floats can return either bound, so with the default values the wait is
        // between 4 and 8 seconds.
        bombLastTime = Random.Range(bombGapTimeMin, bombGapTimeMax);
        // Only a completed drop clears the animation flag; the reset path and the pool-full path
        // leave the flag as it is.
        if (isCreat)
        {
            isBombAnimEnd = false;
        }
    }
}

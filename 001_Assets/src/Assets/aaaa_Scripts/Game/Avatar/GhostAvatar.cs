/*
 * Drives a race opponent's speed, boosts, lane changes and movement itself, while its actions only
 * handle effects. InitRoadGhostBuildVO must be called before Initialize, which then copies the
 * build's attributes and parses its boost list. OnReset for a new game picks route number
 * avatarInd and starts the boost and lane timers. Each OnUpdate, and only in the versus state, it
 * advances the route multiplier, the boost slot and the lane timer. It then calls UpdateMove,
 * which runs one-off setup when the state changes and moves the avatar through physics. A dead
 * ghost is put back on the track after avatarDeadTime.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 虚像（对决中的对手）：由 CharBuilder.BuildGhost 按 RoadGhostBuildVO 创建，GhostManager 管理。
/// 由 NpcAvatarInput 的 AI 控制转向和跳跃；按虚像路线（LevelRoad.ghostSpeed）改变速度倍率，
/// 定时使用加速道具、变换所在的赛道位置。虚像的动作（ActGhost*）只负责特效，移动在这里完成。
/// </summary>
public class GhostAvatar : Avatar
{
    private RoadGhostBuildVO ghostBuildVO;
    private NpcAvatarInput npcInput;

    //虚像路线：走过 distance 之后速度倍率变为 speedMul
    private RoadGhostSpeedVO[] roadSpeedList;
    /// <summary>
    /// Index of the next route entry not yet applied; entries before it are already in effect.
    /// </summary>
    private int roadSpeedInd = 0;
    private float roadSpeedStartDistance = 0f;

    //道具
    private int[] speedItems = new int[0];
    private int speedItemInd = 0;
    /// <summary>
    /// Countdown in seconds to the next boost slot.
    /// </summary>
    private float speedItemTime = 0f;

    //赛道位置
    private float roadSiteTime = 0f;

    /// <summary>
    /// State seen on the previous update; UpdateMove compares against it to notice that a state was
    /// just entered.
    /// </summary>
    private ActionCode lastState;

    public override bool IsGhost
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Without this call before Initialize, ghostBuildVO stays null: no attributes are copied, no
    /// boosts are loaded, and both timers return 0.
    /// </summary>
    public void InitRoadGhostBuildVO(RoadGhostBuildVO vo)
    {
        ghostBuildVO = vo;
    }

    public override void Initialize()
    {
        base.Initialize();

        npcInput = GetComponent<NpcAvatarInput>();
        lastState = avatarStateMachine.GetCurrentState();

        if (ghostBuildVO != null)
        {
            //虚像字段替换
            if (ghostBuildVO.attributes != null)
                CopyRoadAvatarVO(ghostBuildVO.attributes);

            speedItems = ParseInts(ghostBuildVO.speedItemStr);
        }
    }

    protected override void OnReset(bool newGame)
    {
        if (newGame)
        {
            //默认路线：第 avatarInd 条
            roadSpeedList = null;
            flags.ghostSpeedMultiplier = 1f;
            // With no routes in the level, roadSpeedList stays null and the multiplier stays at 1.
            if (LevelRoad.instance != null && LevelRoad.instance.GetGhostSpeedCount() > 0)
                SetRoadSpeed(avatarInd, "0", 0);

            speedItemInd = 0;
            speedItemTime = NextSpeedItemTime();
            roadSiteTime = NextRoadSiteTime();
        }

        // The current state counts as already seen, so OnStateEntered does not run for it on the
        // next update.
        lastState = avatarStateMachine.GetCurrentState();
    }

    #region 速度路线
    /// <summary>
    /// 换一条虚像路线
    /// </summary>
    /// <param name="speedGroupInd">路线（LevelRoad.ghostSpeed 的索引）</param>
    /// <param name="speedStr">该虚像的路线距离偏移（米）</param>
    /// <param name="speedInd">从路线的第几项开始</param>
    public void SetRoadSpeed(int speedGroupInd, string speedStr, int speedInd)
    {
        float offset;
        // Parsing uses the invariant culture, so "1.5" reads the same on any locale; text that
        // does not parse gives an offset of 0.
        if (!float.TryParse(speedStr, NumberStyles.Float, CultureInfo.InvariantCulture, out offset))
            offset = 0f;

        roadSpeedList = LevelRoad.instance.GetGhostSpeed(speedGroupInd);
        // Route distances count from here. Example: travelled 200 and offset 50 give a start of
        // 250, so an entry at distance 100 applies at travelled 350.
        roadSpeedStartDistance = flags.travelledDistance + offset;
        roadSpeedInd = Mathf.Max(speedInd, 0);

        UpdateRoadSpeed();
    }

    private void UpdateRoadSpeed()
    {
        if (roadSpeedList == null)
            return;

        float distance = flags.travelledDistance - roadSpeedStartDistance;
        // Applies every entry passed, in order, so after a large jump the last passed multiplier
        // wins. The loop stops at the first entry not yet reached.
        while (roadSpeedInd < roadSpeedList.Length && distance >= roadSpeedList[roadSpeedInd].distance)
        {
            flags.ghostSpeedMultiplier = roadSpeedList[roadSpeedInd].speedMul;
            roadSpeedInd++;
        }
    }
    #endregion

    #region 道具和赛道位置
    private void UpdateSpeedItem(float dt)
    {
        // Each time the timer runs out, one slot is used. For example, "2;0;1" gives a boost, then
        // nothing, then a boost. Once the list is used up, the timer keeps restarting with no
        // effect.
        speedItemTime -= dt;
        if (speedItemTime > 0f)
            return;

        if (speedItemInd < speedItems.Length)
        {
            //0 为空位
            if (speedItems[speedItemInd] > 0)
                flags.SetSpeedUpItem();
            speedItemInd++;
        }
        speedItemTime = NextSpeedItemTime();
    }

    private float NextSpeedItemTime()
    {
        // Without a build the timer is 0, so it runs out on every update.
        if (ghostBuildVO == null)
            return 0f;
        return Random.Range(ghostBuildVO.speedItemTimeMin, ghostBuildVO.speedItemTimeMax);
    }

    private void UpdateRoadSite(float dt)
    {
        if (ghostBuildVO == null)
            return;

        roadSiteTime -= dt;
        if (roadSiteTime <= 0f)
        {
            // A new lane is picked between roadSiteMin and roadSiteMax, and RestRoadSite restarts
            // the timer.
            RestRoadSite(Random.Range(ghostBuildVO.roadSiteMin, ghostBuildVO.roadSiteMax));
        }
    }

    /// <summary>
    /// 把虚像的赛道位置（-1 左边 .. 1 右边）设为 site，并在一段时间内保持
    /// </summary>
    public void RestRoadSite(float site)
    {
        // Without an NpcAvatarInput only the timer restarts.
        if (npcInput != null)
            npcInput.roadSite = site;
        roadSiteTime = NextRoadSiteTime();
    }

    private float NextRoadSiteTime()
    {
        if (ghostBuildVO == null)
            return 0f;
        return Random.Range(ghostBuildVO.roadSiteTimeMin, ghostBuildVO.roadSiteTimeMax);
    }

    //AI 的转向（NpcAvatarInput 朝赛道位置转），转向时保持当前朝向，否则回到赛道方向
    public override void GetAvatarInputTargetRotation(ref float hor, ref Vector3 forward)
    {
        hor = avatarInput.HorizontalRotation;
        // While turning, the horizontal part of forward is replaced by the avatar's own facing and
        // y is kept. With no turn, forward is left as passed in.
        if (hor != 0)
        {
            forward.x = trans.forward.x;
            forward.z = trans.forward.z;
        }
    }
    #endregion

    #region 更新
    protected override void OnUpdate()
    {
        if (PauseManager.Pause)
            return;

        float dt = Time.deltaTime;

        // Movement below runs in every versus state; only the route, boosts and lane wait for the
        // race.
        if (flags.versusState == VersusState.versus)
        {
            UpdateRoadSpeed();
            UpdateSpeedItem(dt);
            UpdateRoadSite(dt);
        }

        UpdateMove(dt);
    }

    private void UpdateMove(float dt)
    {
        ActionCode state = avatarStateMachine.GetCurrentState();
        // OnStateEntered runs once per change, on the first ghost update after the switch.
        if (state != lastState)
        {
            lastState = state;
            OnStateEntered(state);
        }

        //这些状态的动作自己移动
        if (state == ActionCode.TripFly || state == ActionCode.WaitingStartVersus || state == ActionCode.VersusFinished)
            return;

        if (state == ActionCode.Dead)
        {
            UpdateDead(dt);
        }
        else if (state == ActionCode.HitWall)
        {
            // Counts from 0, which is set when HitWall is entered.
            flags.hitWallStateTime += dt;
            physics.MoveAvatarSimple(dt, physics.IsOnFloor());
        }
        else if (IsJumpState(state))
        {
            // Jump states always use air movement, even while touching the floor.
            physics.MoveAvatarOnAir(dt);
        }
        else if (physics.IsOnFloor())
        {
            physics.MoveAvatarOnFloor(dt);
        }
        else
        {
            physics.MoveAvatarOnAir(dt);
        }
    }

    private void OnStateEntered(ActionCode state)
    {
        if (state == ActionCode.Jumping || state == ActionCode.SnowballJumping)
        {
            flags.jumpFromPosition = trans.position;
            // Example: engine 20 and JumpSpeedMul 0.5 give 10, then clamped into [JumpSpeedMin,
            // JumpSpeedMax]. Clearing Jump stops the same request from being read again.
            physics.SetGravitySpeed(Mathf.Clamp(physics.GetEngineSpeed() * attributes.JumpSpeedMul, attributes.JumpSpeedMin, attributes.JumpSpeedMax));
            avatarInput.Jump = false;
        }
        else if (state == ActionCode.DoubleJumping || state == ActionCode.SnowballDoubleJumping)
        {
            physics.SetGravitySpeed(attributes.SecondJumpSpeed);
            avatarInput.Jump = false;
        }
        else if (state == ActionCode.HitWall)
        {
            // Forward speed stops and the avatar bounces up at AvatarHitWallBounceVerticalSpeed.
            physics.simulateHitWall = false;
            flags.hitWallStateTime = 0f;
            physics.SetEngineSpeed(0f);
            physics.SetGravitySpeed(attributes.AvatarHitWallBounceVerticalSpeed);
        }
        else if (state == ActionCode.Dead)
        {
            flags.deadTime = 0f;
        }
    }

    private static bool IsJumpState(ActionCode state)
    {
        return state == ActionCode.Jumping || state == ActionCode.DoubleJumping ||
            state == ActionCode.SnowballJumping || state == ActionCode.SnowballDoubleJumping;
    }

    //掉出赛道后，等待 avatarDeadTime 秒回到最后站过的赛道上
    private void UpdateDead(float dt)
    {
        flags.deadTime += dt;
        // The ghost respawns only once deadTime is strictly greater than avatarDeadTime.
        if (flags.deadTime <= attributes.avatarDeadTime)
            return;

        TrackPath path = TrackManager.Instance.CurrentPath;
        // Falls back to the path's first chunk when the last floor chunk is no longer alive.
        TrackChunk chunk = path.IsChunkAlive(flags.lastOnFloorChunk) ? flags.lastOnFloorChunk : path.GetFirstChunk();

        Vector3 position;
        Quaternion rotation;
        TrackManager.Instance.GetStartPosition(chunk, out position, out rotation);

        ResetTruckPosition(position, rotation);
        // newGame is false, so OnReset keeps the route, boost slot and timers.
        Reset(false, true);
    }
    #endregion

    private static int[] ParseInts(string str)
    {
        if (string.IsNullOrEmpty(str))
            return new int[0];

        string[] parts = str.Split(';');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // A part that fails to parse stays 0 and counts as an empty slot, so "1;x;2" gives
            // [1,0,2].
            int.TryParse(parts[i], out values[i]);
        }
        return values;
    }
}

using UnityEngine;

/// <summary>
/// The game camera (on the main camera object): follows the player from behind, turning with the track and leaning
/// with its slope, with the follow parameters of the current road (LevelRoad camera data) and the player's state
/// (sprint, rail, braking, jump, vehicle, versus end). Shakes on hits, puts the camera where an item asks for a
/// jump, and turns world points into points of the screens' UI. The versus start and end movies drive the camera
/// while they play.
/// </summary>
public class CameraFollowPlayer : MonoBehaviour
{
    private const float LIGHT_SHAKE = 0.15f;
    private const float MEDIUM_SHAKE = 0.35f;
    private const float HEAVY_SHAKE = 0.7f;
    private const float SHAKE_TILT_DEGREES = 4f;
    private const int ATTACK_SHAKE_CYCLES = 2;

    private static CameraFollowPlayer instance;

    /// <summary>
    /// Height of the player's fly back to the track over the respawn time (ActPlayerRespawning, ActSafetySpring).
    /// </summary>
    public AnimationCurve parabolicRespawnCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

    /// <summary>
    /// Height of the screens' UI (NGUI root), for GetUIPoint.
    /// </summary>
    public float uiHeight = 640f;

    /// <summary>
    /// The camera's rotation without shake tilting; a movie that hands the camera back sets it to its last rotation.
    /// </summary>
    [HideInInspector]
    public Quaternion previousRotationNoTilting = Quaternion.identity;

    private Camera cam;

    private RoadCameraFollowPlayerVO roadVO;
    private int lastRoadInd = -1;

    private Quaternion heading = Quaternion.identity;
    private Vector3 currentDelta;
    private Vector3 currentRotate;

    private bool isVersusEnd = false;
    private bool endMovieStarted = false;

    private CameraFollowPlayerSpeedVO jumpHitVO;
    private bool jumpHitActive = false;
    private bool jumpHitLeftFloor = false;

    private float shakeAmount;
    private float shakeDuration;
    private float shakeTime;
    private Vector3 shakeOffset = Vector3.zero;
    private Quaternion shakeTilt = Quaternion.identity;

    private float attackShakeAmount;
    private float attackShakePeriod;
    private float attackShakeTime;

    public static CameraFollowPlayer Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(CameraFollowPlayer)) as CameraFollowPlayer;
            return instance;
        }
    }

    private static bool IsInitialized()
    {
        return instance != null;
    }

    public static bool IsAvailable()
    {
        return IsInitialized() || FindObjectOfType(typeof(CameraFollowPlayer)) != null;
    }

    public void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Debug.LogError("Two instances of the same singleton '" + this + "'");

        previousRotationNoTilting = transform.rotation;
    }

    public void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public Camera GetCamera()
    {
        if (cam == null)
            cam = GetComponent<Camera>();
        return cam;
    }

    #region Follow

    public void LateUpdate()
    {
        PlayerAvatar player = GetPlayer();
        if (player == null || !IsFollowing())
            return;

        float dt = Time.deltaTime;

        UpdateRoadVO(player);
        UpdateJumpHit(player);

        CameraFollowPlayerSpeedVO vo = GetFollowVO(player);
        Vector3 targetDelta = vo.followDelta;
        Vector3 targetRotate = vo.followRotate;
        Quaternion targetHeading = GetTrackRotation(player, ref targetDelta, ref targetRotate);

        Vector3 nextDelta = Vector3.Lerp(currentDelta, targetDelta, Smooth(vo.followDeltaTime, dt));
        currentDelta = Vector3.MoveTowards(currentDelta, nextDelta, roadVO.followSpeedMax * dt);
        currentRotate = Vector3.Lerp(currentRotate, targetRotate, Smooth(vo.followRotateTime, dt));
        heading = Quaternion.Slerp(heading, targetHeading, Smooth(vo.followRotateTime, dt));

        previousRotationNoTilting = Quaternion.Slerp(previousRotationNoTilting, heading * Quaternion.Euler(currentRotate), Smooth(vo.followRotateTime, dt));

        UpdateShake(dt);
        Place(player);
    }

    /// <summary>
    /// Puts the camera at once at its place behind the player (new run, respawn, player moved).
    /// </summary>
    public void Reset()
    {
        jumpHitActive = false;
        shakeTime = shakeDuration = 0;
        attackShakeTime = attackShakePeriod = 0;
        shakeOffset = Vector3.zero;
        shakeTilt = Quaternion.identity;

        PlayerAvatar player = GetPlayer();
        if (player == null)
            return;

        UpdateRoadVO(player);

        CameraFollowPlayerSpeedVO vo = GetFollowVO(player);
        currentDelta = vo.followDelta;
        currentRotate = vo.followRotate;
        heading = GetTrackRotation(player, ref currentDelta, ref currentRotate);
        previousRotationNoTilting = heading * Quaternion.Euler(currentRotate);

        Place(player);
    }

    /// <summary>
    /// The player passed the end of the versus road: the camera takes the versus-end follow.
    /// </summary>
    public void SetCameraVersusEnd()
    {
        isVersusEnd = true;
    }

    /// <summary>
    /// A jump item puts the camera at this place and angle (relative to the track direction) until the player lands.
    /// </summary>
    public void SetJumpHit(Vector3 followDelta, float followDeltaTime, Vector3 followRotate, float followRotateTime)
    {
        jumpHitVO = new CameraFollowPlayerSpeedVO(followDelta, followDeltaTime, followRotate, followRotateTime);
        jumpHitActive = true;
        jumpHitLeftFloor = false;
    }

    private PlayerAvatar GetPlayer()
    {
        if (!CharHelper.IsInitialized())
            return null;
        return CharHelper.GetAvatar();
    }

    // the versus start movie, and the end movie once it has started, drive the camera themselves
    private bool IsFollowing()
    {
        if (CameraVersusStartMovie.instance != null)
            return false;
        if (endMovieStarted)
            return false;
        if (VersusMgr.instance != null && VersusMgr.instance.GetState() == VersusState.end
            && FindObjectOfType(typeof(CameraVersusEndMovie)) != null)
        {
            endMovieStarted = true;
            return false;
        }
        return true;
    }

    private void UpdateRoadVO(PlayerAvatar player)
    {
        if (roadVO == null)
            roadVO = GetRoadCameraVO(-1);

        if (player.physics.HasDifficulty())
        {
            int roadInd = player.physics.GetRoadInd();
            if (roadInd != lastRoadInd)
            {
                lastRoadInd = roadInd;
                roadVO = GetRoadCameraVO(roadInd);
            }
        }
    }

    // camera data of a road (roadInd < 0: the level's first camera data)
    private RoadCameraFollowPlayerVO GetRoadCameraVO(int roadInd)
    {
        LevelRoad levelRoad = LevelRoad.instance;
        if (levelRoad == null || levelRoad.roadCameraData == null || levelRoad.roadCameraData.Length == 0)
            return new RoadCameraFollowPlayerVO();
        if (roadInd < 0)
            return levelRoad.GetCameraVO(0);
        return levelRoad.GetCameraVO(levelRoad.GetCameraVOInd(roadInd));
    }

    private void UpdateJumpHit(PlayerAvatar player)
    {
        if (!jumpHitActive)
            return;
        if (!player.physics.IsOnFloor())
            jumpHitLeftFloor = true;
        else if (jumpHitLeftFloor)
            jumpHitActive = false;
    }

    private CameraFollowPlayerSpeedVO GetFollowVO(PlayerAvatar player)
    {
        if (isVersusEnd)
            return roadVO.versusEndFollow;
        if (jumpHitActive)
            return jumpHitVO;

        VehicleType vehicleType = player.ActiveVehicleType;
        if (vehicleType == VehicleType.SNOWBALL)
            return roadVO.snowBallFollow;
        if (vehicleType == VehicleType.SNOWMOBILE)
            return roadVO.snowmobileFollow;

        ActionCode state = player.avatarStateMachine.GetCurrentState();
        if (state == ActionCode.Grinding)
            return roadVO.railFollow;
        if (state == ActionCode.Braking)
            return roadVO.brakingFollow;
        if (!player.physics.IsOnFloor())
            return state == ActionCode.Jumping ? roadVO.jumpFollow : roadVO.flyFollow;
        if (state == ActionCode.Sprinting)
        {
            SpeedUpType speedUpType = player.flags.speedUpType;
            if (speedUpType == SpeedUpType.SPEED_VERSUS_START)
                return roadVO.sprintingVersusStartFollow;
            if (speedUpType == SpeedUpType.SPEED_ITEM_START)
                return roadVO.sprintingItemFollow;
            if (speedUpType == SpeedUpType.SPEED_SKILL_START)
                return roadVO.sprintingSkillFollow;
            return roadVO.sprintingFollow;
        }
        return roadVO.defaultFollow;
    }

    // Direction of the track under the player, leaning with the slope up to floorRotationMax; on a slope the
    // camera place and angle move from the road's no-slope values towards its uphill or downhill values.
    private Quaternion GetTrackRotation(PlayerAvatar player, ref Vector3 delta, ref Vector3 rotate)
    {
        Vector3 forward = player.trans.forward;
        if (player.physics.lastChunkBelowHitInfo.chunk != null)
            forward = player.physics.lastChunkBelowHitInfo.hitForward;

        Vector3 flat = new Vector3(forward.x, 0, forward.z);
        if (flat.sqrMagnitude < 0.0001f)
            flat = heading * Vector3.forward;

        float slope = Mathf.Asin(Mathf.Clamp(forward.normalized.y, -1f, 1f)) * Mathf.Rad2Deg;
        slope = Mathf.Clamp(slope, -roadVO.floorRotationMax, roadVO.floorRotationMax);

        if (roadVO.floorRotationMax > 0 && slope != 0)
        {
            float t = Mathf.Abs(slope) / roadVO.floorRotationMax;
            CameraFollowPlayerSpeedVO slopeVO = slope > 0 ? roadVO.roadRotUpAdd : roadVO.roadRotDownAdd;
            delta += (slopeVO.followDelta - roadVO.roadRotNone.followDelta) * t;
            rotate += (slopeVO.followRotate - roadVO.roadRotNone.followRotate) * t;
        }

        return Quaternion.LookRotation(flat.normalized, Vector3.up) * Quaternion.Euler(-slope, 0, 0);
    }

    private void Place(PlayerAvatar player)
    {
        float attackScale = 1f;
        if (attackShakeTime < attackShakePeriod * ATTACK_SHAKE_CYCLES)
        {
            float decay = 1f - attackShakeTime / (attackShakePeriod * ATTACK_SHAKE_CYCLES);
            attackScale += attackShakeAmount * decay * Mathf.Sin(2f * Mathf.PI * attackShakeTime / attackShakePeriod);
        }

        transform.position = player.trans.position + heading * (currentDelta * attackScale) + previousRotationNoTilting * shakeOffset;
        transform.rotation = previousRotationNoTilting * shakeTilt;
    }

    private static float Smooth(float time, float dt)
    {
        if (time <= 0)
            return 1f;
        return 1f - Mathf.Exp(-dt / time);
    }

    #endregion

    #region Shake

    public void LightCameraShake(float duration)
    {
        ShakeCamera(LIGHT_SHAKE, duration, false);
    }

    public void MediumCameraShake(float duration)
    {
        ShakeCamera(MEDIUM_SHAKE, duration, false);
    }

    public void HeavyCameraShake(float duration)
    {
        ShakeCamera(HEAVY_SHAKE, duration, false);
    }

    /// <summary>
    /// Shakes the camera by amount (metres), fading out over duration. A weaker shake does not replace a stronger
    /// one still running unless overrideCurrent.
    /// </summary>
    public void ShakeCamera(float amount, float duration, bool overrideCurrent)
    {
        float remaining = 0;
        if (shakeTime < shakeDuration)
            remaining = shakeAmount * (1f - shakeTime / shakeDuration);

        if (overrideCurrent || amount >= remaining)
        {
            shakeAmount = amount;
            shakeDuration = duration;
            shakeTime = 0;
        }
    }

    /// <summary>
    /// A hit of the player's weapon: the camera's distance to the player swings by the road's attackShakeDistance
    /// (a part of the distance), one swing every attackShakeTime seconds, twice.
    /// </summary>
    public void AttackShake()
    {
        if (roadVO == null)
            roadVO = GetRoadCameraVO(-1);
        attackShakeAmount = roadVO.attackShakeDistance;
        attackShakePeriod = roadVO.attackShakeTime;
        attackShakeTime = 0;
    }

    private void UpdateShake(float dt)
    {
        if (dt <= 0)
            return;

        attackShakeTime += dt;

        if (shakeTime < shakeDuration)
        {
            shakeTime += dt;
            float strength = shakeAmount * Mathf.Clamp01(1f - shakeTime / shakeDuration);
            shakeOffset = Random.insideUnitSphere * strength;
            shakeTilt = Quaternion.Euler(0, 0, Random.Range(-1f, 1f) * strength * SHAKE_TILT_DEGREES);
        }
        else
        {
            shakeOffset = Vector3.zero;
            shakeTilt = Quaternion.identity;
        }
    }

    #endregion

    #region UI

    /// <summary>
    /// Where a world point shows on the screens' UI (local position under the UI root, centre = 0).
    /// </summary>
    public Vector3 GetUIPoint(Vector3 worldPosition)
    {
        Vector3 screen = GetCamera().WorldToScreenPoint(worldPosition);
        float scale = uiHeight / Screen.height;
        return new Vector3((screen.x - Screen.width * 0.5f) * scale, (screen.y - Screen.height * 0.5f) * scale, 0);
    }

    /// <summary>
    /// The UI point at height above a transform (an avatar's head).
    /// </summary>
    public Vector3 GetUIPoint(Transform target, float height)
    {
        return GetUIPoint(target.position + Vector3.up * height);
    }

    #endregion
}

/*
 * Plays the pre-race camera sequence, which can be skipped. Awake puts the follow camera on the
 * first roadList waypoint and opens the start view. Each unpaused Update advances currTime and
 * lerps the camera between waypoints. It also fires, by time, the countdown, the black fades, the
 * versus start animation on the avatar and ghosts, and, when introOpen is set, avatar panels and
 * voice lines. The sequence ends when the waypoints run out. After SetSkip, Skip instead fires
 * each pending step at once and leaves the camera on the last waypoint.
 */
using UnityEngine;
using GameData;

public class CameraVersusStartMovie : MonoBehaviour
{
    public static CameraVersusStartMovie instance;
    public CameraVersusMovieRoadVO[] roadList;

    private Camera cam;
    private Transform cameraTr;

    public CameraVersusMovieBlackVO[] blackMovieList;

    public CameraVersusMovieIntroVO[] introList;
    public CameraVersusMovieSoundVO[] soundList;

    void Awake()
    {
        instance = this;
        transform.position = CharHelper.GetAvatar().trans.position;//新建camera位置为人物位置
        transform.rotation = CharHelper.GetAvatar().trans.rotation;//camera朝向和人物相同

        cameraTr = CameraFollowPlayer.Instance.transform;
        cam = CameraFollowPlayer.Instance.GetCamera();//获取相机参数
        cameraTr.position = roadList[0].target.position;
        // The camera looks along the waypoint's forward axis, so each waypoint's orientation sets
        // the view.
        cameraTr.LookAt(roadList[0].target.position + roadList[0].target.forward);
        // SetCamera blends between roadInd - 1 and roadInd, so starting at 1 begins with the first
        // two waypoints.
        roadInd = 1;

        currTime = 0;

        SetCamera();

        PortMgr.portUI.OpenView("CameraVersusStartView", "GameView");
    }

    private int roadInd = 0;
    private float currTime = 0;
    private bool countdownBln = false;
    public float countdownTime = 1;

    private bool avatarVersusMovieBln = false;
    public float avatarVersusMovieTime = 4;

    public int blackInd = 0;

    public bool isSkip = false;
    public bool introOpen = false;

    void Update()
    {
        if (PauseManager.Pause) { return; }

        // The skip is applied here rather than in SetSkip, so it takes effect on the next unpaused
        // frame.
        if (isSkip)
        {
            Skip();
        }
        else
        {
            currTime += Time.deltaTime;

            UpdateCameraView();

            SetCamera();

            UpdateAvatarVersus();

            UpdateIntro();
            UpdateSnd();

            if (roadInd >= roadList.Length)
            {
                PortMgr.portUI.CloseView("CameraVersusStartView");
                DistroyMovie();
            }
        }
    }

    void DistroyMovie()
    {
        CameraFollowPlayer.Instance.previousRotationNoTilting = cameraTr.rotation;
        Destroy(gameObject);
    }

    void Skip()
    {
        // Order matters: the camera is placed on the last waypoint before DistroyMovie copies its
        // rotation to the follow camera.
        StartViewStart();

        StartCameraView();

        StartMovie();

        SetCamerLookSkip();

        // Destroy is deferred to the end of the frame, so the intro and sound calls below still
        // run.
        DistroyMovie();

        StartIntro();
        StartSnd();

        // Only the skip path clears the static reference; the normal ending leaves it set.
        instance = null;
    }

    public void SetSkip()
    {
        isSkip = true;
    }

    void UpdateCameraView()
    {
        if (!countdownBln && currTime > countdownTime)
        {
            StartViewStart();
        }

        if (blackInd >= blackMovieList.Length) { return; }
        if (currTime >= blackMovieList[blackInd].time)
        {
            StartCameraView(blackMovieList[blackInd].front, blackMovieList[blackInd].durtion);//界面淡入淡出
            blackInd++;
        }
    }

    void StartCameraView()
    {
        StartCameraView(false, 0);
    }

    void StartCameraView(bool bln, float timeVal)
    {
        PortMgr.portUI.OpenView("VersusStartView", "GameView");
        PortMgr.portUI.VersusStartViewBlackStart(bln, timeVal);
    }

    void StartViewStart()
    {
        if (!countdownBln)
        {
            PortMgr.portUI.OpenView("VersusStartView", "GameView");
            PortMgr.portUI.VersusStartViewTimeStart();
            countdownBln = true;
        }
    }

    void SetCamera()
    {
        if (currTime >= roadList[roadInd].time)
        {
            roadInd++;
        }
        if (roadInd >= roadList.Length) { return; }

        CameraVersusMovieRoadVO ptA = roadList[roadInd - 1];
        CameraVersusMovieRoadVO ptB = roadList[roadInd];

        // This is the fraction of the way from A to B; for example, A at 0s and B at 2s with
        // currTime 0.5 gives 0.25.
        float timeRate = (currTime - ptA.time) / (ptB.time - ptA.time);

        cameraTr.position = Vector3.Lerp(ptA.target.position, ptB.target.position, timeRate);
        cameraTr.LookAt(Vector3.Lerp(ptA.target.position + ptA.target.forward, ptB.target.position + ptB.target.forward, timeRate));
    }

    void SetCamerLookSkip()
    {
        CameraVersusMovieRoadVO ptA = roadList[roadList.Length - 1];
        cameraTr.position = ptA.target.position;
        cameraTr.LookAt(ptA.target.position + ptA.target.forward);
    }

    void UpdateAvatarVersus()
    {
        if (avatarVersusMovieBln) { return; }

        if (currTime >= avatarVersusMovieTime)
        {
            StartMovie();
        }
    }

    void StartMovie()
    {
        print("CharHelper VersusStartMovie");
        // The guard starts the animation once, whether by time or by Skip; the print above it
        // still runs on every call.
        if (avatarVersusMovieBln) { return; }
        avatarVersusMovieBln = true;
        CharHelper.GetAvatar().avatarAnimation.SetVersusStartMovie();

        GhostManager ghostManager = GhostManager.Instance;

        if (ghostManager.hasGhost)
        {
            for (int i = 0; i < ghostManager.GetGhostCount(); i++)
            {
                ghostManager.GetAvatar(i).avatarAnimation.SetVersusStartMovie();
            }
        }
    }

    void UpdateIntro()
    {
        if (!introOpen) { return; }
        if (introInd >= introList.Length) { return; }

        CameraVersusMovieIntroVO voData = introList[introInd];

        if (currTime >= voData.time)
        {
            if (voData.show)
            {
                // ind picks the panel slot, and ghostInd picks whose name to show, with a negative
                // value meaning the player's avatar.
                PortMgr.portUI.CameraVersusStartView_ShowAvatarPanel(voData.ind, GetSndAvatarVO(voData.ghostInd).name);
            }
            else
            {
                PortMgr.portUI.CameraVersusStartView_SetAvatarBarClose();
            }
            // One entry fires per frame, in list order, so entries need ascending times.
            introInd++;
        }

    }

    void StartIntro()
    {
        if (introOpen)
        {
            PortMgr.portUI.CameraVersusStartView_SetAvatarBarClose();
            // The value 100 stops UpdateIntro for any list of up to 100 entries.
            introInd = 100;
        }
    }

    private int introInd = 0;
    private int sndInd = 0;


    void UpdateSnd()
    {
        if (!introOpen) { return; }
        if (sndInd >= soundList.Length) { return; }

        if (currTime >= soundList[sndInd].time)
        {
            SoundManager.Instance.PlayFx<SndIdInGame>(GetInGameSnd(soundList[sndInd].ghostInd));
            sndInd++;
        }

    }

    void StartSnd()
    {
        if (introOpen)
        {
            // sndInd - 1 is the last voice line started, if any; it is stopped so a skipped line
            // does not keep playing.
            if (sndInd > 0 && (sndInd - 1) < soundList.Length)
            {
                SoundManager.Instance.StopFx<SndIdInGame>(GetInGameSnd(soundList[sndInd - 1].ghostInd));
            }

            sndInd = 100;
        }
    }

    private DataRoleVO GetSndAvatarVO(int avatarInd)
    {
        // A negative index selects the player's own avatar; 0 and up index GhostManager's ghosts.
        if (avatarInd < 0)
        {
            return CharHelper.GetAvatar().dataRoleVO;
        }
        else
        {
            return GhostManager.Instance.GetAvatar(avatarInd).dataRoleVO;
        }
    }

    private SndIdInGame GetInGameSnd(int sndIndVal)
    {
        DataRoleVO roleVo = GetSndAvatarVO(sndIndVal);
        int roleId = roleVo.id;

        // Role ids not listed in the switch fall back to this first clip.
        SndIdInGame snd = SndIdInGame.laoshu_zoujinlai;

        switch (roleId)
        {
            case 100:
                snd = SndIdInGame.laoshu_zoujinlai;
                break;
            case 101:
                snd = SndIdInGame.zhangsan_zoujinlai;
                break;
            case 102:
                snd = SndIdInGame.lisi_zoujinlai;
                break;
            case 103:
                snd = SndIdInGame.wangwu_zoujinlai;
                break;
            case 104:
                snd = SndIdInGame.gaollmonkey_zoujinlai;
                break;
        }

        return snd;

    }
}

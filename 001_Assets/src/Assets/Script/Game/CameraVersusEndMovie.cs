/*
 * Plays an end-of-level camera sequence. Awake snaps this object to the avatar's pose and takes
 * over the follow camera. Each unpaused frame then moves the camera along the attached
 * SplineController by elapsed time, and destroys the object once the spline's duration has passed.
 * Meanwhile it steps through camVerMovieVO keyframes to blend the field of view and through
 * camTimeScaleList keyframes to blend Time.timeScale. It turns effectArr on only when the level
 * was won, turns it off again after a set time, and after endViewTime opens a result view chosen
 * by level type and star count. Every timer is measured against the shared currTime.
 */
using UnityEngine;
using GameData;

public class CameraVersusEndMovie : MonoBehaviour
{
    private SplineController spline;
    private Camera cam;
    private Transform cameraTr;
    public CameraVersusMovieVO[] camVerMovieVO;
    public CameraVersusMovieScaleVO[] camTimeScaleList;
    public GameObject[] effectArr;

    void Awake()
    {
        // A level counts as won when it earned at least one star; this decides whether the effects
        // are ever switched on.
        iswin = LevelMgr.instance.levelFlags.starCount > 0;

        transform.position = CharHelper.GetAvatar().trans.position;
        transform.rotation = CharHelper.GetAvatar().trans.rotation;

        cameraTr = CameraFollowPlayer.Instance.transform;
        cam = CameraFollowPlayer.Instance.GetCamera();
        // Keyframe 0 supplies the starting field of view, so camVerMovieVO needs at least one
        // entry or Awake throws.
        cam.fieldOfView = camVerMovieVO[0].cameraField;

        isSplineMovie = true;
        spline = GetComponent<SplineController>();
        spline.Setup(false);
        // MoveCameraView reads index cameraViewInd - 1, so starting at 1 makes it blend between
        // keyframes 0 and 1 first.
        cameraViewInd = 1;

        currTime = 0;

        SetCamera();

    }

    private bool isSplineMovie = false;
    private float currTime = 0;

    private int cameraViewInd = 0;
    private int timeScaleInd = 0;
    public float endViewTime = 3;
    public float effectStartTime = 2;
    public float effectEndTime = 3;
    public float soundTime = 1;
    private bool iswin = false;

    void Update()
    {
        // While paused no timer advances, so the whole sequence freezes in place.
        if (PauseManager.Pause) { return; }

        // Time.deltaTime is scaled by Time.timeScale, so the time-scale keyframes below also slow
        // or speed this sequence clock and the countdowns in UpdateSound and UpdateView.
        currTime += Time.deltaTime;
        
        UpdateSound();
        UpdateView();

        if (iswin)
        {
            // Writing -1 below makes this fire once, because effectStartTime > 0 fails on later
            // frames.
            if (effectStartTime > 0 && currTime > effectStartTime)
            {
                effectStartTime = -1;
                if (effectArr != null)
                {
                    for (int i = 0; i < effectArr.Length; i++)
                    {
                        effectArr[i].SetActive(true);
                    }
                }
            }
        }

        MoveCameraView();
        MoveTimeScale();

        // On a loss this runs every frame and keeps the effects off; on a win it runs once, so
        // with the defaults the effects are visible from 2s to 3s of currTime.
        if ((effectEndTime > 0 && currTime > effectEndTime) || !iswin)
        {
            effectEndTime = -1;
            if (effectArr != null)
            {
                for (int i = 0; i < effectArr.Length; i++)
                {
                    effectArr[i].SetActive(false);
                }
            }
        }

        if (isSplineMovie)
        {
            SetCamera();
            if (currTime > spline.Duration)
            {
                isSplineMovie = false;
                Destroy(gameObject);
            }
        }
    }

    private void UpdateSound()
    {
        if (soundTime > 0)
        {
            soundTime -= Time.deltaTime;
        }
    }

    private void UpdateView()
    {
        if (endViewTime > 0)
        {
            endViewTime -= Time.deltaTime;
            if (endViewTime <= 0)
            {
                // For the tiaozhan type a view opens only when the current level's starType is
                // gengxinling; every other type picks victory or failure by star count.
                if (LevelMgr.instance.GetLevelGameType() == LevelGameType.tiaozhan)
                {
                    if (LevelMgr.instance.currLevelVO != null)
                    {
                        if (LevelMgr.instance.currLevelVO.starType == LevelStarType.gengxinling)
                        {
                            PortMgr.portUI.OpenView("GetPhoneMoneyEndView", "GameView");
                        }
                    }
                }
                else if (PortMgr.portGame.GetLevelFlags().starCount > 0)
                {
                    PortMgr.portUI.OpenView("EndVictoryView", "GameView");
                }
                else
                {
                    PortMgr.portUI.OpenView("EndFailView", "GameView");
                }
            }

        }
    }

    private void SetCamera()
    {
        cameraTr.position = spline.getPointAtTime(currTime);

        cameraTr.rotation = spline.GetQuaternionAtTime(currTime);
    }

    private void MoveCameraView()
    {
        if (cameraViewInd >= camVerMovieVO.Length) { return; }
        if (currTime >= camVerMovieVO[cameraViewInd].time)
        {
            cameraViewInd++;
            if (cameraViewInd >= camVerMovieVO.Length) { return; }
        }
        // Seconds since the previous keyframe. For example, keyframes (0s, 60) and (2s, 40) at
        // currTime 1 give 1 / 2 = 0.5 and a field of view of 50.
        float currStartTime = currTime - camVerMovieVO[cameraViewInd - 1].time;

        if (currStartTime == 0)
        {
            cam.fieldOfView = camVerMovieVO[cameraViewInd - 1].cameraField;
        }
        else if (camVerMovieVO[cameraViewInd - 1].cameraField != camVerMovieVO[cameraViewInd].cameraField)
        {
            float timeVar = camVerMovieVO[cameraViewInd].time - camVerMovieVO[cameraViewInd - 1].time;
            cam.fieldOfView = Mathf.Lerp(camVerMovieVO[cameraViewInd - 1].cameraField, camVerMovieVO[cameraViewInd].cameraField, currStartTime / timeVar);
        }
    }

    private void MoveTimeScale()
    {
        // Unlike the view index, timeScaleInd starts at 0, so nothing is blended until the first
        // keyframe's time passes and the index becomes 1.
        if (timeScaleInd >= camTimeScaleList.Length) { return; }
        if (currTime >= camTimeScaleList[timeScaleInd].time)
        {
            timeScaleInd++;
            // Past the last keyframe this method stops writing, so the value it last set stays in
            // effect.
            if (timeScaleInd >= camTimeScaleList.Length) { return; }
        }

        if (timeScaleInd == 0) { return; }
        float currStartTime = currTime - camTimeScaleList[timeScaleInd - 1].time;

        if (currStartTime == 0)
        {
            Time.timeScale = camTimeScaleList[timeScaleInd - 1].scale;
        }
        else if (camTimeScaleList[timeScaleInd - 1].scale != camTimeScaleList[timeScaleInd].scale)
        {
            float timeVar = camTimeScaleList[timeScaleInd].time - camTimeScaleList[timeScaleInd - 1].time;
            // For example, keys (1s, 1) and (1.5s, 0.2) at currTime 1.25 give t = 0.5 and a time
            // scale of 0.6.
            Time.timeScale = Mathf.Lerp(camTimeScaleList[timeScaleInd - 1].scale, camTimeScaleList[timeScaleInd].scale, currStartTime / timeVar);
        }

    }
}

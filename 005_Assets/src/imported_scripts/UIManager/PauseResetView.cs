/*
 * Runs a countdown before play resumes. ShowTime sets timeNum to 4 and calls TimeTweenEnd at once,
 * which decrements it to 3 and shows sprite n_3. OnUpdate then calls TimeTweenEnd every 1.2
 * seconds of real time, so the game is unpaused at 0 after about 3.6 seconds and the views close
 * one tick later at -1.
 */
using UnityEngine;

public class PauseResetView : BaseTweenView
{
    public static PauseResetView instance;
    /// <summary>
    /// Real-time timestamp of the last tick; a negative value stops OnUpdate from ticking.
    /// </summary>
    private float timeTimeCurr = -1f;
    private int timeNum = -1;
    public TweenAlpha timeTweenAlpha;
    public TweenScale timeTweenScale;
    public UnityEngine.GameObject timeObj;
    public UISprite timeSpr;
    public static string sv = "PauseResetView";

    public void Awake()
    {
        instance = this;
        this.timeSpr.alpha = 0.0f;
    }

    public void ShowTime()
    {
        this.timeObj.SetActive(true);
        this.timeNum = 4;
        this.timeTimeCurr = Time.realtimeSinceStartup;
        this.TimeTweenEnd();
    }

    protected override void OnUpdate()
    {
        if (this.timeTimeCurr < 0f || Time.realtimeSinceStartup - this.timeTimeCurr <= 1.2f)
            return;
        // Adds 1.2 instead of resetting to now, so the ticks keep a fixed cadence even when a
        // frame arrives late.
        this.timeTimeCurr += 1.2f;
        this.TimeTweenEnd();
    }

    private void TimeTweenEnd()
    {
        --this.timeNum;
        switch (this.timeNum)
        {
            case 0:
                GameView.instance.ShowViewNow();
                PortMgr.portGame.PauseManager_SetPause(false);
                PortMgr.portSound.PlayGui<SndIdInGame>(SndIdInGame.PortalSound);
                break;
            case 1:
                PortMgr.portSound.PlayGui<SndIdInGame>(SndIdInGame.TimeSound1);
                break;
            case 2:
                PortMgr.portSound.PlayGui<SndIdInGame>(SndIdInGame.TimeSound2);
                break;
            case 3:
                PortMgr.portSound.PlayGui<SndIdInGame>(SndIdInGame.TimeSound3);
                break;
            // Reached at -1, one tick after 0: restores the pause button, clears the timestamp so
            // OnUpdate stops, and closes the views.
            default:
                GameView.instance.PauseButtonEnable();
                PortMgr.portGame.PauseManager_SetPause(false);
                UIManager.CloseView("VersusStartView");
                this.timeTimeCurr = -1f;
                GameView.instance.SetResePause();
                UIManager.CloseView(PauseResetView.sv);
                return;
        }
        // Each step restarts both tweens so the new digit fades and scales in from the start.
        this.timeSpr.spriteName = "n_" + this.timeNum;
        this.timeTweenAlpha.ResetToBeginning();
        this.timeTweenScale.ResetToBeginning();
        this.timeTweenAlpha.PlayForward();
        this.timeTweenScale.PlayForward();
    }
}

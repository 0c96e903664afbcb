/*
 * Runs the pre-match sequence: an optional level goal card, then a 3-2-1-0 countdown that plays
 * sounds, shows the game view, unpauses and finally closes this view. ShowLevelTip starts a
 * three-second timer measured in scaled time. When that timer expires the goal cards hide and
 * ShowTime starts the countdown, which ticks every 1.2 seconds of real time. Both timers are
 * advanced from OnUpdate, and a value of -1 marks a timer as idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersusStartView : BaseTweenView
{
    public static VersusStartView instance;

    public UISprite timeSpr;

    public TweenScale timeTweenScale;
    public TweenAlpha timeTweenAlpha;

    public GameObject timeObj;
    public GameObject blackObj;
    TweenAlpha blackTween;

    void Awake()
    {
        instance = this;
        // The countdown digit stays invisible until its alpha tween plays.
        timeSpr.alpha = 0;

        blackTween = blackObj.GetComponent<TweenAlpha>();

    }

    public void ShowBlack(bool isFront, float duration)
    {
        // A zero duration hides the black overlay at once instead of tweening; otherwise isFront
        // picks the fade direction.
        if (duration == 0)
        {
            blackObj.SetActive(false);
        }
        else
        {
            blackObj.SetActive(true);
            blackTween.duration = duration;
            if (isFront)
            {
                blackTween.PlayForward();
            }
            else
            {
                blackTween.PlayReverse();
            }
        }
    }

    public List<GameObject> m_conditionsList;
    public UISprite m_fruit;

    public void ShowLevelTip()
    {
        levelTipTime = 3f;
        DataLevelVO levelData = DataCenter.GetDataLevel(GameDataManager.getVali(G_DataType.LEVEL, false), PortMgr.portGame.LevelGetLevelGameType());
        // The level type picks the goal card: type 1 shows card 0, 3 shows card 1, 4 shows card 2,
        // 2 shows card 3 with a fruit icon, and 5 shows card 4. Any other type shows nothing,
        // though the timer still runs, and m_conditionsList needs at least five entries.
        switch ((int)levelData.levelType)
        {
            case 4:
                m_conditionsList[2].SetActive(true);
                UINum num3 = m_conditionsList[2].GetComponentInChildren<UINum>();
                num3.SetValue(levelData.StarValue()[0]);
                break;
            case 3:
                m_conditionsList[1].SetActive(true);
                UINum num2 = m_conditionsList[1].GetComponentInChildren<UINum>();
                num2.SetValue(levelData.StarValue()[0]);
                break;
            case 1:
                m_conditionsList[0].SetActive(true);
                UINum num1 = m_conditionsList[0].GetComponentInChildren<UINum>();
                num1.SetValue(levelData.StarValue()[0]);
                break;
            case 2:
                m_conditionsList[3].SetActive(true);
                UINum num4 = m_conditionsList[3].GetComponentInChildren<UINum>();
                num4.SetValue(levelData.StarValue()[0]);
                switch (levelData.starType)
                {
                    case LevelStarType.SCORE_BANANA:
                        m_fruit.spriteName = "banana";
                        break;
                    case LevelStarType.SCORE_PINEAPPLE:
                        m_fruit.spriteName = "pineapple";
                        break;
                    case LevelStarType.SCORE_STRAWBERRY:
                        m_fruit.spriteName = "strawberry";
                        break;
                }
                break;
            case 5:
                m_conditionsList[4].SetActive(true);
                UINum num5 = m_conditionsList[4].GetComponentInChildren<UINum>();
                num5.SetValue(levelData.StarValue()[0]);
                break;
        }
    }

    private float levelTipTime = -1;


    private void UpdateLevelTip()
    {
        if (levelTipTime <= 0) return;
        // Uses Time.deltaTime, so this timer follows Time.timeScale while the countdown below does
        // not.
        levelTipTime -= Time.deltaTime;
        if (levelTipTime <= 0)
        {
            levelTipTime = -1;
            foreach (GameObject go in m_conditionsList)
            {
                go.SetActive(false);
            }
            ShowTime();
        }
    }

    private float timeTimeCurr = -1;
    private int timeNum = -1;

    public void ShowTime() 
    {
        timeObj.SetActive(true); 
        timeNum = 4;
        // Stores the start time. The immediate TimeTweenEnd call drops timeNum from 4 to 3 and
        // shows the first digit.
        timeTimeCurr = Time.realtimeSinceStartup;
        TimeTweenEnd();
    }

    protected override void OnUpdate()
    {
        UpdateLevelTip();
        UdpateTimeTween();
    }

    void TimeTweenEnd()
    {
        // Starting from ShowTime, the sequence shows 3 at once, 2 after 1.2 s, 1 at 2.4 s and 0 at
        // 3.6 s. The default branch runs at 4.8 s, when timeNum reaches -1.
        timeNum--;

        switch (timeNum)
        {
            case 0:
                // At zero the game view shows and play resumes, and the "n_0" sprite still
                // animates below before the final close step.
                GameView.instance.ShowViewNow(); 
                PortMgr.portGame.PauseManager_SetPause(false);

                PortMgr.portSound.PlayGui(SndIdInGame.COUNTING_0);
                PortMgr.portGame.VersusStartEnd();
                break;
            case 1:
                PortMgr.portSound.PlayGui(SndIdInGame.COUNTING_1);
                break;
            case 2:
                PortMgr.portSound.PlayGui(SndIdInGame.COUNTING_2);
                break;
            case 3:
                PortMgr.portSound.PlayGui(SndIdInGame.COUNTING_3);
                break;
            default:
                GameView.instance.PauseButtonEnable(); //暂停按钮可以使用
                PortMgr.portGame.PauseManager_SetPause(false);
                UIManager.CloseView("VersusStartView");
                // Setting -1 stops UdpateTimeTween. Returning here skips the sprite update because
                // no digit remains.
                timeTimeCurr = -1;
                return;
        }

        timeSpr.spriteName = "n_" + timeNum;
        timeTweenAlpha.ResetToBeginning();
        timeTweenScale.ResetToBeginning();
        timeTweenAlpha.PlayForward();
        timeTweenScale.PlayForward();
    }

    private void UdpateTimeTween()
    {
        if (timeTimeCurr >= 0)
        {
            // realtimeSinceStartup ignores Time.timeScale, so the countdown keeps running while
            // the game is paused.
            if (Time.realtimeSinceStartup - timeTimeCurr > 1.2f)
            {
                // Advancing by a fixed 1.2 rather than to the current time keeps ticks on a 1.2 s
                // grid; after a long frame, the missed ticks fire on the following frames, one per
                // frame.
                timeTimeCurr += 1.2f;
                TimeTweenEnd();
            }
        }
    }
    

    
}

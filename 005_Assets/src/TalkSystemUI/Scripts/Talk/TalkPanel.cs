/*
 * TalkPanel runs a dialogue panel once PanelStart switches on Update. Each frame it measures
 * elapsed real time and adds it to three timers: auto close, hand gesture and typing. It uses that
 * time to advance the particles, type out the first text entry and flip the guide hand. It closes
 * the talk through TalkSystem on timeout or tap. StopAutoClose and StartAutoClose decide whether
 * the timeout and taps are handled. Awake publishes the component as the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkPanel : BaseTweenView {

    //原有部分

    //一些必要信息
    public static TalkPanel instance; //实例

    /// <summary>
    /// Update returns at once until PanelStart sets this.
    /// </summary>
    private bool everyThingIsAllRight = false; //是否一切都安排好了，如果是，则Update开始工作

    /// <summary>
    /// When true, Update neither times out nor reacts to taps; StopAutoClose sets it, and so does
    /// the auto close itself.
    /// </summary>
    private bool isTouchedPanel = false; //玩家是否点击

    [HideInInspector]
    public List<ParticleSystem> panelParticle = new List<ParticleSystem>(); //弹出的特效粒子

    //刷新专用
    private float lastTime = 0f; //最后一次刷新的时刻
    /// <summary>
    /// Real-time seconds between this frame and the last active one; zero on the first active
    /// frame.
    /// </summary>
    private float lastUpdateTime = 0f; //最后一次从上次刷新到目前的时刻

    public Transform selfTrans; //自身的Trans


    //自动关闭时间
    public float autoCloseTime = 0f;
    private float curTime = 0f; //当前时间

    //点击手势
    public float changeHandTime = 0f; //变化点击手势
    private float handCurTime = 0f; //当前手势时间
    [HideInInspector]
    public GameObject touchPointOnObj = null; //手指所在的对象

    //遮罩
    public GameObject blackGround;//遮罩的对象

    //Panel对象
    public UISprite panelSprite; //panel背景框的Image
    public UIButton panelButton;//Panel的按钮
    public UILabel panelLable; //panel的对象

    public GameSitePosVO[] panelPositionVO; //panel的位置信息
    [HideInInspector]
    public int panelPosition;//panel实际的出现位置

    //Bubble对象
    public UISprite bubbleSprite;//Bubble的Image组件
    public UILabel bubbleLable;//Bubble的lable组件

    public int buddleBackMargins;//Bubble的OUI中的Margins,在改变OUI的过程中需要

    //小人对象
    public GameObject downGround;//小人下面的Model
    public GameObject topGround;//小人上面的Model

    //姓名对象
    public UILabel nameLable;//显示姓名的组件

    //按钮对象
    public GameObject commonButton;//十字按钮组件

    //文字显示
    [HideInInspector]
    public string[] textContent;//文本信息
    //文字显示的Lable组件,使用onLable动态显示步调
    public UILabel[] textContentLable;
    //显示的速度
    public float printTime = 0f; //显示的速度
    private float curPrintTime = 0f; //当前时间
    private int wordCount = 1;//数到的文字数
    private bool isWordPrintAll = false; //文字是否已经打印全了

    //操作箭头显示
    public UISprite handSprite;
    public string upHand;//手向上的图片
    public string downHand;//手向下的图片

    //移动时间
    public float moveTime;

    //翻页小点
    public GameObject triangle;

    //推荐
    public UILabel pushBuyLable;

    //动画曲线
    public TalkPanelAnimationCurveVO[] animationCurveVO;


    private void Awake() {
        instance = this;
    }

    //所有信息都到位后开始工作
    public void PanelStart()
    {
        everyThingIsAllRight = true;
    }

    //阻止自动关闭
    public void StopAutoClose()
    {
        isTouchedPanel = true;  //关闭自动关闭
    }

    //恢复自动关闭
    public void StartAutoClose()
    {
        isTouchedPanel = false;
    }

    public void AutoClose()
    {
        TalkSystem.instance.EndTalk();
    }


    void Update () {

        if (!everyThingIsAllRight) return;

        //计算更新时间
        if (lastTime == 0f)
        {
            // A zero lastTime marks the first active frame, so the delta is zero and the timers do
            // not jump by the whole startup time.
            lastTime = Time.realtimeSinceStartup;
            lastUpdateTime = 0f;
        }
        else
        {
            // realtimeSinceStartup ignores Time.timeScale, so typing, the hand and the timeout
            // keep running while game time is scaled or paused.
            lastUpdateTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
        }

        //累计时间
        curTime += lastUpdateTime;
        handCurTime += lastUpdateTime; //手势时间
        curPrintTime += lastUpdateTime; //字打印出来的时间

        //刷新粒子
        for (int i = 0; i < panelParticle.Count; i++)
        {
            // Particles are stepped by hand with the real delta and restart false, so effects
            // advance even when scaled time stops them.
            panelParticle[i].Simulate(lastUpdateTime, true,false);
        }

        //检测显示文本
        PrintContent(0);

        //检测动态引导箭头
        if (TalkSystem.instance.isHandOpen)
        {
            if (touchPointOnObj != null)
            {
                if (touchPointOnObj.activeSelf)
                {
                    // The hand only moves while TalkSystem enables guidance and the target object
                    // is active.
                    ChangeHand(handSprite, ref handCurTime, touchPointOnObj.transform.position);
                }
            }
        }

        // TalkSystem.isStop also suspends the timeout and tap handling.
        if (!isTouchedPanel&& !TalkSystem.instance.isStop) //自动关闭模式下
        {
            if (autoCloseTime <= curTime)
            {  //自动关闭专用
                // Setting the flag keeps later frames from calling close again.
                isTouchedPanel = true;
                curTime = 0f;
                CloseTalkPanel();
            }
            else if (Input.touchCount == 1) //玩家点击了屏幕
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)  //触摸开始
                {
                    if (isWordPrintAll)  //文字已经全部出现
                        CloseTalkPanel();
                    else //文字还没有打出，则全部打出来
                        ShowAllText(0);
                }
            }
            else
            {
                //鼠标点击
                if (Input.GetMouseButtonDown(0)) //触摸开始
                {
                    if (isWordPrintAll)  //文字已经全部出现
                        CloseTalkPanel();
                    else //文字还没有打出，则全部打出来
                        ShowAllText(0);
                }
            }
            
        }
    }

    public void CloseTalkPanel()
    {
        TalkSystem.instance.EndTalk();
    }
    public void CloseTalkPanelWithoutPush()
    {
        TalkSystem.instance.EndTalkWithOutPush();
    }

    //转换手势
    void ChangeHand(UISprite _handSprite, ref float _curTime,Vector3 position)
    {
        // With touchTime above zero the hand waits until the timer passes touchTime, then flips
        // and resets, so with touchTime 3 it flips about every 3 s; otherwise it flips every
        // changeHandTime.
        if (TalkSystem.instance.touchTime > 0f && _curTime > TalkSystem.instance.touchTime)
        {
            //超过了强制点击时间
        }
        else
        {
            if (TalkSystem.instance.touchTime > 0f && _curTime < TalkSystem.instance.touchTime)
            { //尚未到达强制点击时间
              //不出现点击手势
                return;
            }
            if (_curTime < changeHandTime)
            {
                return;
            }
        }
        // Any sprite name other than upHand becomes upHand.
        if (_handSprite.spriteName == upHand)
        {
            _handSprite.spriteName = downHand;
        }
        else
        {
            _handSprite.spriteName = upHand;
        }
        _curTime = 0f;
        // The hand's parent is moved to the target's world position and then shown.
        _handSprite.transform.parent.position = position;
        handSprite.transform.parent.gameObject.SetActive(true);
    }

    //回调函数，消失小人的的回调函数
    public void CallBack()
    {
        CloseTalkPanel();
    }


    //慢慢出现，每隔不同时间出现
    //lable上的字出现
    public void PrintContent(int _Index)
    {
        // Only textContent is bounds-checked; textContentLable needs an entry at the same index.
        if (textContent == null || textContent.Length <= _Index) return;
        if (textContent[_Index] == null || textContent[_Index] == "") return;

        // wordCount is the 1-based number of characters shown; one step happens each time
        // printTime elapses.
        if (curPrintTime >= printTime && wordCount <= textContent[_Index].Length && !isWordPrintAll)
        {
            // Bracketed markup is revealed whole: for "[ff0000]Hi" the loop stops at wordCount 8
            // on ']', the step after it makes 9, and the label shows "[ff0000]H".
            if (textContent[_Index][wordCount - 1] == '[') //如果是显示颜色符号
            {
                do
                {
                    wordCount++;
                } while (wordCount <= textContent[_Index].Length && textContent[_Index][wordCount - 1] != ']');
                wordCount++;
            }
            // Min caps the length when an unclosed '[' runs wordCount past the end.
            textContentLable[_Index].text = textContent[_Index].Substring(0, Mathf.Min(wordCount, textContent[_Index].Length));
            curPrintTime = 0f;
            wordCount++;
        }
        // Typing ends once wordCount passes the length, and the page triangle is shown once.
        if (!isWordPrintAll && wordCount >= textContent[_Index].Length + 1)
        {
            isWordPrintAll = true;
            TriangleFlash();
        }
    }

    //全部出现
    void ShowAllText(int _Index)
    {
        if(!isWordPrintAll)
        {
            // The triangle appears even when there is no text to show.
            TriangleFlash();
            if (textContent == null || textContent.Length <= _Index) return;
            if (textContent[_Index] == null || textContent[_Index] == "") return;
            isWordPrintAll = true;
            // isWordPrintAll is already true, so PrintContent stops typing.
            wordCount = textContent[_Index].Length;
            textContentLable[_Index].text = textContent[_Index];
        }
    }

    //翻页点闪现
    void TriangleFlash()
    {
        triangle.SetActive(true);
    }

    public void PushItemBuySure()
    {
        PushPanel.instance.OnClickBuyItem();
    }
    public void PushItemBuyCancel()
    {
        // The talk ends without a push before PushPanel handles the return.
        CloseTalkPanelWithoutPush();
        PushPanel.instance.OnClickReturn();
    }

    //震动时间
    public float shakeTotalTime = 2f;
    /// <summary>
    /// These shake settings are not read within this class.
    /// </summary>
    public float shakeFrequency = 0.1f;
}

/*
 * Base class for UI views that animate in and out with the UITweener components on their own
 * GameObject. Once the view's data is ready, a subclass calls ShowTweenInvoke. ShowTweenStart
 * plays the tweens forward and schedules ShowTweenEnd for when the longest one finishes. HideTween
 * plays them backward and schedules HideTweenEnd, which subclasses override to close the view. The
 * back button goes through OnClickBack, which checks isBack, to OnBack.
 */
using UnityEngine;

//--------------------------------------//
// 界面基类: UIManager 打开界面时设置深度和来源界面;
// 显示时正向播放界面上的 UITweener, 隐藏时反向播放, 播完回调 ShowTweenEnd / HideTweenEnd
//--------------------------------------//
public class BaseTweenView : MonoBehaviour
{
    protected bool isBack = true;                           //返回键是否可用
    protected bool isShowEnd = false;                       //显示动画已结束
    protected bool isHideStart = false;                     //隐藏动画已开始
    protected string fromView = "None";                     //从哪个界面打开

    //打开时由 UIManager 调用
    public void SetTweenViewInit(int depth, string fromView)
    {
        this.fromView = fromView;
        foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
        {
            // The offset is added rather than assigned, so every call shifts each child panel
            // again, inactive panels included.
            panel.depth += depth;
        }
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
    }

    //界面数据准备好后开始显示动画
    protected void ShowTweenInvoke()
    {
        Invoke("ShowTweenStart", 0f);
    }

    protected virtual void ShowTweenStart()
    {
        isShowEnd = false;
        isHideStart = false;
        Invoke("ShowTweenEnd", PlayTweens(true));
    }

    protected virtual void ShowTweenEnd()
    {
        isShowEnd = true;
    }

    protected virtual void HideTween()
    {
        isHideStart = true;
        // Cancelled so that a hide started during the show does not later set isShowEnd back to
        // true.
        CancelInvoke("ShowTweenEnd");
        Invoke("HideTweenEnd", PlayTweens(false));
    }

    protected virtual void HideTweenEnd()
    {
    }

    //返回键
    public void OnClickBack()
    {
        if (isBack)
        {
            OnBack();
        }
    }

    protected virtual void OnBack()
    {
        HideTween();
    }

    //播放界面上的动画, 返回播完所需时间
    private float PlayTweens(bool forward)
    {
        float time = 0f;
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            if (forward)
            {
                tween.PlayForward();
            }
            else
            {
                tween.PlayReverse();
            }
            // The wait is the latest finish time: tweens with delay/duration of 0.2/0.3 and 0/0.4
            // give 0.5 seconds.
            time = Mathf.Max(time, tween.delay + tween.duration);
        }
        return time;
    }
}

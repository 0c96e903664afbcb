/*
 * Activity entry view whose buttons share one flag, clickType. CheckClickType accepts a click only
 * while the flag is NONE and records which button got through, so a second tap during a transition
 * is dropped. Entering the game hides the view and opens the next one with this view as its
 * source. Returning plays the hide tween, and HideTweenEnd releases the opener views' click state
 * before closing this view.
 */
using UnityEngine;

/// <summary>
/// 活动入口界面: 选人界面 / 关卡界面的活动按钮打开 ("ActiveEnterView").
/// 进入话费赛时隐藏自己并打开 GetPhoneMoneyStartView, 话费赛界面返回时 (OnClickEnd) 重新显示;
/// 返回时关掉自己, 放开打开它的界面的按钮.
/// </summary>
public class ActiveEnterView : BaseTweenView
{
    public static ActiveEnterView instance;

    public Transform selfTrans;

    public ActiveEnterViewClickType clickType = ActiveEnterViewClickType.NONE;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ShowTweenInvoke();
    }

    public void HideView()
    {
        selfTrans.gameObject.SetActive(false);
    }

    public void ShowView()
    {
        selfTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// 进入话费赛
    /// </summary>
    public void OnClickInGame()
    {
        if (CheckClickType(ActiveEnterViewClickType.INGAME) == false)
            return;

        HideView();
        UIManager.OpenView("GetPhoneMoneyStartView", "ActiveEnterView");
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnClickReturn()
    {
        if (CheckClickType(ActiveEnterViewClickType.BACK) == false)
            return;

        HideTween();
    }

    protected override void OnBack()
    {
        OnClickReturn();
    }

    protected override void HideTweenEnd()
    {
        base.HideTweenEnd();
        if (SelectView.instance != null)
        {
            // Either opener view may be absent, so each one is null-checked before its click state
            // is released.
            SelectView.instance.clickType = SelectViewClickType.None;
        }
        if (LevelView.instance != null)
        {
            LevelView.instance.clickType = LevelViewClickType.None;
        }
        UIManager.CloseView("ActiveEnterView");
    }

    private bool CheckClickType(ActiveEnterViewClickType _clickType)
    {
        if (clickType == ActiveEnterViewClickType.NONE)
        {
            clickType = _clickType;
            return true;
        }
        return false;
    }
}

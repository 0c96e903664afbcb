/*
 * Level-screen button whose itemButtonType picks the view that OnClickItem opens: HUA_FEI opens
 * GetPhoneMoneyStartView, LOTTERY opens LotteryView, VIP opens VipView. Clicks are ignored unless
 * LevelView's clickType is None. The phone-money and VIP paths set it to InActive before opening,
 * which blocks further clicks, while the lottery path leaves it unchanged.
 */
using UnityEngine;

public class LevelButtonModelItem : MonoBehaviour
{
    /// <summary>
    /// NONE, or any value without a case, makes OnClickItem do nothing.
    /// </summary>
    public LevelItemClickType itemButtonType = LevelItemClickType.NONE;

    private void OnClickLevelInCupGame()
    {
        LevelView.instance.clickType = LevelViewClickType.InActive;
        UIManager.OpenView("GetPhoneMoneyStartView", "None");
    }

    private void OnClickVipButton()
    {
        LevelView.instance.clickType = LevelViewClickType.InActive;
        UIManager.OpenView("VipView", "LevelView");
    }

    private void OnClickLottoryButton()
    {
        UIManager.OpenView("LotteryView", "LevelView");
        LotteryView.instance.SetFromPanel("None");
    }

    public void OnClickItem()
    {
        if (LevelView.instance.clickType != LevelViewClickType.None) return;
        switch (itemButtonType)
        {
            case LevelItemClickType.HUA_FEI:
                OnClickLevelInCupGame();
                break;
            case LevelItemClickType.LOTTERY:
                OnClickLottoryButton();
                break;
            case LevelItemClickType.VIP:
                OnClickVipButton();
                break;
        }
    }
}

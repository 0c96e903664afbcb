/*
 * Plays a reward chest's animations and hands control back to the end view. The chest rolls on
 * Start, and the rock and open clips play only after SetChestDown has been called. HideChest opens
 * EndVictoryView's card system when that view exists, otherwise GetPhoneMoneyEndView's reward, and
 * hides that view's chest.
 */
using UnityEngine;

public class EndVChestItem : MonoBehaviour {
    public Animation ani;
    bool isChestDown = false;

    public GameObject particleSystem;

    void Start()
    {
        PlayRollChest();//宝箱在屏幕翻滚
    }

    public string rockChest;
    public string rollChest;
    public string openChest;

    //返回得奖界面
    public void HideChest()
    {
        if (EndVictoryView.instance != null)
        {
            EndVictoryView.instance.ShowCardSystem();
            EndVictoryView.instance.chest.SetActive(false);
        }
        else
        {
            GetPhoneMoneyEndView.instance.ShowPhoneMoneyObj();
            GetPhoneMoneyEndView.instance.chest.SetActive(false);
        }
    }

    //播放宝箱摇摆动画
    public void PlayRockChest()
    {
        // Calls made before SetChestDown are ignored, so the rolling clip is not cut off.
        if (!isChestDown)
            return;
        ani.Play(rockChest);
    }
    //播放宝箱翻滚动画
    public void PlayRollChest()
    {
        ani.Play(rollChest);
    }
    //播放宝箱开启动画
    public void PlayOpenChest()
    {
        if (!isChestDown)
            return;
        ani.Play(openChest);
    }

    //宝箱落地
    public void SetChestDown()
    {
        isChestDown = true;
    }
}

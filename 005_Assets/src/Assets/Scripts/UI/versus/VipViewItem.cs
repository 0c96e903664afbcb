/*
 * One gift card of the VIP view. It fills icons, counts and text lines, then slides in from
 * rightPos to middlePos or out to leftPos using a single shared position tween, and it destroys
 * itself after an outgoing slide.
 */
using System;
using UnityEngine;
public class VipViewItem : MonoBehaviour
{
    public UILabel[] vipLables;//本身界面上4个标签
    public UISprite[] vipGainSprite;//获取物品图片
    public UILabel[] vipGainLable;//获取物品文字
   


    public Vector3 rightPos;//右边坐标？
    public Vector3 middlePos;//中间坐标？
    public Vector3 leftPos;//左边坐标
    public TweenPosition viewItemTwp;//Tween组件
    public String _str = "×{0}";

    public void SetCurInfo(DataDailyGiftItem[] _gainItem, string[] _infoStr)
    {
        // Loops over vipGainSprite, so _gainItem and vipGainLable need at least that many entries;
        // a count of 5 is formatted as "×5".
        for (int i = 0; i < vipGainSprite.Length; i++)
        {
            vipGainSprite[i].atlas = VipView.instance.GetAtlas(_gainItem[i].atlasName);
            vipGainSprite[i].spriteName = _gainItem[i].spriteName;
            vipGainLable[i].text = string.Format(_str, _gainItem[i].count);
        }

        for (int i = 0; i < _infoStr.Length; i++)
        {
            vipLables[i].text = _infoStr[i];
        }

    }

    public void GetStartToShow()
    {
        ShowPanel();
    }

    private void ShowPanel(){
        viewItemTwp.from = rightPos;
        viewItemTwp.to = middlePos;
        viewItemTwp.ResetToBeginning();
        viewItemTwp.PlayForward();
        VipView.instance.SetCurHeadOfVip();
    }
    public void GetStartToRemove()
    {
        HidePanel();
    }

    private void HidePanel() {
        // Marks only the outgoing card for destruction, so the incoming card ignores the delayed
        // destroy.
        canDestroy = true;
        viewItemTwp.from = middlePos;
        viewItemTwp.to = leftPos;
        viewItemTwp.ResetToBeginning();
        viewItemTwp.PlayForward();
    }

    private bool canDestroy = false;
    public float destoryInTime = 0.5f;
    public void CanDestoryObj() {
        VipView.instance.ResetButton();
        // Re-enables VipView purchases, then destroys this card after destoryInTime seconds if it
        // was sent out.
        Invoke("ObjDestory", destoryInTime);
    }

    private void ObjDestory()
    {
        if (canDestroy) Destroy(gameObject);
    }
}

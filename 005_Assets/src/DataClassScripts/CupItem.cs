/*
 * Shows one reward tier of a cup and lets the player claim it. Initialization stores the tier data
 * and fills in the cup icon, the required star count and the reward slots, then refreshes the
 * state sprite. CheckButtonLableForEveryItem both sets that sprite and reports whether claiming is
 * blocked. GetItem uses it as a guard, then grants every reward item, records the tier as claimed
 * and refreshes again.
 */
using UnityEngine;

/// <summary>
/// 水晶杯界面里的一档奖励 (每个奖杯三档): 奖杯图标, 需要的星星数, 奖励物品和状态文字.
/// 奖杯管的 5 关星星数 (CupView.GetCurStarCount) 达到这一档的要求且还没领过就可以领取;
/// 领过的档记在 DataItemCenter.SetCupLevelState.
/// </summary>
public class CupItem : MonoBehaviour
{
    public UISprite cupSprite;              //奖杯图标
    public UINum starNum;                   //需要的星星数
    public UISprite[] itemSprites;          //奖励物品图标
    public UINum[] itemNums;                //奖励物品数量

    public UISprite stateSprite;            //状态文字
    public string canGetSpriteName;         //可以领取
    public string hasGotSpriteName;         //已领取
    public string starNotEnoughSpriteName;  //星星不够

    public UIAtlas menuCommonAtlas;
    public UIAtlas headIconAtlas;
    public UIAtlas giftAtlas;

    private DataCupLevelVO cupLevelVO;
    private int index;

    /// <summary>
    /// 显示第 _index 档的奖励
    /// </summary>
    public void Initialization(DataCupLevelVO _cupLevelVO, int _index)
    {
        cupLevelVO = _cupLevelVO;
        index = _index;

        cupSprite.spriteName = cupLevelVO.cupIcon;
        starNum.SetValue(cupLevelVO.starCount);

        DataCupLevelItemVO[] items = cupLevelVO.GetCupItem();
        // Slots past the tier's item count are hidden; itemNums may be shorter than itemSprites,
        // so each access to it is bounds-checked.
        for (int i = 0; i < itemSprites.Length; i++)
        {
            bool isShow = i < items.Length;
            itemSprites[i].gameObject.SetActive(isShow);
            if (i < itemNums.Length)
                itemNums[i].gameObject.SetActive(isShow);
            if (!isShow)
                continue;

            UIAtlas atlas = GetAtlas(items[i].itemSpriteAtlas);
            // An unknown atlas name returns null, which leaves the slot's current atlas in place.
            if (atlas != null)
                itemSprites[i].atlas = atlas;
            itemSprites[i].spriteName = items[i].itemSpriteName;
            if (i < itemNums.Length)
                itemNums[i].SetValue(items[i].count);
        }

        CheckButtonLableForEveryItem();
    }

    /// <summary>
    /// 刷新状态文字. 返回 true: 这一档现在领不了 (已领过或星星不够); false: 可以领取
    /// </summary>
    public bool CheckButtonLableForEveryItem()
    {
        // The claimed state is checked first, so a claimed tier shows the claimed sprite even if
        // the star count has since dropped below its requirement.
        if (DataItemCenter.GetCupLevelState(cupLevelVO.id))
        {
            stateSprite.spriteName = hasGotSpriteName;
            return true;
        }
        // With a requirement of 9 stars and 7 collected, the tier shows the not-enough sprite and
        // returns true.
        if (CupView.instance.GetCurStarCount() < cupLevelVO.starCount)
        {
            stateSprite.spriteName = starNotEnoughSpriteName;
            return true;
        }
        stateSprite.spriteName = canGetSpriteName;
        return false;
    }

    /// <summary>
    /// 领取这一档的奖励物品
    /// </summary>
    public void GetItem()
    {
        if (CheckButtonLableForEveryItem())
            return;

        DataCupLevelItemVO[] items = cupLevelVO.GetCupItem();
        for (int i = 0; i < items.Length; i++)
        {
            ItemManager.instance.AddItem(items[i].itemId, items[i].count);
        }
        // The tier is marked only after all items are added; the refresh below then finds it
        // claimed and shows the claimed sprite, so a second GetItem returns early.
        DataItemCenter.SetCupLevelState(cupLevelVO.id);
        Debug.Log("CupItem " + index + " get reward of cup level " + cupLevelVO.id);

        CheckButtonLableForEveryItem();
    }

    private UIAtlas GetAtlas(string _atlasName)
    {
        switch (_atlasName)
        {
            case "MenuCommon":
                return menuCommonAtlas;
            case "headIcon":
                return headIconAtlas;
            case "menuGiftAltas":
                return giftAtlas;
            default:
                return null;
        }
    }
}

/*
 * Popup offering a small gift pack. ShowGift clones the giftItem template under each itemPos slot,
 * sets count and icon from the pack data, and keeps the pack for the purchase. The return and buy
 * buttons share the isButtonCanPress lock: return closes and reports failure to PushSystem, while
 * buy starts an SDK purchase whose OnBuy result grants every pack item, shows an alert, closes and
 * reports success. The lock is released after any purchase result.
 */
using UnityEngine;

public class LittleGiftView : BaseTweenView {

    public Transform[] itemPos;
    public LittleGiftItem giftItem;

    private DataGiftVO itemList;

    public UILabel priceLable;
    public UILabel buyRmbLable; // 更新文案显示价格

    public UIAtlas menuCommonAtlas;
    public UIAtlas headIconAtlas;
    public UIAtlas giftAtlas;

    public UISprite buttonLableSprite;
    
    private bool isButtonCanPress = true;

    public void ShowGift(DataGiftVO _itemList) {
        ChangeGetButtonLableSprite();
        // Kept for OnBuy, so ShowGift must run before a purchase is made.
        itemList = _itemList;
        for (int i = 0; i < _itemList.getGiftItem.Length; i++)
        {
            // Entries beyond the slot count are not shown, but OnBuy still grants them: 5 entries
            // with 4 slots show 4.
            if (i >= itemPos.Length)
            {
                break;
            }
            GameObject itemObj = (GameObject)GameObject.Instantiate(giftItem.gameObject);
            itemObj.transform.parent = itemPos[i];
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            itemObj.GetComponent<LittleGiftItem>().SetGiftItem(_itemList.getGiftItem[i].count);//设物品个数
            GetItemSpriteName(itemObj.GetComponent<LittleGiftItem>().itemSprite, _itemList.getGiftItem[i].spriteName, _itemList.getGiftItem[i].atlasName);//设物品图片
        }
        priceLable.text = _itemList.priceTxt;
        // The button text uses charge item 26's money in the given format.
        UILocalData.SetButtonAdvanceTxt(buyRmbLable, PaymentManager.instance.getChargeItem(26).money, "购买需要{0}元", true);
    }

    public void GetItemSpriteName(UISprite _uiSprite,string _spriteName,string _atlasName) {
        ShowIcon(_uiSprite, _spriteName, _atlasName);
    }
    private void ShowIcon(UISprite itemSprite, string _spriteName, string _atlasName)
    {
        ShowIconFunc(itemSprite, GetAtlas(_atlasName), _spriteName);
    }
    private void ShowIconFunc(UISprite itemSprite, UIAtlas itemAtlas, string itemSpriteName)
    {
        itemSprite.atlas = itemAtlas;
        itemSprite.spriteName = itemSpriteName;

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
                // An unknown atlas name leaves the sprite with a null atlas.
                return null;
        }
    }

    public void OnClickReturn() {
        // Return never releases the lock, because the view closes.
        if (!isButtonCanPress) return;
        isButtonCanPress = false;
        UIManager.CloseView("LittleGiftView");
        PushSystem.instance.FailToBuy();
    }
    /// <summary>
    /// 到购买领取礼包
    /// </summary>
    public void OnClickToBuy() {
        if (!isButtonCanPress) return;
        isButtonCanPress = false;
        SDKBuy.instance.ItemBuy(BigGift.LITTLE_GIFT, new SDKBuyHandle(OnBuy), CheckPayPosPanel());
    }
    private PayPos CheckPayPosPanel() {
        // Counts as a level-screen purchase when either level screen is open, otherwise as a main
        // menu purchase.
        if (LevelInfoView.instance != null || LevelView.instance != null)
        {//**支付位置记录
            return PayPos.GiftLittle_LevelView;
        }
        return PayPos.GiftLittle_MainMenu;
    }
    /// <summary>
    /// 购买结果
    /// </summary>
    /// <param name="_isSucceed">if set to <c>true</c> [_is succeed].</param>
    public void OnBuy(bool _isSucceed) {
        if (_isSucceed)
        {
            DataItemCenter.SetFirstBuy("freeGift", 1);
            string AlertText = "恭喜你获得: \n";
            for (int i = 0; i < itemList.getGiftItem.Length; i++)
            {
                // Fragment items are also recorded as new fragments before being added.
                if (DataItemCenter.CheckItemTag(itemList.getGiftItem[i].itemId, "fragment"))//**碎片判断
                {
                    UILocalData.SetNewFragment(itemList.getGiftItem[i].itemId, itemList.getGiftItem[i].count);
                }
                DataItemCenter.AddItemCount(itemList.getGiftItem[i].itemId, itemList.getGiftItem[i].count);
                AlertText += DataItemCenter.GetItem(itemList.getGiftItem[i].itemId).name + "×" + itemList.getGiftItem[i].count+"\n";
                
            }
            UIManager.instance.ShowAlertTip(AlertText);
            UIManager.CloseView("LittleGiftView");
            PushSystem.instance.SucceedToBuy();
        }
        // Released on failure as well, so the player can try again.
        isButtonCanPress = true;
    }

    

    private void ChangeGetButtonLableSprite() {
        
        UILocalData.SetPayButton(ButtonType.立即领取, null, buttonLableSprite);
    }
}

/*
 * Shows a popup that offers one weapon for purchase. SetBuyWeapon loads and spins the weapon's
 * model, stores its id, and fills the cost icon and button text from the pay configuration for its
 * price. OnBuy sends that price id to SDKBuy.instance.ItemBuy and waits for BuyHandler, while
 * OnClose declines the offer. The isClick flag is shared by all three, so only the first buy or
 * close tap acts. Which follow-up runs depends on whether OneKeyOverView, GameView, EndVictoryView
 * or EndFailView currently has an instance.
 */
using UnityEngine;
public class GameBuyWeaponView : BaseTweenView 
{
    public GameObject weaponIcon;
    public int weaponId = -1;
    /// <summary>
    /// OnBuy and OnClose set this. Only BuyHandler clears it, so a failed purchase can be retried,
    /// but after a close every later tap is ignored.
    /// </summary>
    private bool isClick;
    public float rotateDurtion = 1f;

    public UISprite buttonLableSprite;
    public UILabel buyWeaponLable;


    public UISprite costSprite;
    public UILabel costLable;
    public string diamondSpriteName = "18";
    public string coinSpriteName = "15";

    public void OnClose()
    {

        if (isClick) { return; }

        // When OneKeyOverView is open, closing resumes that view with false and reports the weapon
        // as not bought.
        if (OneKeyOverView.instance != null)
        {
            OneKeyOverView.instance.GoOnView(false);
            SetAvatarBuy(false);
            UIManager.CloseView("GameBuyWeapon");
            isClick = true;
        }
        else
        {
            // If a trial is possible, the trial panel opens and SetAvatarBuy is not called.
            // Otherwise the weapon is reported as not bought.
            if (TrySystem.instance.CheckCanStartTry(weaponId))//判断能否试用
            {
                GameObject go = UIManager.OpenView("TryPanelView", "GameBuyWeapon");
                go.GetComponent<TryPanelView>().SetTryItem(weaponId);
            }
            else
            {
                this.SetAvatarBuy(false);
            }
            UIManager.CloseView("GameBuyWeapon");
            isClick = true;
        }
    }

    public void OnBuy()
    {

        if (isClick) { return; }
        // The flag is set before the id check, so while weaponId is still -1, this call and any
        // later OnBuy or OnClose call do nothing.
        isClick = true;

        if (weaponId == -1) return;
        DataEquipLevelVO levelData = DataCenter.GetDataWeaponLevel(weaponId, 1);//设计数据表中默认只有一级

        int buyId = levelData.price;
        // The level's price field is a pay configuration id, not an amount. The purchase result
        // arrives later in BuyHandler.
        SDKBuy.instance.ItemBuy(weaponId, 1, buyId, BuyHandler, PayPos.武器解锁);

    }

    public void SetBuyWeapon(int _weaponId)
    {
        // An id of 0 is treated as weapon 1100.
        if (_weaponId == 0)
            _weaponId = 1100;
        DataWeaponVO data = DataCenter.GetDataWeapon(_weaponId);
        DataEquipLevelVO levelData = DataCenter.GetDataWeaponLevel(data.level1Id);

        ChangeGetButtonLableSprite();

         string resource = "UI/" + data.prefab;
        Debug.LogError("resource = " + resource);
        GameObject go = Resources.Load(resource) as GameObject;
        GameObject avatar = GameObject.Instantiate(go) as GameObject;
        
        avatar.transform.parent = weaponIcon.transform;
        avatar.transform.localScale = Vector3.one;
        avatar.transform.localPosition = Vector3.zero;
        
        // Spins the model a full 360 degrees about Y every rotateDurtion seconds. Because it
        // ignores time scale, it keeps spinning while the game is paused.
        TweenRotation rotation = avatar.gameObject.AddComponent<TweenRotation>();
        rotation.from = Vector3.zero;
        rotation.to = new Vector3(0, 360, 0);
        rotation.style = UITweener.Style.Loop;
        rotation.duration = rotateDurtion;
        rotation.ignoreTimeScale = true;
        rotation.PlayForward();

         // This must be set before SetCostValue runs, because that method reads the field rather
         // than its parameter.
         weaponId = _weaponId;
         SetCostValue(_weaponId);
         CheckPayType(levelData.price);
    }

    private void ChangeGetButtonLableSprite()
    {
        
        UILocalData.SetPayButton(ButtonType.立即领取, null, buttonLableSprite);
    }

    private void CheckPayType(int _priceId)
    {
        PayConfigItem payData = PayConfigManager.getPayConfig(_priceId);
        // The first positive price, checked as coin, diamond, fragment, then money, chooses the
        // text. SetCostValue checks fragment first, so a price with 5 coin and 3 fragments shows
        // the fragment icon with 3, but coin text with 5.
        if (payData.priceInCoin > 0)
        {
            UILocalData.SetButtonAdvanceTxt(buyWeaponLable,payData.priceInCoin,"购买需要{0}金币");
        }
        else if (payData.priceInDiamond > 0)
        {
            UILocalData.SetButtonAdvanceTxt(buyWeaponLable, payData.priceInDiamond,"购买需要{0}钻石");
        }
        else if (payData.priceInFragment > 0)
        {
            UILocalData.SetButtonAdvanceTxt(buyWeaponLable, payData.priceInFragment, "购买需要{0}碎片");
        }
        else if (payData.priceInMoney > 0)
        {
            UILocalData.SetButtonAdvanceTxt(buyWeaponLable, payData.priceInMoney, "购买需要{0}元");
        }
    }


    void BuyHandler(bool isSuccess)
    {

        isClick = false;

        if (isSuccess)
        {
            // Records the weapon as owned with a count of 1 and stores its id as the
            // WeaponGuanLevel value.
            DataItemCenter.SetItemCount(weaponId, 1);
            GameDataManager.setVal(G_DataType.WeaponGuanLevel, weaponId);

            // Inside the game scene, this reports the purchase and refreshes the weapon icon.
            // Elsewhere it only unpauses.
            if (GameView.instance != null)
            {
                SetAvatarBuy(true);
                GameView.instance.UpdateWeaponIcon(0);
            }
            else
            {
                PortMgr.portGame.PauseManager_SetPause(false);
            }

            if (OneKeyOverView.instance != null)
            {
                OneKeyOverView.instance.weaponId = weaponId;
                OneKeyOverView.instance.GoOnView(true);
                // Passes the new id to whichever end view is open, preferring the victory view.
                if (EndVictoryView.instance != null)
                {
                   EndVictoryView.instance.weaponId = weaponId;
                }
                else if (EndFailView.instance != null)
                {
                   EndFailView.instance.weaponId = weaponId;
                }
            }
            UIManager.CloseView("GameBuyWeapon");
      
        }
        else
        {
            // On failure the popup stays open, so the player can buy again or close.
            if (OneKeyOverView.instance != null)
                OneKeyOverView.instance.GoOnView(false);
        }
    }

    private void SetAvatarBuy(bool bln)
    {
        // Unpauses before reporting the result, whether the weapon was bought or not.
        PortMgr.portGame.PauseManager_SetPause(false);
        PortMgr.portGame.WeaponBuy(bln);
    }


    private void SetCostValue(int _weapon)
    {
        DataEquipLevelVO levelData = DataCenter.GetDataWeaponLevel(weaponId, 1);//设计数据表中默认只有一级
        
        int buyId = levelData.price;
        PayConfigItem payData = PayConfigManager.getPayConfig(buyId);
        if (payData.priceInFragment >0)
        {
            costLable.text = payData.priceInFragment.ToString();
            costSprite.spriteName =
               DataItemCenter.GetItem(payData.buyInFragmentId).spriteName;
        }
        else if (payData.priceInCoin > 0)
        {
            costLable.text = payData.priceInCoin.ToString();
            costSprite.spriteName = coinSpriteName;
        }
        else if (payData.priceInDiamond > 0)
        {
            costLable.text = payData.priceInDiamond.ToString();
            costSprite.spriteName = diamondSpriteName;
        }
        else if (payData.priceInMoney > 0)
        {
            // A real-money price shows a fixed label and hides the icon. If no price is positive,
            // the label and icon keep their earlier values.
            costLable.text = "解锁";
            costSprite.gameObject.SetActive(false);
        }
    }
}

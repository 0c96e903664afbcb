/*
 * Offers a paid continue at the end of a level. Init stores the remaining tries and the total
 * money, writes them to the labels, and shows the cost from pay config payId. Continuing buys item
 * 100 through SDKBuy and, on success, ends the level as bought. Ending instead saves the total
 * money to the GET_PHONE_MONEY count and ends the level as not bought. Both paths close the view
 * by name, and isButttonCanPress blocks double presses.
 */
using UnityEngine;

public class GetPhoneMoneyActionAdvanceView : BaseTweenView
{
    public static GetPhoneMoneyActionAdvanceView instance;

    public UILabel totalMoneyLable;
    public UILabel surplusTimesLable;
    public UISprite costSprite;
    public UILabel costLable;
    public string costSpriteNameCoin;
    public string costSpriteNameDiamond;
    private int surplusTimes;
    private int totalMoney;
    public int priceId;
    public GameObject goOnButton;
    public int payId = 69;
    void Awake() 
    {
        instance = this;
    }

    void Start() 
    {

    }

    void SetTotalMoneyLable(int _value){
        totalMoneyLable.text = _value+"";
    }
    void SetSurplusTimesLable(int _value){
        surplusTimesLable.text = _value+"";
    }

    void RefeshPanel(){
        // With no tries left, the continue button is hidden.
        if(surplusTimes<=0) goOnButton.SetActive(false);

        PayConfigItem _gameConfig = PayConfigManager.getPayConfig(payId);
        // Cost display priority is fragment, then coin, then diamond. The first positive price
        // wins, and if all prices are zero the cost widgets are hidden.
        if (_gameConfig.priceInFragment > 0)
        {
            costSprite.gameObject.SetActive(true);
            costLable.gameObject.SetActive(true);
            // A fragment cost shows the fragment item's own sprite; coin and diamond costs use the
            // sprite names set in the inspector.
            costSprite.spriteName = DataItemCenter.GetItem(_gameConfig.buyInFragmentId).spriteName;
            costLable.text = "" + _gameConfig.priceInFragment;
          

        }
        else if (_gameConfig.priceInCoin > 0)
        {
            costSprite.gameObject.SetActive(true);
            costLable.gameObject.SetActive(true);
            costSprite.spriteName = costSpriteNameCoin;
            costLable.text = "" + _gameConfig.priceInCoin;
        }
        else if (_gameConfig.priceInDiamond > 0)
        {
            costSprite.gameObject.SetActive(true);
            costLable.gameObject.SetActive(true);
            costSprite.spriteName = costSpriteNameDiamond;
            costLable.text = "" + _gameConfig.priceInDiamond;
        }
        else {
            costSprite.gameObject.SetActive(false);
            costLable.gameObject.SetActive(false);
        }
    }

    void SetSurplusTimes(int _value) 
    {
        surplusTimes = _value;
    }
    void SetTotalMoney(int _value) 
    {
        totalMoney = _value;
    }

    public void Init(int _surplusTimes, int _totalMoney) 
    {
        SetSurplusTimes(_surplusTimes);
        SetTotalMoney(_totalMoney);

        SetTotalMoneyLable(_totalMoney);
        SetSurplusTimesLable(_surplusTimes);

        RefeshPanel();
    }

    bool isButttonCanPress = true;
    public void OnClickGoOnGame() 
    {
        if (!isButttonCanPress) return;
        // surplusTimes stays 0 until Init runs, so continuing does nothing before then.
        if (surplusTimes <= 0) return;
        isButttonCanPress = false;
        SDKBuy.instance.ItemBuy(100, 1,payId, OnBuy, PayPos.GetPhoneMoney);
    }

    /// <summary>
    /// Failure re-enables the buttons; success closes the view with the flag still set.
    /// </summary>
    public void OnBuy(bool _isSuccceed) {
        if (_isSuccceed) {
            PortMgr.portGame.LevelEndBuy(true, 0);
            UIManager.CloseView("GetPhoneMoneyActionAdvanceView");
        }
        else isButttonCanPress = true;
    }

    public void OnClickEndGame() 
    {
        if (!isButttonCanPress) return;
        // Stores the money count before ending the level.
        DataItemCenter.SetItemCount(Commodity.GET_PHONE_MONEY, totalMoney);
        isButttonCanPress = false;
        PortMgr.portGame.LevelEndBuy(false, 0);
        UIManager.CloseView("GetPhoneMoneyActionAdvanceView");
    }
}

/*
 * Sells a one-time first-purchase pack. Start fills the button text with the price of charge item
 * 12. OnConfirm starts the purchase, and isClick blocks repeat taps until PayResult runs. On
 * success, each fragmentsId[i] is granted fragmentsCount[i] (parallel arrays), LevelView's gift
 * button is hidden, a PlayerPrefs flag is stored and the view closes.
 */
using UnityEngine;

public class FirstGiftView : BaseTweenView {
	public const string Name = "FirstGiftView";

	public int[] fragmentsId;
	public int[] fragmentsCount;

	private bool isClick = false;
	public UILabel buyRmbLable;

	void Start()
	{
		ShowAdvanceTxt();
	}
	
	/// <summary>
	/// Resets LevelView's click state so it accepts input again.
	/// </summary>
	public void OnClose()
	{
		if(LevelView.instance != null)
		{
			LevelView.instance.clickType = LevelViewClickType.None;
		}
		UIManager.CloseView(Name);
	}
	
	public void OnConfirm()
	{
		if(isClick) return;
		
		isClick = true;
		
	    SDKBuy.instance.ItemBuy(BigGift.BIG_GIFT_FIRST_PAY,new SDKBuyHandle(PayResult),PayPos.FIRST_GIFT);
	}
	
	void PayResult(bool isSuccess)
	{
		isClick = false;
		
		if(isSuccess)
		{
			for(int i = 0; i < fragmentsId.Length; i ++)
			{
				if(DataItemCenter.CheckItemTag(fragmentsId[i], "fragment"))
				{
					UILocalData.SetNewFragment(fragmentsId[i], fragmentsCount[i]);
				}
				DataItemCenter.AddItemCount(fragmentsId[i], fragmentsCount[i]);
			}
			
			if(LevelView.instance != null)
			{
				LevelView.instance.giftButton.SetActive(false);
			}
			
			Debug.Log("first package return true");
			PlayerPrefs.SetString("isGetFirstVip","true");
			OnClose();
		}
	}
    /// <summary>
    /// Setting isClick here stops OnConfirm from starting a purchase while the view closes.
    /// </summary>
    protected override void OnBack()
    {
        if (isClick) return;

        isClick = true;
        OnClose();
    }
	
	void ShowAdvanceTxt()
	{
		UILocalData.SetButtonAdvanceTxt(buyRmbLable, PaymentManager.instance.getChargeItem(12).money, "首充大礼包需要{0}元", true );
	}
}

/*
 * Sends the typed redeem code to the SDK's getCDKeyData, then closes the view and reopens the
 * menu. If the input is empty, an alert is shown and the view stays open. Back closes it the same
 * way.
 */
using UnityEngine;

public class ExchangeView : BaseTweenView {
	public const string Name = "ExchangeView";
	
	
	public UIInput inputConten;
	
	public void Submit()
	{
		Debug.Log(inputConten.value);
		
		if(inputConten.value != null && inputConten.value.Length > 0)
		{
			string cdKey = inputConten.value;
			
			//发送兑换请求
			AldeniaManager.instance.aldeniaSDK.getCDKeyData(cdKey);
			
			OnClose();
		}
		else
		{
			UIManager.instance.ShowAlertTip("请输入兑换码");
		}
	}
	
	public void OnClose()
	{
		UIManager.CloseView(Name);

		UIManager.OpenView(MenuView.MenuViewName, Name);
	}
	
	protected override void OnBack()
	{
		OnClose();
	}
}

/*
 * Offers the player a timed trial of a weapon. SetTryItem chooses the weapon (the argument, or the
 * stored trial weapon when isServerPushWeaponId is set), spawns its spinning model, and reads the
 * trial length in hours to format the name and description. OnClickTry asks TrySystem to start the
 * trial with GetShowTime's seconds and unpauses the game. On success it also turns on trial
 * checking, updates GameView's weapon icon, shows the trial panel and triggers an attack before
 * closing.
 */
using UnityEngine;

public class TryPanelView : BaseTweenView
{
	public static TryPanelView instance ;
	
	public float rotateDurtion = 1 ;
	
	public GameObject itemIcon ;
	
	public UILabel nameLable ;
	public string nameLableText ;
	
	public UILabel discussLable ;
	public string discussLableText ;
	
	/// <summary>
	/// Trial length in hours, read by SetShowTime from DataItemCenter.
	/// </summary>
	public int showTime = 0 ;
	
	public bool isServerPushWeaponId = false ;
	
	/// <summary>
	/// When nonzero, replaces the trial length in seconds, but only in the Windows editor.
	/// </summary>
	public int testServerTimeSecond = 0 ;
	
	private int itemId ;
	
	private bool isTouchCanTouch = true ;
	
	private void Awake()
	{
		instance = this ;
	}
	
	//---------可以从服务器传值需要添加的方法
	public void SetTryItem(int _itemId)
	{
		int _actuallyItemId = SetItem(_itemId) ;
		string _resourceString = "UI/" + DataCenter.GetDataWeapon(_actuallyItemId).prefab ;
		Debug.LogError("resource = " + _resourceString) ;
		GameObject temp = Resources.Load(_resourceString) as GameObject ;
		GameObject _obj = Instantiate(temp) as GameObject ;
		_obj.transform.parent = itemIcon.transform ;
		_obj.transform.localScale = Vector3.one ;
		_obj.transform.localPosition = Vector3.zero ;
		
		TweenRotation _tween = _obj.gameObject.AddComponent<TweenRotation>() ;
		_tween.from = Vector3.zero ;
		_tween.to = new Vector3(0, 360, 0) ;
		_tween.style = UITweener.Style.Loop ;
		_tween.duration = rotateDurtion ;
		_tween.ignoreTimeScale = true ;
		_tween.PlayForward() ;
		
		itemId = _actuallyItemId ;
		
		SetShowTime() ;
		
		//Set Name lable
		Item _item = DataItemCenter.GetItem(_actuallyItemId) ;
		// nameLableText takes {0} as the item name and {1} as the hours; discussLableText takes
		// {0} as the hours.
		string _nameTxt = string.Format(nameLableText, _item.name, showTime) ;
		SetNameLalbe(_nameTxt) ;
		string _discussTxt = string.Format(discussLableText, showTime) ;
		SetDiscussLable(_discussTxt) ;
	}
	
	private void SetNameLalbe(string _text)
	{
		nameLable.text = _text ;	
	}
	
	private void SetDiscussLable(string _text)
	{
		discussLable.text = _text ;	
	}
	
	//-----------获取showTime
	private void SetShowTime()
	{
		showTime = DataItemCenter.GetTrialWeaponTime() ;
	}
	//-------------获取装备信息
	private int SetItem(int _itemId)
	{
		if(!isServerPushWeaponId)
			return _itemId ;
		else 
		{
			return DataItemCenter.GetTrialWeaponId() ;
		}
	}
	
	//-----------获取showTime
	public int GetShowTime()
	{
		// Converts hours to seconds, so a showTime of 2 gives 7200.
		int _showTime = showTime * 3600 ;
		if(testServerTimeSecond != 0 && Application.platform == RuntimePlatform.WindowsEditor)
			return testServerTimeSecond ;
		return _showTime ;
	}
	
	public void OnClickTry()
	{
		if(!isTouchCanTouch)
			return ;
		// Never set back to true, so each panel instance accepts only one try click.
		isTouchCanTouch = false ;
		// If TrySystem refuses the trial, the panel only closes and unpauses the game.
		if(!TrySystem.instance.StartTry(itemId, GetShowTime()))
		{
			UIManager.CloseView("TryPanelView") ;
			PortMgr.portGame.PauseManager_SetPause(false) ;
		}
		else
		{
			PortMgr.portGame.PauseManager_SetPause(false) ;
			
			TrySystem.instance.OpenCheckTryState() ;
			GameView.instance.UpdateWeaponIcon(itemId);
			GameView.instance.ShowTryPanel();
			GameView.instance.OnClickAttack();
			UIManager.CloseView("TryPanelView") ;
		}
	}
}

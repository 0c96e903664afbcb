/*
 * Runs a real-time countdown that lets the player spend an item of id 808, 809 or 810 before the
 * timer runs out. Start fills the timer and shows which of these items the player has. Each Update
 * measures the real-time delta into localUpdateTime and drains curTime by it. When curTime reaches
 * zero, OnClickReturn reports LevelEndBuy(false, 0) and closes the view. OnClickGoOn stops the
 * timer and uses one item, or opens GiftView when none is owned. A pointing hand can blink over
 * useButton, and it shares localUpdateTime with the timer.
 */
using UnityEngine;

public class TimeView : BaseTweenView
{
	public static TimeView instance ;
	
	public UISprite frameSpriteForTime ;
	
	public UISprite timesSprite ;
	
	public GameObject useButton ;
	
	public UILabel countLable ;
	
	/// <summary>
	/// Full countdown length in seconds. It is also the denominator for the ring fill.
	/// </summary>
	public float countdownTime = 2 ;
	
	/// <summary>
	/// Seconds left. At or below zero, CountDown reports that time is up.
	/// </summary>
	private float curTime = 0 ;
	
	/// <summary>
	/// Real-time stamp of the previous sample. Each frame's delta is measured against it.
	/// </summary>
	private float lastTime = 0 ;
	
	private float localUpdateTime = 0 ;
	
	/// <summary>
	/// While true, CountDown no longer drains curTime.
	/// </summary>
	private bool stopCountTime = false ;
	
	/// <summary>
	/// Cached owned counts: green is item 808, blue is 810 and red is 809, all refreshed by
	/// GetTimesCount.
	/// </summary>
	private int greenTimesCount = 0 ;
	
	private int blueTimesCount = 0 ;
	
	private int redTimesCount = 0 ;
	
	/// <summary>
	/// Which kind GetTimes chose: 1 for blue, 2 for red, 0 for green, -1 for none. ShowPanel and
	/// UseTimes branch on it.
	/// </summary>
	private int curTimes = -1 ;
	
	public string timeSpriteName ;
	
	public string time1SpriteName ;
	
	public string time2SpriteName ;
	
	public UIAtlas giftAtlas ;
	
	public float UIMoveAvatarGap = 1.6f ;
	
	/// <summary>
	/// Start position, end position and size of the flying icon passed to GameView.RepeatTip.
	/// </summary>
	public Vector3 spriteMoveStartPos ;
	
	public Vector3 spriteMoveEndPos ;
	
	public Vector2 spriteScaleSize ;
	
	private bool isHandTouch = false ;
	
	public GameObject hand ;
	
	public UISprite handSprite ;
	
	private Vector3 handLocalPosition = new Vector3();
	
	/// <summary>
	/// Seconds between swaps of the hand's up and down sprites.
	/// </summary>
	public float changeHandTime = 0.5f ;
	
	private float curHandTime = 0 ;
	
	public string upHandSpriteName ;
	
	public string downHandSpriteName ;
	
	private GameObject handFollowGameObject = null ;
	
	private void Awake()
	{
		instance = this ;	
	}
	
	private void Start()
	{
		// Fills the timer and stamps lastTime before the first Update measures a delta.
		SetCurTime() ;
		ShowPanel() ;
	}
	
	private void Update()
	{
		// Runs before SetLocalUpdateTime, so the hand animation uses the delta measured in the
		// previous frame.
		HandInUpdate() ;
		SetLocalUpdateTime() ;
		if(CountDown())
			OnClickReturn() ;
		SetCountDownSprite() ;
		
	}
	
	public void ShowPanel()
	{
		// The hand is shown over useButton only while the freeGift first-buy flag is 0. Otherwise
		// only its animation is turned off.
		if(DataItemCenter.GetFirstBuy("freeGift", 0) == 0)
		{
			StartTouch(useButton) ;			
		}
		else
		{
			CloseHandTouch() ;	
		}
		GetTimes() ;
		// Case 0 and default both show the green sprite and count, so -1 (nothing owned) displays
		// a green count of 0.
		switch(curTimes)
		{
			case 0 :
				SetTimesSprite(timeSpriteName) ;
				SetTimesTxt(greenTimesCount) ;
				break ;
			case 2 :
				SetTimesSprite(time1SpriteName) ;
				SetTimesTxt(redTimesCount) ;
				break ;
			case 1 :
				SetTimesSprite(time2SpriteName) ;
				SetTimesTxt(blueTimesCount) ;
				break ;
			default :
				SetTimesSprite(timeSpriteName) ;
				SetTimesTxt(greenTimesCount) ;
				break ;
		}
		
	}
	
	
	
	/////////////////设置次数贴图文字
	private void SetTimesSprite(string _spriteName)
	{
		timesSprite.spriteName = _spriteName ;	
	}
	
	private void SetTimesTxt(int _count)
	{
		countLable.text = "当前拥有" + _count + "个" ;	
	}
	
	/// <summary>
	/// -----------------点击时间
	/// </summary>
	
	public void OnClickReturn()
	{
		// The false flag and 0 tell the game that no extra time was taken.
		PortMgr.portGame.LevelEndBuy(false, 0) ;
		UIManager.CloseView("TimeView") ;
	}
	
	public void SetCountDownSprite()
	{
		// Fill is the remaining fraction. For example, with countdownTime 2 and curTime 0.5 the
		// fill is 0.25; any negative remainder shows as 0.
		if(curTime <= 0)
		{
			frameSpriteForTime.fillAmount = 0 ;
		}
		else
			frameSpriteForTime.fillAmount = curTime / countdownTime ;
	}
	/// <summary>
	/// -----------时间计算
	/// </summary>
	/// 设置curTime为全值的时间
	private void SetCurTime()
	{
		curTime = countdownTime ;
		lastTime = Time.realtimeSinceStartup ;
	}
	
	private void SetLocalUpdateTime()
	{
		// Uses realtimeSinceStartup, so the countdown keeps running while the game is paused
		// through the time scale.
		localUpdateTime = Time.realtimeSinceStartup - lastTime ;
		lastTime = Time.realtimeSinceStartup ;
	}
	
	public void StartCountDown()
	{
		stopCountTime = false ;	
		lastTime = Time.realtimeSinceStartup ;
	}
	
	private void StopCountDown()
	{
		stopCountTime = true ;	
	}
	
	/// 开始计时，并返回是否计时完成
	private bool CountDown()
	{
		if(stopCountTime)
			return false ;
		// At 60 frames per second the delta is about 0.0167, so a 2 second countdown ends after
		// roughly 120 frames.
		curTime -= localUpdateTime ;
		if(curTime > 0)
			return false ;
		return true ;
	}
	
	//---------------取得三种次数的道具数量
	
	private void GetTimesCount()
	{
 		greenTimesCount = DataItemCenter.GetItemCount (808);
		blueTimesCount = DataItemCenter.GetItemCount (810);
		redTimesCount = DataItemCenter.GetItemCount (809);
	}
	
	//-----------取得当前最高级别的次数
	private int GetTimes()
	{
		// Priority is blue (810), then red (809), then green (808). The first kind with a positive
		// count sets curTimes, and its count is returned.
		GetTimesCount() ;
		if(blueTimesCount > 0)
		{
			curTimes = 1 ;
			return blueTimesCount ;
		}
		else if (redTimesCount > 0)
		{
			curTimes = 2 ;
			return redTimesCount ;	
		}
		else if(greenTimesCount > 0)
		{
			curTimes = 0 ;
			return greenTimesCount ;	
		}
		else
		{
			curTimes = -1 ;
			return 0 ;	
		}
	}
	
	///-------------点击购买按钮，弹出次数
	public void UseTimes(int _useCount)
	{
		// With nothing owned, GiftView opens with gift 2004 when the freeGift flag is 0 and
		// UILocalData.SkipGiftFreePayment() is false, and with 2003 otherwise. This panel is then
		// deactivated rather than closed, which also halts its Update.
		switch(curTimes)
		{
			case -1 :
				UIManager.OpenView("GiftView", "TimeView") ;
				if(DataItemCenter.GetFirstBuy("freeGift",0) == 0 && !UILocalData.SkipGiftFreePayment())
				{
					GiftView.instance.InitDataSprite(2004, GiftType.TIME) ;
				}
				else
				{
					GiftView.instance.InitDataSprite(2003, GiftType.TIME) ;	
				}
								
				gameObject.SetActive(false) ;
			break ;
			case 0 :
				// Lowers both the cached count and the stored count. It reports success with the
				// item's configured int value, plays the fly-away icon and closes the view.
				greenTimesCount -= _useCount ;
				DataItemCenter.AddItemCount(808, _useCount * -1) ;
				PortMgr.portGame.LevelEndBuy(true, DataCenter.GetDataItemInt(808)) ;
				PublicSetViewMovie("shijian1") ;
				UIManager.CloseView("TimeView") ;
				break ;
			case 2 :
				redTimesCount -= _useCount ;
				DataItemCenter.AddItemCount(809, _useCount * -1) ;
				PortMgr.portGame.LevelEndBuy(true, DataCenter.GetDataItemInt(809)) ;
				PublicSetViewMovie("shijian2") ;
				UIManager.CloseView("TimeView") ;
				break ;
			case 1 :
				blueTimesCount -= _useCount ;
				DataItemCenter.AddItemCount(810, _useCount * -1) ;
				PortMgr.portGame.LevelEndBuy(true, DataCenter.GetDataItemInt(810)) ;
				PublicSetViewMovie("shijian3") ;
				UIManager.CloseView("TimeView") ;
				break ;
		}
	}
	///------------------使用道具的时候马上弹出道具飞走
	public void PublicSetViewMovie(string _spriteName)
	{
		GameView.instance.RepeatTip(spriteMoveStartPos, spriteMoveEndPos, spriteScaleSize, _spriteName, giftAtlas) ;
	}
	/// <summary>
	/// 领取时间道具
	///--------------当点击继续的时候，需要停止计时时间 ;
	/// </summary>
	public void OnClickGoOn()
	{
		// The timer stops first so it cannot expire while the item is used or the gift view is
		// open. GetTimes refreshes the counts, which may have changed since ShowPanel.
		StopCountDown() ;
		GetTimes() ;
		UseTimes(1) ;
			
	}
	
	
	
	//-------------设置手的各种状态
	public void StartTouch(GameObject _obj)
	{
		
		// Records the target, places the hand at the target's world position, then shows the hand
		// and enables its blinking.
		SetHandFollowGameObject(_obj) ;
		Vector3 _pos = _obj.transform.position ;
		SetHandLocalPosition(_pos) ;
		hand.transform.position = handLocalPosition ;
		ShowHand() ;
		OpenHandTouch() ;
	}
	
	public void EndTouch()
	{
		// Moves the hand to the origin, hides it and drops the follow target.
		SetHandLocalPosition(Vector3.zero) ;
		hand.transform.position = handLocalPosition ;
		HideHand() ;
		CloseHandTouch() ;
		FreeHandFollowGameobject() ;
	}
	
	//---------方法： 显示手的对象
	private void ShowHand()
	{
		hand.SetActive(true) ;	
	}
	//---------方法：隐藏手的对象
	private void HideHand()
	{ 
		hand.SetActive(false) ;
	}
	//--------开启手点击
	private void OpenHandTouch()
	{
		isHandTouch = true ;	
	}
	
	//-------关闭手的点击
	private void CloseHandTouch()
	{
		isHandTouch = false ;	
	}
	
	//--------设置手的localPosition ;
	public void SetHandLocalPosition(Vector3 _pos)
	{
		handLocalPosition = _pos ;	
	}
	
	//---------------取得手的位置
	public Vector3 GetHandLocalPosition()
	{
		return handLocalPosition ;
	}
	
	///------------------------
	/// 方法-----------改变手的sprite
	/// 
	private void ChangeHandSprite()
	{
		// Any sprite other than the up sprite, including the initial one, becomes the up sprite.
		if(handSprite.spriteName == upHandSpriteName)
		{
			handSprite.spriteName = downHandSpriteName ;
		}
		else
		{
			handSprite.spriteName = upHandSpriteName ;
		}
	}
	//////--------方法：检测手的时间
	private bool CheckHandTime()
	{
		if(curHandTime >= changeHandTime)
		{
			// Resets to zero instead of subtracting the threshold. With a 0.5 threshold and 0.52
			// accumulated, the extra 0.02 is dropped.
			curHandTime = 0 ;
			return true ;	
		}
		else
		{
			return false ;	
		}
	}
	//-------方法：检测手的点击
	private void MainHandTouch()
	{
		if(!isHandTouch)
			return ;
		curHandTime += localUpdateTime ;	
		if(CheckHandTime())
		{
			ChangeHandSprite() ;
		}
		// Follows the target only while the animation is enabled, which is after StartTouch has
		// set handFollowGameObject.
		hand.transform.position = handFollowGameObject.transform.position ;
		
	}
	////////--------------设置手总是跟随的gameObject
	private void SetHandFollowGameObject(GameObject _obj)
	{
		handFollowGameObject = _obj  ;
	}
	
	/// ///---------------方法：置空handFollow的gameObject
	private void FreeHandFollowGameobject()
	{
		handFollowGameObject = null ;	
	}
	
	
	/////////------方法： 手跟随的gameObject随时间变化的倒数计时下的update
	private void HandInUpdate()
	{
		if(!isHandTouch)
			return ;
		MainHandTouch() ;
		// Runs after MainHandTouch, so the hand ends each frame at useButton's position.
		hand.transform.position = useButton.transform.position ;
	}
}

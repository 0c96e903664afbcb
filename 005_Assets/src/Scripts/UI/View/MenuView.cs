/*
 * Runs the main menu: a settings panel with sound and input-mode toggles, navigation to other
 * views through UIManager, a lottery count badge, and channel-dependent SDK buttons. Start
 * restores the stored volume, queues an ad, shows the uid and lottery count, plays the show tween
 * and runs SDK setup (buttons, ad, banner, mail listener). Pressing start locks further clicks and
 * plays the hide tween; HideTweenEnd then either goes straight to level 1 or opens player
 * selection, and closes the menu either way. isSettingOpen is shared by OnSettingClick and
 * OnStartClick to track whether the panel is out.
 */
using UnityEngine;
using GameUtil;
using ItemManger;
using GameData;
using HuaXue_Common;
using Howin;

public class MenuView : BaseTweenView {
	public static MenuView instance;
	public const string MenuViewName = "MenuView";
	/// <summary>
	/// Set by the first IsNoneClick call and not reset anywhere in this class, so once start is
	/// pressed, later start presses on this instance are ignored.
	/// </summary>
	private MenuViewClickType clickType = MenuViewClickType.None;
	public bool quickGame = false;
	/// <summary>
	/// Input mode flag. OnClickInput flips it and SetOnSetting reads it to choose which icon is
	/// shown; this class does not save it.
	/// </summary>
	public bool isGravity = false;
	public bool isSettingOpen = false;
	public GameObject giftBtn;
	public GameObject[] settings;
	public GameObject aboutButton;
	public GameObject helpButton;
	public GameObject inputButton;
	public GameObject soundButton;
	public GameObject soundOpen;
	public GameObject soundClose;
	public GameObject inputGravity;
	public GameObject inputScene;
	public UILabel uid;

	public TweenRotation settingButtonTw;
	public GameObject showSettingPanel;
	public Transform showSettingPanelTrans;
	//activity
	public UILabel numLable;
	public GameObject numObj;
	public GameObject redPoint;
	//sdk
	[DortanorInspector(label = "更多游戏", tag = "运营渠道界面")]
	public GameObject sdkMoreGame;
	[DortanorInspector(label = "客服")]
	public GameObject sdkService;
	[DortanorInspector(label = "活动中心")]
	public GameObject sdkActivity;
	[DortanorInspector(label = "腾讯登录")]
	public GameObject sdkLoginTencent;
	[DortanorInspector(label = "360登录")]
	public GameObject sdkLogin360;
	[DortanorInspector(label = "话费活动")]
	public GameObject sdkPhone;
	[DortanorInspector(label = "Q币活动")]
	public GameObject sdkQB;
    [DortanorInspector(label = "Q币活动按钮")]
    public UIButton sdkQBBtn;
    [DortanorInspector(label = "Q币活动图片")]
    public UISprite sdkQBSpr;
    [DortanorInspector(label = "Q币活动图片pps名称")]
    public string sdkQBSprPPS;
    [DortanorInspector(label = "Q币活动图片4399名称")]
    public string sdkQBSpr4399;
	[DortanorInspector(label = "邮箱角标")]
	public GameObject sdkMailLogo;
	[DortanorInspector(label = "邮箱数字")]
	public UILabel sdkMailNum;

    void Awake(){
		instance = this;
    }

	#region 设置菜单

	/// <summary>
	/// SettingShowIcon restarts the same forward rotation on both open and close; only the panel
	/// tween direction differs.
	/// </summary>
	public void SetOffSetting(){
		SettingShowIcon ();
		OtherShowBackwardIcon ();
	}
	
	/// <summary>
	/// Instead of navigating back, the back action exits the game through the SDK.
	/// </summary>
	protected override void OnBack () {
		isBack = false;
		OnEndOffGmaeClick ();
	}
	
	public void SettingShowIcon(){
		settingButtonTw.ResetToBeginning ();
		settingButtonTw.PlayForward ();
	}

	public void OtherShowForwardIcon(){
		// The panel is placed at the anchor's world position and activated before the forward
		// tween plays.
		this.showSettingPanel.transform.position = this.showSettingPanelTrans.position;
		this.showSettingPanel.SetActive (true);
		this.showSettingPanel.GetComponent<TweenPosition> ().PlayForward ();
	}
	
	public void OtherShowBackwardIcon(){
		this.showSettingPanel.transform.position = this.showSettingPanelTrans.position;
		// The reverse tween plays from the anchor position, and the panel is not deactivated here.
		this.showSettingPanel.GetComponent<TweenPosition> ().PlayReverse ();
	}
	
	private void SetOnSetting(){
		SettingShowIcon ();
		OtherShowForwardIcon ();
		
		// Any music volume above 0 counts as "on" here, while OnClickSound treats only exactly 1
		// as on.
		if (PortMgr.portSound.GetMusicVolume () > 0) {
			this.soundOpen.SetActive (true);
			this.soundClose.SetActive (false);
		} else {
			this.soundOpen.SetActive (false);
			this.soundClose.SetActive (true);
		}
		if (!this.isGravity) {
			this.inputGravity.SetActive(false);
			this.inputScene.SetActive(true);
		} else {
			this.inputGravity.SetActive(true);
			this.inputScene.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Toggles and saves sound. Music and effects are switched together, and the choice is written
	/// through DataItemCenter.SetGameVolume. A volume of 0.5 is not 1, so it goes to the else
	/// branch and becomes 1.
	/// </summary>
	public void OnClickSound(){
		if (PortMgr.portSound.GetMusicVolume () == 1) {
			DataItemCenter.SetGameVolume (0);
			this.soundOpen.SetActive (false);
			this.soundClose.SetActive (true);
			PortMgr.portSound.SetFxVolume(0);
			PortMgr.portSound.SetMusicVolume (0f);
		} else {
			DataItemCenter.SetGameVolume (1);
			this.soundOpen.SetActive (true);
			this.soundClose.SetActive (false);
			PortMgr.portSound.SetFxVolume(1f);
			PortMgr.portSound.SetMusicVolume (1f);
		}
	}
	
	public void OnClickInput(){
		if (this.isGravity) {
			this.inputGravity.SetActive(false);
			this.inputScene.SetActive(true);
			this.isGravity = false;
		} else {
			this.inputGravity.SetActive(true);
			this.inputScene.SetActive(false);
			this.isGravity = true;
		}
	}
	
	public void OnClickHelp(){
		UIManager.OpenView("HelpView", "MenuView");
	}
	
	public void OnClickAbout(){
		UIManager.OpenView("AboutView", "MenuView");
	}
	
	
	/// <summary>
	/// Opening refreshes the sound and input icons from current state; closing only plays the close
	/// animations.
	/// </summary>
	public void OnSettingClick(){
		if (!this.isSettingOpen) {
			SetOnSetting ();
			this.isSettingOpen = true;
		} else {
			this.isSettingOpen = false;
			SetOffSetting ();
		}
	}

	#endregion
	
	void Start(){
		PortMgr.portSound.SetMusicVolume (DataItemCenter.GetGameVolume());
		// Two toggles bring the volume back to its stored on or off state while syncing icons,
		// effects volume and the saved value. A stored 1 goes to 0 and then to 1, while a stored
		// 0.5 goes to 1 and then to 0.
		OnClickSound ();
		OnClickSound ();
		// The method is invoked by name, so renaming ShowAD breaks this delay call.
		Invoke ("ShowAD", 0.5f);
		uid.text = "ID: " + AldeniaManager.instance.aldeniaSDK.getUid();
		ShowLotteryCount ();

		// isGotoLevel returns false, so execution continues to the show tween and SDK setup.
		if (isGotoLevel()) {
			return;
		}
		
		ShowTweenInvoke ();

		SDKInit ();
	}
	
	public void RefreshFirstGiftBtn()
	{
        // A missing key defaults to "", so the gift button shows unless the value is exactly
        // "true".
        giftBtn.SetActive(PlayerPrefs.GetString("isGetFirstVip", "") != "true");
	}
	
	private void ShowAD(){
        AldeniaManager.instance.aldeniaSDK.showInitAd ();
	}
	
	#region 基础动画
	/// <summary>
	/// The gift button is refreshed before the base show tween so it is already correct when the
	/// view appears.
	/// </summary>
	protected override void ShowTweenStart ()
	{
		RefreshFirstGiftBtn();
		base.ShowTweenStart ();
		
		PortMgr.portSound.PlayFx (SndIdMenu.MENU_FX_CLICK);
	}

	protected override void ShowTweenEnd ()
	{
		base.ShowTweenEnd ();
	}

	#endregion
	
	public void OnEndOffGmaeClick(){
        SDKManager.instance.sdkInstance.ExitGame();
	}
	
	public void OnActivityClick(){
		// The menu closes first, then the target opens with MenuView passed as its origin.
		UIManager.CloseView ("MenuView");
		UIManager.OpenView ("ExchangeView", "MenuView");
	}
	
	public void OnRanking(){
		UIManager.CloseView ("MenuView");
		UIManager.OpenView ("FirstGiftView", "MenuView");
	}

	#region Level
	
	private bool isGotoLevel(){
		return false;
	}
	
	/// <summary>
	/// 开始按钮点击
	/// </summary>
	public void OnStartClick(){
		Debug.Log ("time scale is  "+ Time.timeScale);
		if (IsNoneClick(MenuViewClickType.Start)) {
			return;
		}		
		
		if (quickGame && DataItemCenter.GetItemCount((int)UIStrEnum.GamePlot1Flag)==0) {
			UILocalData.preGuanQia = 1;
			PortMgr.portGame.SetCurrLevel (LevelGameType.NORMAL, 1);
		}
		PortMgr.portSound.PlayGui (SndIdMenu.MENU_GUI_START);
		
		HideTween ();
		SetOffSetting ();
		this.isSettingOpen = false;
	}

	public void charge()
	{
		UIManager.CloseView("VipView");
	}

	protected override void HideTweenEnd ()
	{
		base.HideTweenEnd ();
		
		
		// Hides the SDK banner that SDKInit showed.
		ShowNotice (false);
		// 如果没有完成剧情，同时没有过过1-1
		if (quickGame && DataItemCenter.GetItemCount((int)UIStrEnum.GamePlot1Flag)==0) {
			BackBomUIInterface.instance.LevelId = 1;
			Loader.GotoGame();
		} else {
			PortMgr.portGame.MainViewSclectPlayer ();
		}
		// Runs on both routes, after the navigation call.
		UIManager.CloseView ("MenuView");
	}

	#endregion
	
	/// <summary>
	/// Returns true, meaning "ignore", once any click type is recorded; only the first caller
	/// records its type and gets false.
	/// </summary>
	private bool IsNoneClick(MenuViewClickType type){
		if (this.clickType != MenuViewClickType.None) {
			return true;
		}
		this.clickType = type;
		return false;
	}
	
	public void VipButton(){
		UIManager.OpenView ("VipView", "MenuView");
	}
	
	public void OnLotteryClick()
	{
		UIManager.CloseView("MenuView");
		UIManager.OpenView("LotteryView", "MenuView");
		// Relies on LotteryView.instance being assigned by the time OpenView returns.
		LotteryView.instance.SetFromPanel("MenuView");
	}
	
	[ContextMenu("显示上浮文字")]
	public void Test(){
		UIManager.instance.ShowAlertTip ("i am test\n你是谁");
	}
	
	public void PayForBuy(){
		// Passes TestSDKBuy as the purchase result callback for one ROLE item.
		SDKBuy.instance.ItemBuy ((int)ItemType.ROLE, 1, 1, TestSDKBuy);
	}
	
	public void TestSDKBuy(bool isSucceed){
		Debug.Log (DataItemCenter.GetItemCount((int)ItemType.ROLE));
	

		
		// The direct casts throw InvalidCastException if the data center returns a different type
		// for these ids.
		var role = ((DataEquipVO)DataCenter.GetDataRole (100)).level1Id;
		var level = (DataEquipLevelVO)DataCenter.GetDataRoleLevel (role);
		var price = level.price;
		
		
		var snowboard = ((DataEquipVO)DataCenter.GetDataSnowboard (960)).level1Id;
		var level1 = (DataEquipLevelVO)DataCenter.GetDataSnowboardLevel (snowboard);
		var price1 = level1.price;
		
		
		var array = DataCenter.GetPropBuyLevelList (803);
	}
	
	public void ShowLotteryCount()
	{
		// int.Parse throws if the stored string is not an integer. The count adds stored draws to
		// integer shares of currency: 1 stored, 300 diamonds and 5000 money gives 1 + 2 + 2 = 5.
		var count = int.Parse(PlayerPrefs.GetString("can_vip_lottery_today", "0"));
		var num = DataItemCenter.GetItemCount((int)ItemType.DIAMOND) / 140;
		var money = DataItemCenter.GetItemCount((int)ItemType.MONEY) / 2000;
		var showCount = num + money + count;
		if (showCount > 0)
		{
			redPoint.SetActive(false);
			numObj.SetActive(true);
			// Counts above 99 are capped in the label as "99+".
			if (showCount <= 99)
				numLable.text = showCount + "";
			else
				numLable.text = "99+";
		}
		else
		{
			// With no draws the red point shows instead of the number badge.
			redPoint.SetActive(true);
			numObj.SetActive(false);
		}
	}

	private void ShowTencentAD () {
		if (UILocalData.initTencentAD) {
			DortanorLog.Log("ShowTencentAD");
			// The flag is cleared before showing, so later menu starts in the same session skip
			// this ad.
			UILocalData.initTencentAD = false;
            SDKManager.instance.sdkInstance.ShowAD();
		}
	}

	private void ShowNotice (bool isShow) {
		DortanorLog.Log("ShowNotice");
        SDKManager.instance.sdkInstance.ShowInitBanner(isShow);
	}

	private void SDKInit () {
		ShowSDKView ();
		ShowTencentAD ();
		ShowNotice(true);
		InitMail ();
	}

	private void ShowSDKView () {
		// Each SDK button is optional; a null field leaves that button untouched.
		if (sdkMoreGame != null) {
			if (PaymentManager.instance.paymentSdk != null) {
				sdkMoreGame.SetActive(PaymentManager.instance.paymentSdk.haveMoreGame());
			}
			else {
				sdkMoreGame.SetActive(false);
			}
		}
		if (sdkService != null) {
			if (AldeniaManager.instance.aldeniaSDK != null) {
				sdkService.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
			}
			else {
				sdkService.SetActive(false);
			}
		}
		if (sdkActivity != null) {
			if (AldeniaManager.instance.aldeniaSDK != null) {
				sdkActivity.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
			}
			else {
				sdkActivity.SetActive(false);
			}
		}
		if (sdkLoginTencent != null) {
			if (GameDataManager.getCurrentChannel() == GameChannel.TENCENT || GameDataManager.getCurrentChannel() == GameChannel.TENCENT_CB) {
				// The Tencent login shows only on Tencent channels and only when the login switch
				// value is exactly 1.
				sdkLoginTencent.SetActive(GameDataManager.getVali(G_DataType.ACCOUNT_LOGIN_SWITCH, false) == 1);
			}
			else {
				sdkLoginTencent.SetActive(false);
			}
		}
		if (sdkLogin360 != null) {
			if (GameDataManager.getCurrentChannel() == GameChannel.INTEGRATION) {
				// Once UILocalData.login360 is set, the 360 button stays hidden; Hide360Login
				// hides it immediately.
				if (UILocalData.login360) {
					sdkLogin360.SetActive(false);
				}
				else {
					sdkLogin360.SetActive(true);
				}
			}
			else {
				sdkLogin360.SetActive(false);
			}
		}
		if (sdkPhone != null) {
			// Server parameters default to 0, so the phone and QB buttons stay hidden unless the
			// server sends 1.
			sdkPhone.SetActive(ServerData.GetIntParam("isOpenTelBtn", 0) == 1);
		}
		if (sdkQB != null) {
			if (AldeniaManager.instance.aldeniaSDK.isPPS()) {
				// The sprite swap happens regardless of visibility; other channels keep the
				// inspector sprite.
				SetButtonSprite(sdkQBBtn, sdkQBSpr, sdkQBSprPPS);
			}
			else if (AldeniaManager.instance.aldeniaSDK.is4399()) {
				SetButtonSprite(sdkQBBtn, sdkQBSpr, sdkQBSpr4399);
			}
			sdkQB.SetActive(ServerData.GetIntParam("isOpenRoleBtn", 0) == 1);
		}
	}
	
	public void Hide360Login () {
		if (sdkLogin360 != null) {
			sdkLogin360.SetActive(false);
		}
	}

	private void InitMail () {
		// The listener is added before the request, so a count event raised in response can be
		// received.
		GameEventDispatcher.addListener("OnMailCountChangeEvent", OnEmailChanged);
		AldeniaManager.instance.aldeniaSDK.GetNeverReadMailNum ();
	}

	private void OnEmailChanged (object sender, GameEvent evt) {
		if (sdkMailLogo != null) {
			var ev = (OnMailCountChangeEvent)evt;
			DortanorLog.Log("EmailCount", ev.curCount);
			// A zero or negative count hides the mail badge and leaves the old number in the
			// label.
			if (ev.curCount > 0) {
				sdkMailLogo.SetActive(true);
				sdkMailNum.text = ev.curCount.ToString();
			}
			else {
				sdkMailLogo.SetActive(false);
			}
		}
	}

	public void OnSDKEmailClick () {
		DortanorLog.Log("OnSDKEmailClick");
		AldeniaManager.instance.aldeniaSDK.showMailDialogT ("normal");
	}

	/// <summary>
	/// All four button states get the same sprite, so the button keeps the same look when hovered,
	/// pressed or disabled.
	/// </summary>
	private void SetButtonSprite (UIButton button, UISprite sprite, string spriteName) {
		button.normalSprite = spriteName;
		button.disabledSprite = spriteName;
		button.hoverSprite = spriteName;
		button.pressedSprite = spriteName;
		sprite.spriteName = spriteName;
	}

	public void OnSDKTencentLogin () {
		DortanorLog.Log("OnSDKTencentLogin");
        // Both login buttons call the same SDK Login method.
        SDKManager.instance.sdkInstance.Login();
	}

	public void OnSDK360Login () {
		DortanorLog.Log("OnSDK360Login");
        SDKManager.instance.sdkInstance.Login();
	}

	public void OnSDKQBClick () {
		DortanorLog.Log("OnSDKQBClick");
		// These three buttons share openOldRank and differ only in the second argument: "role",
		// "normal" or "phoneFare".
		AldeniaManager.instance.aldeniaSDK.openOldRank ("", "role");
	}

	public void OnSDKActivityClick () {
		DortanorLog.Log("OnSDKActivityClick");
		AldeniaManager.instance.aldeniaSDK.openOldRank ("", "normal");
	}
	
	public void OnSDKPhoneClick () {
		DortanorLog.Log("OnSDKPhoneClick");
		AldeniaManager.instance.aldeniaSDK.openOldRank ("", "phoneFare");
	}

	public void OnSDKKefu () {
		DortanorLog.Log("OnSDKKefu");
		AldeniaManager.instance.aldeniaSDK.openKefu ();
	}

	public void OnSDKMoreGame () {
		DortanorLog.Log("OnSDKMoreGame");
		PaymentManager.instance.paymentSdk.startMoreGame ();
	}
}

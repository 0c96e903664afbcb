/*
 * Builds an on-screen talk panel from a stream of push records, one record per StartTalk call.
 * Most records either create a child object under the panel (sprite, label, button, particle, or a
 * copy of a live game control) or append one value to a set of parallel lists that are matched by
 * index. An "over" record whose text is not "关闭" lays everything out through OpenTalkPanel and
 * MakeTalkPanel, using the position configuration that talkPanel.panelPosition selects, and then
 * clears the lists so the next batch starts empty. EndTalk destroys the backdrop and the panel and
 * resets the flags; only EndTalk goes on to PushManager.NextPush.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;

public class TalkSystem
{
	/// <summary>
	/// Created lazily on first read of instance; the public setter lets outside code replace or
	/// null it, and the next read then builds a fresh one.
	/// </summary>
	private static TalkSystem _instance = null;
	public static TalkSystem instance{
		get{
			if( _instance == null){
				_instance = new TalkSystem();
			}
			return _instance;
		}
		set{
			_instance = value;
		}
	}

	/// <summary>
	/// Null whenever no panel is open; StartTalk opens one on demand and CloseTalkPanel sets it
	/// back to null.
	/// </summary>
	public TalkPanel talkPanel = null;
	/// <summary>
	/// Set by a stop record and reset to false only by the EndTalk methods.
	/// </summary>
	public bool isStop = false;
	public float touchTime = -1f;
	public bool isHandOpen = false;
	/// <summary>
	/// 1 means sprites added afterwards are mirrored horizontally; CheckDirection sets it for the
	/// three right-hand positions and only ClearTalkPanel resets it to 0.
	/// </summary>
	private int isSpriteRoll = 0;
	/// <summary>
	/// The single backdrop instance; CreatBackGround returns early while this is non-null.
	/// </summary>
	private GameObject blackGround = null;

	//通用按钮
	private List<UIButton> panelCommonButton = new List<UIButton>();
	/// <summary>
	/// Matched by index with panelCommonButton: MakeCommonButton reads entry i of the position,
	/// text and delegate lists for button i, so each button needs one entry in each of them.
	/// </summary>
	private List<Vector3> panelCommonButtonPos = new List<Vector3>();
	private List<string> panelCommonButtonSpriteName = new List<string>();
	private List<string> panelCommonButtonText = new List<string>();
	private List<int> panelCommonHeight = new List<int>();
	private List<int> panelCommonLength = new List<int>();
	private List<bool> isPanelCommonButtonRoll = new List<bool>();
	private List<EventDelegate> panelEventDelegate = new List<EventDelegate>();

	//面板内容
	private List<UIButton> panelButtonList = new List<UIButton>();
	private List<UISprite> panelSpriteList = new List<UISprite>();
	/// <summary>
	/// Sprite tween data, indexed like panelSpriteList; once any start position exists,
	/// CheckSpritePosition reads entry i of all four lists for every sprite.
	/// </summary>
	private List<Vector3> panelSpriteTwpStartPos = new List<Vector3>();
	private List<Vector3> panelSpriteTwpEndPos = new List<Vector3>();
	private List<float> panelSpriteTwpDuation = new List<float>();
	private List<int> panelSpriteTwpAnimationCurve = new List<int>();
	private List<UILabel> panelLableList = new List<UILabel>();
	private List<ParticleSystem> panelParticleList = new List<ParticleSystem>();
	/// <summary>
	/// Copies of live game controls and the world positions of their originals, matched by index.
	/// </summary>
	private List<Transform> panelUpKeyList = new List<Transform>();
	private List<Vector3> panelUpKeyPosList = new List<Vector3>();
	public string roleName = "";

	//获取数据
	public void DealDate(){

	}

	//开始聊天
	public void StartTalk(DataPushVO _dataPushVO){
		// Opens the panel on the first record after a close. Each case either builds something now
		// or stores a value that is only used when an "over" record triggers layout.
		GameObject talkObj;
		if( talkPanel == null ){
			talkObj = UIManager.OpenView("TalkPanel","None");
			talkPanel = talkObj.GetComponent<TalkPanel>();
		}
		switch(_dataPushVO.actionType){
		case DataPushActionType.direction:
			// Stores the 0-8 grid index that every later layout step uses to pick its row of
			// talkPanel.panelPositionVO.
			talkPanel.panelPosition = CheckDirection(_dataPushVO.action1);
			break;
		case DataPushActionType.image:
			AddSprite(talkPanel.selfTrans,talkPanel.panelSprite.gameObject,_dataPushVO.action1);
			break;
		case DataPushActionType.text:
			AddLable(talkPanel.selfTrans,talkPanel.panelLable.gameObject,_dataPushVO.action1);
			break;
		case DataPushActionType.button:
			// Any panel holding a button no longer closes on its own.
			AddButton(talkPanel.selfTrans,talkPanel.panelButton.gameObject,_dataPushVO.action1);
			//取消自动关闭
			talkPanel.StopAutoClose();
			break;
		case DataPushActionType.particle:
			AddParticle(talkPanel.selfTrans,_dataPushVO.action1);
			break;
		case DataPushActionType.stop:
			isStop=true;
			talkPanel.StopAutoClose();
			break;
		case DataPushActionType.over:
			// "关闭" ends the talk and moves on to the next push. Any other text shows the panel
			// built so far and then clears the stored references, so records that follow start a
			// new set of content.
			if(_dataPushVO.action1 == "关闭"){
				EndTalk();
			}else{
				OpenTalkPanel();
				ClearTalkPanel();
			}
			break;
		case DataPushActionType.upKey:
			// Each known action text names one live control to copy onto the panel. For unknown
			// text upObj stays null and no copy is made.
			GameObject upObj=null;
			switch(_dataPushVO.action1){
			case "左按钮":
				upObj = GameView.instance.pushActiveLeftBtn;
				break;
			case "右按钮":
				upObj = GameView.instance.pushActiveRightBtn;
				break;
			case "攻击按钮":
				GameView.instance.SetAttackAllowTween(true);
				upObj = GameView.instance.pushActiveAttackBtn;
				break;
			case "加速按钮":
				upObj = GameView.instance.speedupItemObj;
				break;
			case "暂停界面继续游戏按钮":
				upObj = PauseView.instance.onContinueOBJ;
				break;
			case "暂停界面自动转弯按钮":
				upObj = PauseView.instance.buttonOnRoadRotationObj;
				break;
			case "暂停按钮":
				upObj = GameView.instance.pauseButtonObj;
				break;
			}
			if(upObj!=null)SetUpKey(talkPanel.transform,upObj);

			break;
		case DataPushActionType.hand:
			// ShowHand reads the lists as they are right now, so the copied key or button it
			// should point at has to come before the hand record within the same batch.
			isHandOpen = true;

			ShowHand();
			break;
		case DataPushActionType.name:
			SetRoleName(_dataPushVO.action1);
			break;
		case DataPushActionType.addBubble:
			// Invariant culture makes the decimal point a period whatever the device locale is;
			// float.Parse and int.Parse throw on text they cannot parse.
			Vector3 bbp = new Vector3(float.Parse(_dataPushVO.action1, CultureInfo.InvariantCulture),float.Parse(_dataPushVO.action2, CultureInfo.InvariantCulture),0);
			AddBuddlePos(bbp);
			break;
		case DataPushActionType.bubbleLength:
			SetBuddleLength(int.Parse(_dataPushVO.action1));
			break;
		case DataPushActionType.bubbleText:
			AddBubbleText(_dataPushVO.action1);
			break;
		case DataPushActionType.bubbleDirection:
			// The strings "左", "右", "上", "下" and "双向" map to 0-4. Any other text stays -1, which
			// MakeOneBuddle draws like right or up, without a flip.
			int ddct = -1;
			if(_dataPushVO.action1 == "左"){
				ddct = 0;
			}else if(_dataPushVO.action1 == "右"){
				ddct = 1;
			}else if(_dataPushVO.action1 == "上"){
				ddct = 2;
			}else if(_dataPushVO.action1 == "下"){
				ddct = 3;
			}else if(_dataPushVO.action1 == "双向"){
				ddct = 4;
			}
			AddBubbleDirction(ddct);
			break;

		case DataPushActionType.pcButtonText:
			AddPanelCommonButtonText(_dataPushVO.action1);
			break;
		case DataPushActionType.pcButtonPos:
			Vector3 cbp = new Vector3(float.Parse(_dataPushVO.action1, CultureInfo.InvariantCulture),float.Parse(_dataPushVO.action2, CultureInfo.InvariantCulture),0);
			AddPanelCommonButtonPos(cbp);
			break;
		case DataPushActionType.pcButtonHeight:
			break;
		case DataPushActionType.pcButtonLength:
			break;
		case DataPushActionType.pcButtonFunction:
			// This record completes a common button: it binds the handler, creates the button, and
			// appends to both lists at the same index. The text and position records for that
			// button fill the matching indices.
			SetButtonEvent(_dataPushVO.action1);
			AddPanelCommonButton(talkPanel.selfTrans,talkPanel.commonButton);
			talkPanel.StopAutoClose();
			break;

		case DataPushActionType.twpDuation:
			// Each tween record appends to its own list, so the nth record of each kind belongs to
			// the nth sprite.
			AddSpriteTwDuation(float.Parse(_dataPushVO.action1, CultureInfo.InvariantCulture));
			break;
		case DataPushActionType.twpStart:
			AddSpriteTwStartPosition(float.Parse(_dataPushVO.action1, CultureInfo.InvariantCulture),float.Parse(_dataPushVO.action2, CultureInfo.InvariantCulture));
			break;
		case DataPushActionType.twpEnd:
			AddSpriteTwEndPosition(float.Parse(_dataPushVO.action1, CultureInfo.InvariantCulture),float.Parse(_dataPushVO.action2, CultureInfo.InvariantCulture));
			break;
		case DataPushActionType.twpAnimationCurve:
			AddSpriteTwAnimationCurve(int.Parse(_dataPushVO.action1));
			break;
		}
	}

//------------------面版方向-----------------------

	//检查方向
	private int CheckDirection(string _dir){
		// Maps the nine position strings to 0-8, row by row over a 3x3 grid. An unrecognised
		// string returns -1. The right-hand column (2, 5, 8) also turns on sprite mirroring.
		switch(_dir){
		case "左上":
			return 0;
		case "上":
			return 1;
		case "右上":
			isSpriteRoll = 1;
			return 2;
		case "左":
			return 3;
		case "中":
			return 4;
		case "右":
			isSpriteRoll = 1;
			return 5;
		case "左下":
			return 6;
		case "下":
			return 7;
		case "右下":
			isSpriteRoll = 1;
			return 8;
		}
		return -1;
	}
	
//------------------黑色背景-----------------------

//创造半透明黑色背景
	private void CreatBackGround(){
		// Keeps it to one backdrop per talk. It is parented to the panel's parent, not to
		// selfTrans, so it does not move with the panel.
		if(blackGround != null)return;
		GameObject bgObj;
		bgObj = (GameObject)GameObject.Instantiate(talkPanel.blackGround);
		bgObj.transform.parent = talkPanel.transform.parent;
		bgObj.transform.localScale = Vector3.one;
		bgObj.transform.localPosition = Vector3.zero;
		// Depth 59 is numerically just below the panel buttons, which start at 60.
		bgObj.GetComponent<UISprite>().depth = 59;
		bgObj.SetActive(true);
		blackGround = bgObj;
	}
	//销毁半透明黑色背景
	private void DestoryBlackBackGround(){
		if(blackGround!=null){
			GameObject.Destroy(blackGround);
		}
		// Clearing the reference lets a later CreatBackGround build a new backdrop.
		blackGround = null;
	}
	
//----------------------面板------------------------

	//面板开启
	private void OpenTalkPanel(){
		// The panel is positioned before MakeTalkPanel runs and is activated only after its
		// contents are laid out; PanelStart comes last.
		CreatBackGround();		
		talkPanel.selfTrans.localPosition = talkPanel.panelPositionVO[talkPanel.panelPosition].selfPosition;//配置面板位置
		MakeTalkPanel();//制作面板
		ShowTalkPanel();//提示面板
		talkPanel.PanelStart();
	}
	//提示面板
	private void ShowTalkPanel(){
		talkPanel.selfTrans.gameObject.SetActive(true);

	}
	//面板结束
	public void EndTalk(){
		// Same reset as EndTalkWithOutPush, followed by a request for the next push.
		isHandOpen=false;
		touchTime=-1;
		isStop = false;
		DestoryBlackBackGround();
		CloseTalkPanel();
		PushManager.NextPush();
	}
	public void EndTalkWithOutPush(){
		isHandOpen=false;
		touchTime=-1;
		isStop = false;
		DestoryBlackBackGround();
		CloseTalkPanel();
	}

	//清理为下次做准备工作
	private void ClearTalkPanel(){
		// Only the references are cleared; the objects already instantiated stay as children of
		// the panel until it is closed.
		panelButtonList.Clear();
		ClearSprite();
		panelLableList.Clear();
		panelParticleList.Clear();
		panelUpKeyList.Clear();
		panelUpKeyPosList.Clear();
		ClearBuddle();
		ClearCommonButton();
		roleName = "";
		isSpriteRoll = 0;
	}
	//销毁面板
	private void CloseTalkPanel(){
		// Nulling talkPanel makes the next StartTalk open a fresh view through UIManager.
		if(talkPanel!=null)UIManager.CloseView("TalkPanel");
		talkPanel = null;
	}

	//制作面板
	private void MakeTalkPanel(){
		//*****************按钮******************
		//按钮摆放位置
		CheckButtonPosition();
		//**********************************************

		//***************贴图**************************

		//贴图摆放位置
		CheckSpritePosition();
		//设置贴图完美
		SetSpritePerfact();
		//**********************************************

		//***************Label**************************
		
		//Lable摆放位置
		CheckLablePosition();
		//**********************************************

		//***************Particle**************************
		
		//粒子摆放位置
		CheckParticlePosition();
		//**********************************************
		
		//***************键盘选择框**************************
		
		//键盘摆放位置
		CheckUpKeyPosition();

		//按键显示
		ShowUpKeyButton();
		
		//**********************************************

		MakeCommonButton ();

		//设置父类位置
		SetTalkPanel();
		
		//设置游戏名字位置
		SetNamePosition();
		
		//重新编排文字
		RebuildText();
		
		//设置箭头位置
		SetTrianglePosition();

		//做泡泡
		MakeBuddle();
	}

	//位置修改方法(参数:需要修改的物体列表；配置文件)
	private void CheckPosition(List<Transform> _transList,TalkPanelAttVO[] _posList){
		// The item count chooses the configuration row: with 2 labels, i is 1, so they are placed
		// at _posList[1].pos[0] and pos[1]. An empty list returns at once.
		int i = _transList.Count-1;
		if(i==-1)return;
		for(int n=0;n<_transList.Count;n++){	
			_transList[n].localPosition = _posList[i].pos[n];
		}
	}

	//重设物体
	private void ResetObj(Transform _parent, GameObject _obj){
		// Reparents, then zeroes the local position and sets unit scale, so each copy starts at
		// the parent's origin whatever the prefab carried.
		_obj.transform.parent = _parent;
		_obj.transform.localPosition = Vector3.zero;
		_obj.transform.localScale = Vector3.one;
	}

	//添加通用按钮
	private void AddPanelCommonButton(Transform _parent, GameObject _uiButton){
		GameObject pcButtonObj;
		// Clones the panel's commonButton template; it is placed only later, by MakeCommonButton.
		pcButtonObj = (GameObject)GameObject.Instantiate(_uiButton);
		ResetObj(_parent,pcButtonObj);
		UIButton pcButton = pcButtonObj.GetComponent<UIButton>();
		panelCommonButton.Add(pcButton);

	}
	//添加通用按钮位置
	private void AddPanelCommonButtonPos(Vector3 _LocalPos){
		panelCommonButtonPos.Add(_LocalPos);
	}
	//添加通用按钮贴图
	private void AddPanelCommonButtonSpriteName(string _spriteName){
		if(_spriteName == null || _spriteName == ""){
			panelCommonButtonSpriteName.Add("");
		}else{
			panelCommonButtonSpriteName.Add(_spriteName);
		}
	}
	//添加通用按钮文字
	private void AddPanelCommonButtonText(string _text){
		panelCommonButtonText.Add(_text);
	}
	//添加通用按钮高
	private void AddPanelCommonButtonHeight(int _height){
		panelCommonHeight.Add(_height);
	}
	//添加通用按钮宽
	private void AddPanelCommonButtonLength(int _length){
		panelCommonLength.Add(_length);
	}
	//添加是否需要缩放
	private void AddisPanelCommonButtonRoll(bool _isRoll){
		isPanelCommonButtonRoll.Add(_isRoll);
	}
	//设置按钮功能
	private void SetButtonEvent(string _funcName){
		EventDelegate eventDelegate = new EventDelegate();
		// Binds the click to the method named _funcName on talkPanel through NGUI's EventDelegate,
		// so the name must match a method on that component.
		eventDelegate.Set(talkPanel,_funcName);
		panelEventDelegate.Add(eventDelegate);
	}
	//初始化一组按钮
	private void MakeOneCommonButton(UIButton _button, Vector3 _pos,string _buttonText, EventDelegate _event){
		// Places the button, writes its text into the last UILabel child found, and appends the
		// stored click delegate. The one exact coloured text "[FFFF00]接受帮助[-]" also fills in the
		// price label.
		Transform buttonTrans = _button.transform;
		buttonTrans.localPosition = _pos;
		UILabel textLable = null;
		for(int i=0;i<buttonTrans.childCount;i++){
			if(buttonTrans.GetChild(i).gameObject.GetComponent<UILabel>()!=null){
				textLable = buttonTrans.GetChild(i).gameObject.GetComponent<UILabel>();
			}
		}
		if(textLable != null)textLable.text = _buttonText;
		Debug.Log ("接受帮助");
		if(_buttonText == "[FFFF00]接受帮助[-]") {
			Debug.Log ("接受帮助进来了");
			CheckShowAdvanceLable();
		}
		_button.onClick.Add(_event);
	}

	
	private void CheckShowAdvanceLable()
	{	
		// Reads the item from PushPanel and checks its tags in order: avatar, snowboard, weapon.
		// The first match takes the price field of the item's level-1 entry as a pay-config id. An
		// item with none of these tags leaves the label untouched.
		int itemId = PushPanel.instance.itemId;
		
		int endTime;
		if(DataItemCenter.CheckItemTag(itemId, "avatar"))
		{
			endTime = DataCenter.GetDataRoleLevel(DataCenter.GetDataRole(itemId).level1Id).price;
			CheckPayType(endTime);
		}
		else if(DataItemCenter.CheckItemTag(itemId, "snowboard"))
		{
			endTime = DataCenter.GetDataSnowboardLevel(DataCenter.GetDataSnowboard(itemId).level1Id).price;
			CheckPayType(endTime);
		}
		else if(DataItemCenter.CheckItemTag(itemId, "weapon"))
		{
			endTime = DataCenter.GetDataWeaponLevel(DataCenter.GetDataWeapon(itemId).level1Id).price;
			CheckPayType(endTime);
		}
	}
	
	
	//判断支付类型
	private void CheckPayType(int _priceId){
		// Shows the first positive price in the order coin, diamond, fragment, money. If all four
		// are zero, pushBuyLable is left as it was.
		PayConfigItem payItem = PayConfigManager.getPayConfig(_priceId);
		if(payItem.priceInCoin>0){
			UILocalData.SetButtonAdvanceTxt(talkPanel.pushBuyLable, payItem.priceInCoin, "购买需要{0}金币", true);
		}else if(payItem.priceInDiamond >0){
			UILocalData.SetButtonAdvanceTxt(talkPanel.pushBuyLable, payItem.priceInDiamond, "购买需要{0}钻石", true);
		}else if(payItem.priceInFragment>0){
			UILocalData.SetButtonAdvanceTxt(talkPanel.pushBuyLable, payItem.priceInFragment, "购买需要{0}碎片", true);
		}else if(payItem.priceInMoney >0){
			UILocalData.SetButtonAdvanceTxt(talkPanel.pushBuyLable, payItem.priceInMoney, "购买需要{0}元", true);
		}
	}
	
	//制作无限按钮
	private void MakeCommonButton(){
		// Runs once per created button; the position, text and delegate lists must hold at least
		// as many entries.
		for(int i=0;i<panelCommonButton.Count;i++){
			UIButton button = panelCommonButton[i];
			Vector3 pos = panelCommonButtonPos[i];
			string text = panelCommonButtonText[i];
			EventDelegate delegateEvent = panelEventDelegate[i];
			MakeOneCommonButton(button,pos,text,delegateEvent);
		}
	}

	//清理无限按钮
	private void ClearCommonButton(){
		// Resets every common-button list together so the index matching holds for the next batch.
		panelCommonButton.Clear();
		panelCommonButtonPos.Clear();
		panelCommonButtonSpriteName.Clear();
		panelCommonButtonText.Clear();
		panelCommonHeight.Clear();
		panelCommonLength.Clear();
		isPanelCommonButtonRoll.Clear();
		panelEventDelegate.Clear();
	}

	//添加技能按钮
	private void AddButton(Transform _parent, GameObject _uiButton, string _name){
		GameObject itemObj;
		itemObj = (GameObject)GameObject.Instantiate(_uiButton);
		ResetObj(_parent,itemObj);
		UIButton result = itemObj.GetComponent<UIButton>();
		// The sprite name goes onto the tweenTarget's UISprite, and normalSprite is set to the
		// same name so the button's normal state keeps showing it. MakePixelPerfect then sizes it
		// to the sprite.
		result.tweenTarget.gameObject.GetComponent<UISprite>().spriteName = _name;
		result.normalSprite=result.tweenTarget.gameObject.GetComponent<UISprite>().spriteName;
		result.tweenTarget.gameObject.GetComponent<UISprite>().MakePixelPerfect();
		panelButtonList.Add(itemObj.GetComponent<UIButton>());
	}
    
    //检查按钮位置
	private void CheckButtonPosition(){
		List<Transform> totalList = new List<Transform>();
		//面板
		for(int i=0; i<panelButtonList.Count; i++){
			// Depth 60+i keeps later buttons drawn above earlier ones.
			panelButtonList[i].tweenTarget.gameObject.GetComponent<UISprite>().depth=60+i;
			totalList.Add(panelButtonList[i].transform);
		}
		
		//调整位置
		CheckPosition(totalList,talkPanel.panelPositionVO[talkPanel.panelPosition].buttonPos);//摆放按钮
	}

//-------------------------贴图-------------------

	//添加贴图
	private void AddSprite(Transform _parent, GameObject _uiSprite, string _name){
		GameObject itemObj;
		itemObj = (GameObject)GameObject.Instantiate(_uiSprite);
		ResetObj(_parent,itemObj);
		itemObj.GetComponent<UISprite>().spriteName = _name;
		// Negating the x scale mirrors the sprite. This applies only to sprites created after a
		// right-side direction record.
		if(isSpriteRoll==1)itemObj.transform.localScale = new Vector3(itemObj.transform.localScale.x*-1,
		                                                              itemObj.transform.localScale.y,
		                                                              itemObj.transform.localScale.z);
		panelSpriteList.Add(itemObj.GetComponent<UISprite>());
	}
	
	//添加动画
	private void AddSpriteTWP(GameObject _uiSprite,Vector3 _startPos,Vector3 _endPos,AnimationCurve _animationCurve,float _duation){
		TweenPosition animationTween = _uiSprite.AddComponent<TweenPosition>();
		animationTween.from = _startPos;
		animationTween.to = _endPos;
		// ignoreTimeScale lets the tween run even while the game's time scale is zero.
		// ResetToBeginning puts the sprite at the from position before it plays once.
		animationTween.ignoreTimeScale = true;
		animationTween.style=UITweener.Style.Once;
		animationTween.animationCurve = _animationCurve;
		animationTween.duration = _duation;
		animationTween.ResetToBeginning();
		animationTween.PlayForward();
	}
	//添加动画时间
	private void AddSpriteTwDuation(float _duation){
		panelSpriteTwpDuation.Add(_duation);
	}
	//添加动画起始坐标
	private void AddSpriteTwStartPosition(float _x,float _y){
		Vector3 startPos = new Vector3(_x,_y,0);
		panelSpriteTwpStartPos.Add(startPos);
	}
	//添加动画终止坐标
	private void AddSpriteTwEndPosition(float _x,float _y){
		Vector3 endPos = new Vector3(_x,_y,0);
		panelSpriteTwpEndPos.Add(endPos);
	}
	//添加动画类型
	private void AddSpriteTwAnimationCurve(int _index){

		panelSpriteTwpAnimationCurve.Add(_index);
	}
    
    //检查贴图位置
	private void CheckSpritePosition(){
		List<Transform> totalList = new List<Transform>();
		//面板
		for(int i=0; i<panelSpriteList.Count; i++){
			// Sprites get depths 30, 31, and so on in the order they were added.
			panelSpriteList[i].depth=30+i;
			totalList.Add(panelSpriteList[i].transform);
			// When any tween data is present, every sprite is animated from its own start to end
			// position, and the configured layout further down is skipped. The curve index selects
			// an entry of talkPanel.animationCurveVO.
			if(panelSpriteTwpStartPos.Count>0){
				Debug.Log(talkPanel.animationCurveVO.Length);
				AddSpriteTWP(panelSpriteList[i].gameObject,panelSpriteTwpStartPos[i],panelSpriteTwpEndPos[i],talkPanel.animationCurveVO[panelSpriteTwpAnimationCurve[i]].animationCurve,panelSpriteTwpDuation[i]);
			}
		}
		
		//调整位置
		if(panelSpriteTwpStartPos.Count==0)CheckPosition(totalList,talkPanel.panelPositionVO[talkPanel.panelPosition].spritePos);//摆放贴图
	}
    
	//贴图贴图完美
	private void SetSpritePerfact(){
		for(int i=0; i<panelSpriteList.Count; i++){
			// Runs after positioning and resizes each sprite to its source pixel size.
			panelSpriteList[i].MakePixelPerfect();
		}
		
	}

	private void ClearSprite(){
		// Clears the sprite references together with all four tween lists so they stay aligned for
		// the next batch.
		panelSpriteList.Clear();
		panelSpriteTwpStartPos.Clear();
		panelSpriteTwpEndPos.Clear();
		panelSpriteTwpDuation.Clear();
		panelSpriteTwpAnimationCurve.Clear();
	}
	//---------------------Lable--------------------

	//添加Lable
	private void AddLable(Transform _parent, GameObject _uiLable, string _text){
		GameObject itemObj;
		itemObj = (GameObject)GameObject.Instantiate(_uiLable);
		ResetObj(_parent,itemObj);
		itemObj.GetComponent<UILabel>().text = _text;
		panelLableList.Add (itemObj.GetComponent<UILabel>());
	}
	
	//检查Lable位置
	private void CheckLablePosition(){
		//得到总列表
		List<Transform> totalList = new List<Transform>();
		//面板
		for(int i=0; i<panelLableList.Count; i++){
			// Labels are left-aligned and get depths 20+i.
			panelLableList[i].alignment=NGUIText.Alignment.Left;
			panelLableList[i].depth=20+i;
			totalList.Add(panelLableList[i].transform);
		}
		
		//调整位置
		CheckPosition(totalList,talkPanel.panelPositionVO[talkPanel.panelPosition].lablePos);//摆放Lable
	}
	//重新编排文字
	private void RebuildText(){
		//创建文字储存
		CreatTalkPanelContentSpace();
		//文字记录
		TalkRecordText ();
		//文字隐藏
		HideText ();
	}
	//创建创建文字储存
	private void CreatTalkPanelContentSpace(){
		// The arrays are sized to the label count, so a panel with no labels gets empty arrays.
		talkPanel.textContent = new string[panelLableList.Count];
		talkPanel.textContentLable = new UILabel[panelLableList.Count];
		for(int i=0;i<panelLableList.Count;i++){
			talkPanel.textContentLable[i] = panelLableList[i];
		}
	}
	//文字记录
	private void TalkRecordText(){
		//记录文字
		for(int i=0;i<panelLableList.Count;i++){
			// Each label's text is copied into talkPanel.textContent before HideText blanks the
			// label itself.
			talkPanel.textContent[i] = panelLableList[i].text;
		}
	}
	private void HideText(){
		//清空文字
		for(int i=0;i<panelLableList.Count;i++){
			panelLableList[i].text = "";
		}
	}

	//--------------------Particle-------------------

	//添加特效
	private void AddParticle(Transform _parent, string _name){
		GameObject itemObj;
		// Loads the prefab from Resources under "UI/" plus the record's name.
		itemObj = (GameObject)GameObject.Instantiate( (GameObject)Resources.Load("UI/"+_name));
		ResetObj(_parent,itemObj);
		panelParticleList.Add(itemObj.GetComponent<ParticleSystem>());
	}

	//检查特效位置
	private void CheckParticlePosition(){
		//得到总列表
		List<Transform> totalList = new List<Transform>();
		//面板
		for(int i=0; i<panelParticleList.Count; i++){
			// The panel's own particle list is handed each new particle.
			talkPanel.panelParticle.Add(panelParticleList[i]);
			totalList.Add(panelParticleList[i].transform);
		}
		
		//调整位置
		CheckPosition(totalList,talkPanel.panelPositionVO[talkPanel.panelPosition].particlePos);//摆放粒子
	}
	
	//------------------补丁--------------------
	//添加按键
	private void AddUpKey(Transform _parent, GameObject _upKey){
		GameObject itemObj;
		itemObj = (GameObject)GameObject.Instantiate(_upKey);
		// Parented to talkPanel.transform rather than selfTrans; it gets the same reset as
		// ResetObj.
		itemObj.transform.parent = _parent;
		itemObj.transform.localPosition = Vector3.zero;
		itemObj.transform.localScale = Vector3.one;
		panelUpKeyList.Add(itemObj.transform);
	}
	//添加按键位置
	private void SetUpKey(Transform _parent, GameObject _upKey){
		AddUpKey(_parent, _upKey);
		// Stores the original control's world position, not its local one, so CheckUpKeyPosition
		// can set the copy onto it whatever the parents' offsets are.
		panelUpKeyPosList.Add(_upKey.transform.position);
	}
	//检查键盘位置
	private void CheckUpKeyPosition(){
		for(int i=0; i<panelUpKeyList.Count; i++){
			// Sets the world position so each copy lands exactly over its original on screen.
			panelUpKeyList[i].transform.position = panelUpKeyPosList[i];
		}
	}
	//键盘显示
	private void ShowUpKeyButton(){
		for(int i=0;i<panelUpKeyList.Count;i++){
			panelUpKeyList[i].gameObject.SetActive(true);
		}
	}

	//--------------------手-------------------
	//给手确定位置
	private void CheckHandPosition(GameObject _obj){
		// Sets the object that talkPanel.touchPointOnObj points at.
		talkPanel.touchPointOnObj = _obj;
	}

	//显示手
	private void ShowHand( ){
		// Points at the first copied key if there is one, otherwise at the first panel button;
		// with neither, nothing is set.
		if(panelUpKeyList.Count>0)CheckHandPosition(panelUpKeyList[0].gameObject);
		else if(panelButtonList.Count>0)CheckHandPosition(panelButtonList[0].gameObject);
	}

	//设置对话框
	private void AddTweenPosition(){
		// Slides selfTrans from the configured tweenStart to selfPosition over talkPanel.moveTime.
		// ResetToBeginning moves the panel to the start point without playing the tween.
		TweenPosition talkPanelPositionTween =  talkPanel.selfTrans.gameObject.AddComponent<TweenPosition>();
		talkPanelPositionTween.from = talkPanel.panelPositionVO[talkPanel.panelPosition].tweenStart;
		talkPanelPositionTween.to = talkPanel.panelPositionVO[talkPanel.panelPosition].selfPosition;
		talkPanelPositionTween.duration =talkPanel.moveTime;
		talkPanelPositionTween.ResetToBeginning();
	}

	private void CheckTweenPosition(){
		// GetComponent finds no TweenPosition unless AddTweenPosition has run first.
		talkPanel.selfTrans.gameObject.GetComponent<TweenPosition>().PlayForward();
	}

	//设置名字
	public void SetRoleName(string _name){
		roleName = _name;
	}

	//设置聊天父类
	public void SetTalkPanel(){
		// Writes the name stored by the last name record; ClearTalkPanel resets it to an empty
		// string.
		talkPanel.nameLable.text = roleName;

	}

	//设置名字位置
	public void SetNamePosition(){
		// Moves the label's parent, so whatever sits under that parent moves along with the name.
		talkPanel.nameLable.transform.parent.transform.localPosition = talkPanel.panelPositionVO[talkPanel.panelPosition].namePos;
	}

	//设置小箭头位置
	public void SetTrianglePosition(){
		talkPanel.triangle.transform.localPosition = talkPanel.panelPositionVO[talkPanel.panelPosition].trianglePos;
	}

	//---------------气泡-------------------
	//存储气泡文字
	List<string> bubbleText = new List<string>();
	//存储气泡的label,sprite
	List<UILabel> bubbleLable = new List<UILabel>();
	/// <summary>
	/// Bubble data lists, matched by index: MakeBuddle reads entry i of the text, direction, length
	/// and position lists for bubble i.
	/// </summary>
	List<int> bubbleDirction = new List<int>();
	List<UISprite> bubbleBackSprite = new List<UISprite>();
	//存储长度，位置
	List<Vector3> bubblePos = new List<Vector3>();
	List<int> bubbleLength = new List<int>();

	//增加
	private void AddBubbleText(string _str){
		bubbleText.Add(_str);
	}
	//增加气泡Label，及sprite
	private void AddBubbleLable(){
		// Clones the template label and resets it under selfTrans at the origin with unit scale.
		GameObject newBubble = GameObject.Instantiate(talkPanel.bubbleLable.gameObject) as GameObject;
		SetBubbleTrans(newBubble.transform);
		//添加组件，返回气泡列表；
		bubbleLable.Add(newBubble.GetComponent<UILabel>());
	}
	//增加气泡Lable，及sprite
	private void AddBubbleSprite(){
		// Each background sprite is created right after its label, so both lists grow together.
		GameObject newBubble = GameObject.Instantiate(talkPanel.bubbleSprite.gameObject) as GameObject;
		SetBubbleTrans(newBubble.transform);
		bubbleBackSprite.Add(newBubble.GetComponent<UISprite>());
	}
	//增加方向（上下左右）
	private void AddBubbleDirction(int _diction){
		bubbleDirction.Add(_diction);
	}
	//增加位置
	private void AddBuddlePos(Vector3 _pos){
		bubblePos.Add(_pos);
	}
	//气泡parent，Transition等一致处理；
	private void SetBubbleTrans(Transform _trans){
		_trans.parent = talkPanel.selfTrans;
		_trans.localScale = Vector3.one;
		_trans.localPosition = Vector3.zero;
	}
	//增加长度(一般是最大长度，最少长度)
	private void SetBuddleLength(int _length){
		bubbleLength.Add(_length);
	}
	//制作一组
	private void MakeOneBuddle(string _text,UILabel _lable,UISprite _sprite,int _diction, Vector3 _pos,int _length,int depth){
		//设置文字及长度
		_lable.width = _length;
		// The label is given the requested width; its background is wider by buddleBackMargins.
		// For example, a length of 200 with margins of 40 gives a 240-wide sprite.
		_lable.text = _text;
		//摆放位置
		_lable.transform.localPosition = _pos;
		//层级
		_lable.depth = 100+depth;
		//坐落位置
		_sprite.width = _length+talkPanel.buddleBackMargins;
		_sprite.transform.localPosition = _pos;
		//层级
		_sprite.depth = 90+depth;
		
		//改变方向
		
		//向下
		if(_diction == 3){
			// A negative scale flips the background: 3 flips it vertically, 0 horizontally, and 4
			// both ways.
			_sprite.transform.localScale = new Vector3(1,-1,1);
		}else if(_diction == 0){//向左
			_sprite.transform.localScale = new Vector3(-1,1,1);
		}else if(_diction == 4){//双向
			_sprite.transform.localScale = new Vector3(-1,-1,1);
		}else {//向右，向上
			_sprite.transform.localScale = new Vector3(1,1,1);
		}
		
		//文字跟随气泡
		_lable.transform.parent = _sprite.transform;
		
		//做动画
		AddBudddleTWP(_sprite.transform);
	}
	//增加气泡动画
	private void AddBudddleTWP(Transform _trans){
		TweenPosition animationTween = _trans.gameObject.AddComponent<TweenPosition>();
		// The tween starts from the current local position, so it has to be added after the bubble
		// is placed. It bobs up by buddleUpLength and back again, repeating, in real time.
		animationTween.from = _trans.localPosition;
		animationTween.to = _trans.localPosition+new Vector3(0,talkPanel.panelPositionVO[talkPanel.panelPosition].buddleUpLength,0);
		animationTween.duration = talkPanel.panelPositionVO[talkPanel.panelPosition].buddleUpDuation;
		animationTween.style = UITweener.Style.PingPong;
		animationTween.ignoreTimeScale = true;
	}
	//播放动画
	private void PlayBuddleTWP(GameObject _obj){
		_obj.GetComponent<TweenPosition>().PlayForward();
	}
	//制作所有文字气泡
	private void MakeBuddle(){
		// With no bubble text, nothing is created and the name label and grounds stay visible.
		if(bubbleText == null || bubbleText.Count == 0) return;
		for(int i=0;i<bubbleText.Count;i++){
			// All labels and sprites are created first, so the lists are complete before the
			// second loop reads them by index.
			AddBubbleLable();
			AddBubbleSprite();
		}
		
		for(int i=0;i<bubbleText.Count;i++){
			string text = bubbleText[i];
			UILabel lable = bubbleLable[i];
			UISprite sprite = bubbleBackSprite[i];
			int diction = bubbleDirction[i];
			int length = bubbleLength[i];
			Vector3 pos = bubblePos[i];
			
			MakeOneBuddle(text,lable,sprite,diction,pos,length,i);
			PlayBuddleTWP(sprite.gameObject);
		}
		HideOther();
	}
	//隐藏不需要部分
	private void HideOther(){
		// When bubbles are shown, the name box and the top and bottom grounds are hidden, and
		// auto-close is cancelled.
		talkPanel.nameLable.transform.parent.gameObject.SetActive(false);
		talkPanel.downGround.SetActive(false);
		talkPanel.topGround.SetActive(false);
		//取消自动关闭
		talkPanel.StopAutoClose();
	}
	//清理
	private void ClearBuddle(){
		// Clears only the references; the bubble objects stay under selfTrans until the panel
		// closes.
		bubbleText.Clear();
		bubbleLable.Clear();
		bubbleDirction.Clear();
		bubbleBackSprite.Clear();
		bubblePos.Clear();
		bubbleLength.Clear();
	}

	//注销方法；
	public void CallPush(string callType, string[] list)
	{
	}

	/// <summary>
	/// Returns false for any arguments.
	/// </summary>
	public bool ShowTalk(int _id, DataPushGameSite gameSite = default(DataPushGameSite), int boolFirstPlay = -1, GameObject _UIObj = null){
		return false;
	}
}

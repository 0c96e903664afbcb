/*
 * Walks a chain of push-table rows with consecutive ids. A chain starts from a row found by id, or
 * by level, site and play-count type. It stops on an 结束 row, a missing row, or a row that opens
 * another chain. The state lives in two static fields, so only one chain is in progress at a time,
 * and starting a new one replaces the current row and site. DoPush performs one row and reports
 * whether the chain must pause. A paused chain resumes only through NextPush, and EndPush finishes
 * with the follow-up tied to the site the chain was started with.
 */
using UnityEngine;
using System.Globalization;

//--------------------------------------//
// 推送 (新手引导/推荐) 的驱动:
// 按 关卡+环节+次数类型 (或直接按推送 id) 在推送表 (DataCenter.GetPush) 找到第一行, 一行一行往下做到 "结束";
// 对话框的行交给 TalkSystem 拼对话框, 其余的行交给对应的界面或游戏 (PortMgr.portGame);
// 要等玩家或动画的行 (打开对话框, 移动地图, 库拉卡, 奖杯, 推荐检测, 推送升级/礼包界面) 停下来, 由界面做完后调 NextPush 接着做
//--------------------------------------//
public class PushManager
{
	private static DataPushVO curPush = null;								//正在做的一行
	private static DataPushGameSite curGameSite = DataPushGameSite.空的;	//这一串推送所在的环节

	//按推送 id 开始 (游戏中教学按钮, 暂停界面等记下的 id)
	public static void StartPush(int pushId){
		// Clearing the site means a chain started by id gets no site-specific follow-up in
		// EndPush.
		curGameSite = DataPushGameSite.空的;
		RunPush(DataCenter.GetPush(pushId));
	}

	//按 关卡+环节+次数类型 开始; 服务器关掉了这个环节的推送, 或表里没有, 就直接结束
	public static void StartPush(int levelId, DataPushGameSite gameSite, DataPushPlayTimesType playTimesType = DataPushPlayTimesType.不检测){
		curGameSite = gameSite;
		DataPushVO pushVO = null;
		// When the site is switched off, pushVO stays null and RunPush goes straight to EndPush,
		// so the site's follow-up, such as entering the game after the level details, still runs.
		if(DataItemCenter.GetPushOpend(gameSite)){
			pushVO = DataCenter.GetPush(levelId, gameSite, playTimesType);
		}
		RunPush(pushVO);
	}

	//进入选人界面时的自动选择 (按最后玩的关卡)
	public static void StartPushAutoSelect(int lastLevelId){
		StartPush(lastLevelId, DataPushGameSite.选人界面自动选择);
	}

	//当前一行做完了, 接着做下一行
	public static void NextPush(){
		// Ignored once the chain has ended, because EndPush clears curPush, so a late call from a
		// view cannot restart a chain.
		if(curPush == null) return;
		RunPush(GetNextPush(curPush));
	}

	//这一串推送结束, 做这个环节结束后要做的事
	public static void EndPush(){
		// The site is read before the fields are cleared, and they are cleared before the
		// follow-up runs, so a push that the follow-up starts keeps its own row and site.
		DataPushGameSite gameSite = curGameSite;
		curPush = null;
		curGameSite = DataPushGameSite.空的;
		switch(gameSite){
		case DataPushGameSite.关卡界面前:
			//关卡地图: 恢复点击和拖动, 记下这一关已经看过
			if(LevelView.instance != null) LevelView.instance.EndLevelViewPush();
			break;
		case DataPushGameSite.关卡详情界面后:
			//关卡详情的开始按钮: 进入游戏
			if(LevelView.instance != null) LevelView.instance.CloseView(LevelViewClickType.Start);
			break;
		}
	}

	//从这一行往下做, 遇到要等的行就停下
	private static void RunPush(DataPushVO pushVO){
		while(pushVO != null && pushVO.actionType != DataPushActionType.结束){
			curPush = pushVO;
			if(DoPush(pushVO)) return;			//等界面调 NextPush
			// If the row's handler called NextPush or started another push before returning,
			// curPush no longer matches this row; returning keeps this loop from running the same
			// rows a second time.
			if(curPush != pushVO) return;		//这一行里已经接着做了或开始了别的推送
			pushVO = GetNextPush(pushVO);
		}
		EndPush();
	}

	//同一串推送的下一行; 下一行是另一串推送的开头 (有环节) 就算结束
	private static DataPushVO GetNextPush(DataPushVO pushVO){
		// With a chain starting at row 100, rows 101 and 102 (site 空的) follow it; if row 103 has a
		// site it begins another chain, so null is returned and this chain ends after row 102.
		DataPushVO nextVO = DataCenter.GetPush(pushVO.id + 1);
		if(nextVO != null && nextVO.gameSite != DataPushGameSite.空的) return null;
		return nextVO;
	}

	//做一行, 返回是否要等
	private static bool DoPush(DataPushVO pushVO){
		string action1 = pushVO.action1;
		string action2 = pushVO.action2;
		switch(pushVO.actionType){
		case DataPushActionType.空的:
			return false;

		//------------------对话框-----------------------
		case DataPushActionType.对话框关闭操作:
			//打开拼好的对话框 (关闭时 TalkSystem.EndTalk 调 NextPush), 或者直接关闭
			TalkSystem.instance.StartTalk(pushVO);
			return true;

		//------------------关卡地图-----------------------
		case DataPushActionType.移动地图:
			// Each break falls through to the skip log at the end and returns false, so a row
			// whose view is not open is passed over and the chain goes on.
			if(LevelView.instance == null) break;
			// action1 must hold an integer; int.Parse throws on anything else, out of RunPush,
			// before the chain moves on.
			LevelView.instance.MoveList(int.Parse(action1));
			return true;
		case DataPushActionType.移动库拉卡:
			if(LevelView.instance == null) break;
			LevelView.instance.MoveRival(int.Parse(action1));
			return true;
		case DataPushActionType.设置库拉卡名字:
			if(LevelView.instance == null) break;
			LevelView.instance.SetRivalName(action1);
			return false;
		case DataPushActionType.设置库拉卡关卡:
			if(LevelView.instance == null) break;
			LevelView.instance.SetRivalLevel(int.Parse(action1));
			return false;
		case DataPushActionType.设置小手X坐标:
			if(LevelView.instance == null) break;
			// The invariant culture reads "1.5" as 1.5 whatever decimal separator the device's
			// locale uses.
			LevelView.instance.SethandTouchPosX(float.Parse(action1, CultureInfo.InvariantCulture));
			return false;
		case DataPushActionType.设置小手Y坐标:
			if(LevelView.instance == null) break;
			LevelView.instance.SetHandTouchPosY(float.Parse(action1, CultureInfo.InvariantCulture));
			return false;
		case DataPushActionType.设置小手Z坐标:
			if(LevelView.instance == null) break;
			LevelView.instance.SetHandTouchPosZ(float.Parse(action1, CultureInfo.InvariantCulture));
			return false;
		case DataPushActionType.小手点奖杯:
			if(LevelView.instance == null) break;
			LevelView.instance.HandTouchCup();
			return true;
		case DataPushActionType.播放奖杯动画:
			if(LevelView.instance == null) break;
			LevelView.instance.MoveCup(int.Parse(action1));
			return true;

		//------------------关卡详情-----------------------
		case DataPushActionType.关卡详情中推荐位检测:
			//已有这件装备 (到这个等级) 就接着推, 没有就显示推荐
			if(LevelInfoView.instance == null) break;
			LevelInfoView.instance.CheckEquipments(int.Parse(action1), int.Parse(action2));
			return true;

		//------------------选人界面-----------------------
		case DataPushActionType.选人界面自动选择:
			PortMgr.portGame.MenuSetRandomPlayerTab(action1);
			return false;
		case DataPushActionType.选人界面开始游戏按钮显示小手:
			if(SelectPush.instance == null) break;
			if(action1 == "1"){
				SelectPush.instance.StartPushGameStartButtonOnHand();
				return false;
			}else if(action1 == "0"){
				SelectPush.instance.EndTouch();
				return false;
			}
			// Values other than "1" and "0" reach the skip log.
			break;

		//------------------游戏界面-----------------------
		case DataPushActionType.游戏界面按钮:
			if(GameView.instance == null) break;
			GameView.instance.CallPushSetActive(action1, ParseBool(action2));
			return false;
		case DataPushActionType.游戏界面按钮事件:
			if(GameView.instance == null) break;
			GameView.instance.CallPushSetButtonEvent(action1, int.Parse(action2));
			return false;
		case DataPushActionType.暂停界面按钮:
			if(PauseView.instance == null) break;
			PauseView.instance.CallPushSetButtonActive(action1, ParseBool(action2));
			return false;
		case DataPushActionType.暂停界面按钮事件:
			if(PauseView.instance == null) break;
			PauseView.instance.CallPushSetButtonEvent(action1, int.Parse(action2));
			return false;

		//------------------游戏中的教学-----------------------
		case DataPushActionType.新手教学:
			PortMgr.portGame.PlayerCallPushSetTeach(ParseBool(action1));
			return false;
		case DataPushActionType.游戏暂停:
			PortMgr.portGame.PlayerCallPushSetPause(ParseBool(action1));
			return false;
		case DataPushActionType.锁定NPC:
			PortMgr.portGame.PlayerCallPushSetLockGhost(int.Parse(action1));
			return false;
		case DataPushActionType.允许锁定NPC:
			PortMgr.portGame.PlayerCallPushSetTeachAllowGhostLock(ParseBool(action1));
			return false;
		case DataPushActionType.游戏碰撞:
			PortMgr.portGame.PlayerCallPushSetHitPush(int.Parse(action1));
			return false;
		case DataPushActionType.连击攻击:
			PortMgr.portGame.PlayerCallPushSetAttack(int.Parse(action1), int.Parse(action2));
			return false;
		case DataPushActionType.试用武器:
			PortMgr.portGame.PlayerCallPushTryWeapon(int.Parse(action1));
			return false;

		//------------------道具和推送购买-----------------------
		case DataPushActionType.赠送道具:
			DataItemCenter.AddItemCount(int.Parse(action1), int.Parse(action2));
			return false;
		case DataPushActionType.打开推送购买界面:
			//后面的对话框按钮 (TalkPanel.PushItemBuySure/Cancel) 买下或关闭
			GameObject pushView = UIManager.OpenView(PushPanel.Name);
			if(pushView == null) break;
			pushView.GetComponent<PushPanel>().Refresh(int.Parse(action1));
			// Returns false without waiting, so the rows after it, such as the dialog holding the
			// buy buttons, run while the panel is open.
			return false;
		case DataPushActionType.打开推送升级界面:
			//界面关闭时由 PushSystem 交回结果
			GameObject upgradeView = UIManager.OpenView(OneKeyView.keyView);
			if(upgradeView == null) break;
			upgradeView.GetComponent<OneKeyView>().initView(int.Parse(action1));
			return true;
		case DataPushActionType.打开推送小礼包界面:
			//买下或关闭时由 PushSystem 交回结果
			GameObject giftView = UIManager.OpenView("LittleGiftView");
			if(giftView == null) break;
			giftView.GetComponent<LittleGiftView>().ShowGift(DataCenter.GetGiftList(int.Parse(action1)));
			return true;

		default:
			if(IsTalk(pushVO.actionType)){
				//拼进对话框
				TalkSystem.instance.StartTalk(pushVO);
				// Returns false so consecutive dialog rows are all handed to TalkSystem without
				// pausing; the chain first waits at the 对话框关闭操作 row.
				return false;
			}
			break;
		}
		// Reached by every break: unknown types and rows whose view is absent are logged and
		// skipped, never waited on.
		Debug.Log("PushManager 跳过推送 " + pushVO.id + " " + pushVO.actionType + " " + action1 + " " + action2);
		return false;
	}

	//是拼对话框的一行 (TalkSystem.StartTalk 认识的)
	private static bool IsTalk(DataPushActionType actionType){
		switch(actionType){
		case DataPushActionType.direction:
		case DataPushActionType.image:
		case DataPushActionType.text:
		case DataPushActionType.button:
		case DataPushActionType.particle:
		case DataPushActionType.stop:
		case DataPushActionType.upKey:
		case DataPushActionType.hand:
		case DataPushActionType.name:
		case DataPushActionType.addBubble:
		case DataPushActionType.bubbleLength:
		case DataPushActionType.bubbleText:
		case DataPushActionType.bubbleDirection:
		case DataPushActionType.pcButtonText:
		case DataPushActionType.pcButtonPos:
		case DataPushActionType.pcButtonHeight:
		case DataPushActionType.pcButtonLength:
		case DataPushActionType.pcButtonFunction:
		case DataPushActionType.twpDuation:
		case DataPushActionType.twpStart:
		case DataPushActionType.twpEnd:
		case DataPushActionType.twpAnimationCurve:
			return true;
		}
		return false;
	}

	//表里的开关: 1 / true 为开
	private static bool ParseBool(string str){
		// "1", "true" and "TRUE" give true; "0", an empty string and null give false.
		return str == "1" || string.Equals(str, "true", System.StringComparison.OrdinalIgnoreCase);
	}
}

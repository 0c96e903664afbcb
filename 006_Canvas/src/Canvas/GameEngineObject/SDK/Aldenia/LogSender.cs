/*
 * Builds analytics records as JSON and passes each one to the Android SDK class through the static
 * call addRechargeLogT. Initialize connects the component to the SDK, to payment results and to
 * game events, and it requests a flag list from the SDK. onGotInitLog stores that list so each log
 * type can be switched off by its logid. Purchase-related logs read a static intent record that
 * callers fill through SaveIntentPayInfo beforehand, and getExtraData flattens that record into
 * the HeroID field. Each builder returns early when the SDK reports no network connection.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class LogSender:MonoBehaviour {
	/// <summary>
	/// Reply that is parsed instead of the SDK's data when running in the Windows editor; it turns
	/// on the first five log types.
	/// </summary>
	string initStr_editor = "{'status':1,'data':[1,1,1,1,1]}";
	/// <summary>
	/// Intent of the purchase or spend about to be logged. It is static so SaveIntentPayInfo can
	/// fill it without an instance, and every LogSender shares it.
	/// </summary>
	static PayLogInfo curPayLog = new PayLogInfo();
	private AldeniaManager aldeniaManager;
	private AndroidJavaClass mJavaClass;
	/// <summary>
	/// Per-type switches indexed by logid-1, where a value of 1 lets that log through. While the
	/// array is null, no log type is filtered.
	/// </summary>
	private int[] logsFlag;
	/// <summary>
	/// Time and snapshot of the previous getExtraData call, used only to warn when the same intent
	/// is logged twice.
	/// </summary>
	float lastTime = 0;
	PayLogInfo lastPayInfo;
	private int logCount = 0;

	/// <summary>
	/// Must run before any send method, because IsHaveInternet reads aldeniaManager, which is
	/// assigned only here. The flag reply arrives later through onGotInitLog, and logs sent before
	/// then are not filtered.
	/// </summary>
	public void Initialize()
	{
        Debug.LogError("Logsender Initialize ++ ");
		aldeniaManager = AldeniaManager.instance;
		mJavaClass = aldeniaManager.aldeniaSDK.GetSDKJavaClass();
		aldeniaManager.aldeniaSDK.initLogFlag(onGotInitLog);
		PaymentManager.instance.onPayResult += OnPayResult;
        GameEventDispatcher.addListener("ItemCountChangeEvent", new OnGameEvent(OnItemCountListener));
        GameEventDispatcher.addListener("G_StartGameEvent", new OnGameEvent(OnStartGameListener));
        Debug.LogError("Logsender Initialize ++ " + aldeniaManager);
	}

	void OnDestroy()
	{
		PaymentManager.instance.onPayResult -= OnPayResult;
        GameEventDispatcher.removeListener("ItemCountChangeEvent", new OnGameEvent(OnItemCountListener));
        GameEventDispatcher.removeListener("G_StartGameEvent", new OnGameEvent(OnStartGameListener));
	}

	public void onGotInitLog(string data) {
		if(data.Length==0)
			return;
		// In the Windows editor the SDK's data is ignored and the built-in reply is parsed
		// instead; on other platforms the SDK's data is used.
		string getStr = initStr_editor;
		if(Application.platform!=RuntimePlatform.WindowsEditor){
			getStr = data;
		}
		Debug.Log("onGotInitLog:"+getStr);
		JsonData jsonData = JsonMapper.ToObject(getStr);
		try{
			// Concatenating with an empty string lets a status sent as either the number 1 or the
			// text "1" pass.
			if(jsonData["status"]+"" == "1") {
				if(jsonData["data"].IsArray) {
					JsonData flagData = jsonData["data"];
					// The array is assigned before the loop, so an entry that fails int.Parse
					// leaves the remaining slots at 0, which blocks those types. Example: data
					// [1,0,1,1,1] suppresses consume logs (logid 2) only.
					logsFlag = new int[flagData.Count];
					for(int i=0;i<flagData.Count;i++) {
						logsFlag[i] = int.Parse(flagData[i]+"");
					}
				}
			}
		}catch(System.Exception) {
		}
	}

	/// <summary>
	/// 死亡日志
	/// </summary>
	/// <param name="isSuccess"></param>
	public void sendPlayLog(bool isSuccess=false) {
		if (!IsHaveInternet) {
			return;
		} else {
			// Turns each cost item into "itemId_count". Later this array is serialized to a JSON
			// string and stored inside the record, for example "[\"10_2\",\"11_1\"]".
			Dictionary<int, Item> pay=GameDataManager.getCostItems();
			string[] costArray=new string[]{};
			if(pay!=null&&pay.Count>0){
				int i = 0;
				costArray=new string[pay.Count];
				foreach (int id in pay.Keys) {
					costArray[i]=pay[id].itemId+"_"+pay[id].Count;
					i++;
				}
			}
			int logid=1;//为1时表示为死亡日志
			// A flag other than 1 at index logid-1 drops the log; a null flag array lets it
			// through.
			if(logsFlag != null && logsFlag[logid-1] != 1) {
				return;
			}

			int clothingid=-1;
			int heroId=GameDataManager.getCurrentRoleId();
			int petId=-1;
			// Clothing stays -1 unless CLOTHE_ID_NEW is positive.
			if(GameDataManager.getVali(G_DataType.CLOTHE_ID_NEW)>0){
				clothingid=GameDataManager.getVali(G_DataType.CLOTHE_ID);
			}
			petId=GameDataManager.getCurrentPetId();

			string deadRoadName = GameDataManager.getValstr(G_DataType.DEADROADNAME);
			if (string.IsNullOrEmpty(deadRoadName)) {
				deadRoadName = GameDataManager.getVali(G_DataType.INTELLIGENT_TEXT_INDEX).ToString();
			}
			int revieveCount = GameDataManager.getVali(G_DataType.REVIEVE_INFO_2);
			int getPetId = GameDataManager.getCurrentRiderId();
			int getSnowBoardID=GameDataManager.getCurrentSnowboardId();
			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=logid;
			// Joins hero, clothing, pet, rider and snowboard ids. Example: hero 3, no new
			// clothing, pet 7, rider 2, board 5 gives "3_-1_7_2_5".
			logInfo["HeroID"]=heroId+"_"+clothingid+"_"+petId+"_"+getPetId+"_"+getSnowBoardID;
			logInfo["score"]=GameDataManager.getVali(G_DataType.RUNSCORE);
			logInfo["gameStar"]=GameDataManager.getVali(G_DataType.ADD_STAR_COUNT);
			logInfo["coinCollection"]=GameDataManager.getVali(G_DataType.COLLECT_COUNT_SUM);
			// Uses the current run distance when it is positive, otherwise HISTORY_SCORE; both are
			// truncated to int.
			if(DynamicData.RunDistance>0) {
				logInfo["distance"]=(int) DynamicData.RunDistance;
			} else {
				logInfo["distance"]=(int) GameDataManager.getValf(G_DataType.HISTORY_SCORE);
			}
			logInfo["deadRoadName"]=deadRoadName;
			logInfo["revieveCount"]=revieveCount;
			logInfo["itemCosts"]=JsonMapper.ToJson(costArray);
			logInfo["device"]=(SystemInfo.deviceModel).ToString();
			logInfo["diamondNum"]=ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
			logInfo["result"]=isSuccess?1:0;
			logInfo["items"]=ItemManager.instance.GetItemDataString();
			logInfo["gameTime"]=(int)DynamicData.RunTime;
			logInfo["playerLevel"]=PlayerUtils.GetInt("player_level____",0);
			logInfo["gamemode"]=GameDataManager.getVali(G_DataType.GAMEMODE);
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("sendPlayLog:"+jsonStr);
			WriteToScreen("发送了死亡日志："+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}
	}

	/// <summary>
	/// 物品消费日志
	/// </summary>
	/// <param name="cost">Cost.</param>
	/// <param name="itemId">Item id.</param>
	public void sendConsumeLog(int cost, int itemId=-1) {
		if (!IsHaveInternet) {
			return;
		} else {
			int logid=2;//为2时表示为物品消费日志
			if(logsFlag != null && logsFlag[logid-1] != 1) {
				return;
			}
			// A non-positive itemId falls back to the item saved by SaveIntentPayInfo.
			if(itemId<=0) {
				itemId = curPayLog.itemId;
			}

			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=logid;
			logInfo["HeroID"]=getExtraData();
			logInfo["itemId"]=itemId;
			logInfo["distance"]=RankManager.instance.highestDistance;
			logInfo["diamondNum"]=cost;
			logInfo["path"]=(int)(curPayLog==null?PayPos.None:curPayLog.path);
			logInfo["gamemode"]=GameDataManager.getVali(G_DataType.GAMEMODE);
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("sendConsumeLog:"+jsonStr);
			WriteToScreen("发送了消费日志："+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}
	}

	/// <summary>
	/// 计费日志
	/// </summary>
	/// <param name="chargeId">Charge id.</param>
	public void sendPaymentLog(int chargeId) {
		if (!IsHaveInternet) {
			return;
		}
		try {
			// Starts the SDK pay call with the charge's money, count and description before the
			// log is built; this log ignores logsFlag.
			chargeConfig config=PaymentManager.instance.getChargeItem(chargeId);
			if(config!=null){
				SDKManager.instance.sdkInstance.pay((int)config.money, config.count, config.desc, 1);
			}

			// If getChargeItem returns null here, the resulting exception is caught below, and the
			// pay call and the log are both skipped.
			float money=PaymentManager.instance.getChargeItem(chargeId).money;
			ChargeItemContent content = PaymentManager.instance.getNearChargeItemContent();
			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=3;
			logInfo["chargeId"]=chargeId;
			logInfo["HeroID"]=getExtraData();
			logInfo["distance"]=RankManager.instance.highestDistance;
			logInfo["money"]=money;
			logInfo["gamemode"]=GameDataManager.getVali(G_DataType.GAMEMODE);
			// Records the count of item 1150, or -1 when that item is absent.
			if(ItemManager.instance.GetItem((ItemID)1150) != null) {
				logInfo["level"]=ItemManager.instance.GetItem((ItemID)1150).Count;
			} else {
				logInfo["level"]=-1;
			}
			logInfo["path"]=(int)(curPayLog==null?PayPos.None:curPayLog.path);
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("sendPaymentLog:"+jsonStr);
			WriteToScreen("发送了计费日志："+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}catch (Exception e) {
			Debug.Log("sendPaymentLog Exception ===="+e.Message);
		}
	}

	/// <summary>
	/// 计费失败日志
	/// </summary>
	/// <param name="chargeId"></param>
	public void sendPaymentFailLog(int chargeId) {
		if (!IsHaveInternet) {
			return;
		} else {
			int logid=4;
			if(logsFlag != null && logsFlag[logid-1] != 1) {
				return;
			}
			chargeConfig config=PaymentManager.instance.getChargeItem(chargeId);
			// Money stays 0 when chargeId has no config.
			float money=0;
			if(config!=null) {
				money = config.money;
			}
			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=logid;
			logInfo["chargeId"]=chargeId;
			logInfo["HeroID"]=getExtraData();
			logInfo["money"]=money;
			logInfo["path"]=(int)(curPayLog==null?PayPos.None:curPayLog.path);
			logInfo["gamemode"]=GameDataManager.getVali(G_DataType.GAMEMODE);
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("sendChargeFailLog:"+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}
	}

	/// <summary>
	/// Wraps a single item in a list so the same collect log is built.
	/// </summary>
	public void SendCollectInfo(Item item, int type) {
		List<Item> list = new List<Item>();
		list.Add(item);
		SendCollectInfo(list, type);
	}

	public void SendTmpLog(int type, int level, int getPetId, List<Item> items) {
		if(!IsHaveInternet) {
			return;
		} else {
			int logid=6;
			// The length check lets logs through when the flag array is shorter than this logid.
			// Example: with five flags, logid 6 is never filtered.
			if(logsFlag != null && logsFlag.Length >= logid && logsFlag[logid-1] != 1) {
				return;
			}

			int clothingid=-1;
			int heroId=GameDataManager.getCurrentRoleId();
			int petId=-1;
			if(GameDataManager.getVali(G_DataType.CLOTHE_ID_NEW)>0){
				clothingid=GameDataManager.getVali(G_DataType.CLOTHE_ID);
			}
			petId=GameDataManager.getCurrentPetId();

			string deadRoadName = GameDataManager.getValstr(G_DataType.DEADROADNAME);
			if (string.IsNullOrEmpty(deadRoadName)) {
				deadRoadName = GameDataManager.getVali(G_DataType.INTELLIGENT_TEXT_INDEX).ToString();
			}
			int revieveCount = GameDataManager.getVali(G_DataType.REVIEVE_INFO_2);
			string arr = "";
			if(items!=null) {
				int n = items.Count;
				Item item;
				for(int i=0; i<n; i++)
				{
					item = items[i];
					// Items become "id_count," pairs with a trailing comma, for example
					// "10_2,11_1,"; null items give an empty string.
					arr += item.itemId + "_" + item.Count + ",";
				}
			}
			int riderId = GameDataManager.getCurrentRiderId();
			int getSnowBoardID=GameDataManager.getCurrentSnowboardId();
			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=logid;
			logInfo["HeroID"]=heroId+"_"+clothingid+"_"+petId+"_"+riderId+"_"+getSnowBoardID;
			logInfo["items"]=arr;
			logInfo["type"]=type;
			logInfo["level"]=level;
			// The petId field holds the caller's getPetId, while HeroID carries the current rider
			// id.
			logInfo["petId"]=getPetId;
			logInfo["gamemode"]=GameDataManager.getVali(G_DataType.GAMEMODE);
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("SendTmpLog:"+jsonStr);
			WriteToScreen("发送了临时日志："+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}
	}

	/// <summary>
	/// 调试日志
	/// </summary>
	/// <param name="page">是否点击了页面 true:点击了 false:切换了到背景</param>
	/// <param name="uniqueId">唯一标识</param>
	public void SendDebugLog(bool page, int uniqueId, string param="") {
		if(!IsHaveInternet) {
			return;
		} else {
			int logid=7;
			if(logsFlag != null && logsFlag.Length >= logid && logsFlag[logid-1] != 1) {
				return;
			}

			int clothingid=-1;
			int heroId=GameDataManager.getCurrentRoleId();
			int petId=-1;
			if(GameDataManager.getVali(G_DataType.CLOTHE_ID_NEW)>0){
				clothingid=GameDataManager.getVali(G_DataType.CLOTHE_ID);
			}
			petId=GameDataManager.getCurrentPetId();

			int getPetId = GameDataManager.getCurrentRiderId();
			int getSnowBoardID=GameDataManager.getCurrentSnowboardId();
			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=logid;
			logInfo["HeroID"]=heroId+"_"+clothingid+"_"+petId+"_"+getPetId+"_"+getSnowBoardID;
			// A page value of true is sent as 103 and false as 104.
			logInfo["page"]=page?103:104;
			logInfo["id"]=uniqueId;
			// The param field is added only when the text is non-empty.
			if(!string.IsNullOrEmpty(param)) {
				logInfo["param"] = param;
			}
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("SendDebugLog:"+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}
	}

	public void SendCollectInfo(List<Item> items, int type) {
		if(!IsHaveInternet) {
			return;
		} else {
			int logid=5;//收集道具
			if(logsFlag != null && logsFlag.Length >= logid && logsFlag[logid-1] != 1) {
				return;
			}

			// Unlike SendTmpLog, this method reads items.Count directly, so the list must not be
			// null.
			int n = items.Count;
			Item item;
			string arr = "";
			for(int i=0; i<n; i++)
			{
				item = items[i];
				arr += item.itemId + "_" + item.Count + ",";
			}
			string jsonStr="";
			JsonData logInfo = new JsonData();
			logInfo["logid"]=logid;
			logInfo["type"]=type;
			logInfo["items"]=arr;
			logInfo["gamemode"]=GameDataManager.getVali(G_DataType.GAMEMODE);
			jsonStr=JsonMapper.ToJson(logInfo);
			Debug.Log("SendCollectInfo:"+jsonStr);
			WriteToScreen("发送了收集日志："+jsonStr);
			if(mJavaClass != null) {
				mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
			}
		}
	}

	private bool IsHaveInternet{
		get {
			return aldeniaManager.aldeniaSDK.IsHaveInternet;
		}
	}

	/// <summary>
	/// Flattens the saved intent for the HeroID field and records a copy of it as the last intent
	/// seen.
	/// </summary>
	private string getExtraData() {
		if(curPayLog == null) {
			Debug.LogError("没有设置当前消费/重新信息的目的");
			return "";
		}
		string extra = "";

		// Example: type 2, item 5, level 1, pos 0, game mode 1 and text index 4 give
		// "2_5_1_0_1_4", and "_extra" is appended only when extra is set.
		extra = curPayLog.type + "_" + curPayLog.itemId + "_" + curPayLog.level + "_" + curPayLog.pos + "_" + GameDataManager.getVali(G_DataType.GAMEMODE) + "_" + GameDataManager.getVali(G_DataType.INTELLIGENT_TEXT_INDEX);
		if(!string.IsNullOrEmpty(curPayLog.extra)) {
			extra = extra + "_" + curPayLog.extra;
		}
		// Calls within 0.1 s of the previous one are not compared. Later calls whose intent fields
		// equal the snapshot only print an error and still return the text.
		if(Time.realtimeSinceStartup-lastTime>0.1f){
			if(lastPayInfo!=null&&lastPayInfo.type==curPayLog.type
				&&lastPayInfo.itemId==curPayLog.itemId
				&&lastPayInfo.level==curPayLog.level
				&&lastPayInfo.pos==curPayLog.pos
				&&string.Equals(lastPayInfo.extra, curPayLog.extra)
				&&lastPayInfo.time==curPayLog.time
				&&lastPayInfo.path==curPayLog.path){
				Debug.LogError("Current log-info equal with last , Are you sure have call SaveIntentPayInfo for this SendLog , please check your code ! ");
			}
		}
		// lastTime and the snapshot update on every call, so the next comparison is always against
		// this intent.
		lastTime=Time.realtimeSinceStartup;
		lastPayInfo = PayLogInfo.copy(curPayLog);
		return extra;
	}

	public static void SaveIntentPayInfo(PayReason reason, int itemId, int itemLevel, int param2, string extra="") {
		SaveIntentPayInfo(reason, itemId, itemLevel, param2, PayPos.UnDefine, extra);
	}

	/// <summary>
	/// Overwrites the shared intent in place. Callers set it just before the log that reads it,
	/// because later calls replace every field. The time is whole seconds since startup.
	/// </summary>
	public static void SaveIntentPayInfo(PayReason reason, int itemId, int itemLevel, int param2, PayPos path, string extra="") {
		curPayLog.type = (int)reason;
		curPayLog.itemId = itemId;
		curPayLog.level = itemLevel;
		curPayLog.pos = param2;
		curPayLog.extra = extra;
		curPayLog.path = path;
		curPayLog.time = (int)Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Returns the shared record itself, so changes made through it reach later logs.
	/// </summary>
	public PayLogInfo LastPayInfo{
		get{
			return curPayLog;
		}
	}

	public void sendCurrencyCostLog(int itemID, float distance = -1) {

	}

	/* PaymentManager outter listener */
	public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData) {
		// Any result other than SUCCESS produces the failure log.
		if (resultCode == (int) PayResult.SUCCESS) {
			sendPaymentLog(chargeId);
		} else {
			sendPaymentFailLog(chargeId);
		}
	}

	// item消费
	public void OnItemCountListener(object sender, GameEvent evt)
    {
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		// Only consumption of DOUBLESTAR or DIAMOND is logged. The item count change is negated
		// into the cost, so nums -5 is logged as 5.
		if(e.isConsume) {
			if(e.itemId == ItemID.DOUBLESTAR || e.itemId == ItemID.DIAMOND) {
				sendConsumeLog(-e.nums);
			}
		}
	}

	private void OnStartGameListener(object sender, GameEvent evt) {
		G_StartGameEvent e = (G_StartGameEvent)evt;
		// Logs each game start as a debug log with page false (104), id 999 and the level id as
		// text.
		SendDebugLog(false, 999, e.curLevelId+"");
    }

	private void WriteToScreen(string message){
	}
}


/// <summary>
/// Snapshot of a purchase or spend intent; the fields are filled through SaveIntentPayInfo.
/// </summary>
public class PayLogInfo{
	public int type;
	public int itemId;
	public int level;
	public int pos;
	public string extra;
	public int time;
	public PayPos path;

	/// <summary>
	/// Copies type, item, level, pos, extra and path into a new instance, so later edits to the
	/// shared record leave the snapshot unchanged.
	/// </summary>
	public static PayLogInfo copy(PayLogInfo obj){
		PayLogInfo temp=new PayLogInfo();
		temp.type=obj.type;
		temp.itemId=obj.itemId;
		temp.level=obj.level;
		temp.pos=obj.pos;
		temp.extra=obj.extra;
		temp.path=obj.path;
		return temp;
	}
}

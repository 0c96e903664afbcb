/*
 * Gives the game one static entry point for player data. Item counts and levels go through
 * ItemManager.instance. Tuning values come from ServerData.GetIntParam, with the matching
 * ServerDataKey default passed alongside each key. Flags, times and progress are stored under
 * fixed string keys through the private GetInt, SetInt, GetString and SetString wrappers around
 * HowinEncryption. Init grants first-run values and makes sure two starting items are owned.
 */
using Howin;
using UnityEngine;
using ItemStore;
public class DataItemCenter {

	/// <summary>
	/// The item must exist, because its current Count is read for the log before the add.
	/// </summary>
	public static void AddItemCount(int itemId, int addNum) {
		Item _item = ItemManager.instance.GetItem(itemId);
		Debug.Log("AddItemCount " + _item.Count + " + " + addNum);
		ItemManager.instance.AddItem(itemId, addNum);
	}
	
	/// <summary>
	/// Turns an absolute count into a delta for AddItem. With 30 held, a target of 50 adds 20 and a
	/// target of 10 adds -20.
	/// </summary>
	public static void SetItemCount(int itemId, int num) {
		Item _item = ItemManager.instance.GetItem(itemId);
		Debug.Log("SetItemCount " + _item.Count + " -> " + num);
		ItemManager.instance.AddItem(itemId, num - _item.Count);
	}

	public static Item GetItem(int itemId) {
        return ItemManager.instance.GetItem(itemId);
	}
	
	/// <summary>
	/// The only lookup here that checks for a missing item; it returns 0 with a warning instead of
	/// reading from null.
	/// </summary>
	public static int GetItemCount(int itemId) {
		Item _item = ItemManager.instance.GetItem(itemId);
		if(_item == null) {
			Debug.LogWarning("GetItemCount " + itemId + " 找不到");
			return 0;
		}
		return _item.Count;
	}

    /// <summary>
    /// Unlike the other members these are instance methods, and the copy comes from
    /// ItemManager.CloneItem.
    /// </summary>
    public Item CloneItem(int itemId, int count) {
        Item _item = ItemManager.instance.GetItem(itemId);
        return ItemManager.instance.CloneItem(itemId, count);
    }

    public Item CloneItem(int itemId, int level, int count) {
        Item _item = ItemManager.instance.GetItem(itemId);
        return ItemManager.instance.CloneItem(itemId, level, count);
    }

	/// <summary>
	/// Returns ItemManager.UseItem's result. The item must exist, because of the log line.
	/// </summary>
	public static bool UseItem(int itemId, int num) {
		Item _item = ItemManager.instance.GetItem(itemId);
		Debug.Log("UseItem " + _item.Count + " - " + num);
		return ItemManager.instance.UseItem(itemId, num);
	}

    /// <summary>
    /// 升级一件装备的等级
    /// </summary>
    public static void AddItemLevel(int itemId, int addLevel) {
		Item _item = ItemManager.instance.GetItem(itemId);
		// Passes a relative amount to UpgradeItem, while SetItemLevel passes an absolute level to
		// UpgradeItemTo.
		ItemManager.instance.UpgradeItem(itemId, addLevel);
    }

    /// <summary>
    /// 直接设置一件装备的等级
    /// </summary>
    public static void SetItemLevel(int itemId, int level) {
		Item _item = ItemManager.instance.GetItem(itemId);
		ItemManager.instance.UpgradeItemTo(itemId, level);
    }

	/// <summary>
	/// 获取一件装备的等级
	/// </summary>
	public static int GetItemLevel(int itemId) {
		ItemManager _itemManager = ItemManager.instance;
		Item _item = ItemManager.instance.GetItem(itemId);
		// Reads from the item directly, so itemId must be known to ItemManager.
		return _item.Level;
    }

	/// <summary>
	/// 检测物品的标签
	/// </summary>
	public static bool CheckItemTag(int itemId, string itemTag) {
		Item _item = ItemManager.instance.GetItem(itemId);
		// False when the item has no tag. Otherwise a length check then a case-sensitive Equals,
		// so tag "chip" matches "chip" but not "Chip".
		return _item.tag != null && _item.tag.Length == itemTag.Length && _item.tag.Equals(itemTag);
	}

    /// <summary>
    /// 充值界面显示的折扣
    /// </summary>
    public static int GetSelectViewDiscount() {
        // Each server getter passes the matching ServerDataKey default as the second argument.
        return ServerData.GetIntParam(ServerDataKey.selectViewDiscount, ServerDataKey.selectViewDiscountDef);
    }

    /// <summary>
    /// 充值界面显示的价格 与 道具的价格无关
    /// </summary>
    public static int GetPriceShow() {
        return ServerData.GetIntParam(ServerDataKey.priceShow, ServerDataKey.priceShowDef);
    }

    public static int GetTrialWeaponId() {
        return ServerData.GetIntParam(ServerDataKey.trialWeaponId, ServerDataKey.trialWeaponIdDef);
    }

    public static int GetTrialWeaponTime() {
        return ServerData.GetIntParam(ServerDataKey.trialWeaponTime, ServerDataKey.trialWeaponTimeDef);
    }

    /// <summary>
    /// 滑雪者自动跳转到的选项卡
    /// </summary>
    public static int GetAutoSelectTab() {
        return ServerData.GetIntParam(ServerDataKey.autoSelectTab, ServerDataKey.autoSelectDef);
    }

    /// <summary>
    /// 滑雪者自动跳转至第几位
    /// </summary>
    public static int GetAutoSelectPlayer() {
        return ServerData.GetIntParam(ServerDataKey.autoSelectPlayer, ServerDataKey.autoSelectDef);
    }

    /// <summary>
    /// 游戏内推送是否开启
    /// </summary>
    /// <param name="gameSite">Game site.</param>
    public static bool GetPushOpend(DataPushGameSite gameSite) {
        // Starts from pushDef, which is 1, so sites without their own server key count as open.
        int val = ServerDataKey.pushDef;
        // Only four sites read a server switch. For example, 结算界面后失败 reads pushEndLose, and a
        // value of 0 there turns that push off.
        switch(gameSite) {
        case DataPushGameSite.空的:
            break;
        case DataPushGameSite.选人界面自动选择:
            break;
        case DataPushGameSite.关卡详情界面中:
            break;
        case DataPushGameSite.关卡详情界面后:
            val = ServerData.GetIntParam(ServerDataKey.pushLevelStart, ServerDataKey.pushDef);
            break;
        case DataPushGameSite.关卡界面前:
            break;
        case DataPushGameSite.游戏相机后:
            break;
        case DataPushGameSite.结算界面后失败:
            val = ServerData.GetIntParam(ServerDataKey.pushEndLose, ServerDataKey.pushDef);
            break;
        case DataPushGameSite.结算界面后胜利:
            break;
        case DataPushGameSite.结算界面后1星:
            val = ServerData.GetIntParam(ServerDataKey.pushEndStar1, ServerDataKey.pushDef);
            break;
        case DataPushGameSite.结算界面后3星:
            val = ServerData.GetIntParam(ServerDataKey.pushEndStar3, ServerDataKey.pushDef);
            break;
        }
        // Anything other than exactly 1, such as 2, counts as closed.
        return val == 1;
    }
    
	/// <summary>
	/// 获取关卡 星星数
	/// </summary>
	public static int GetLevelStar(int levelInd) {
		// The key carries the level number, so level 3 reads "LevelStar3", and a level never saved
		// reads 0.
		return GetInt("LevelStar"+levelInd, 0);
	}
	
	/// <summary>
	/// 设置关卡 星星数
	/// </summary>
	public static void SetLevelStar(int levelInd, int star) {
		SetInt("LevelStar"+levelInd, star);
	}

	/// <summary>
	/// 获取关卡 是否第一次游玩
	/// </summary>
	public static bool GetFirstLevelView(int levelId) {
		// True until SetFirstLevelView stores 1 for this level, because the unsaved default is 0.
		return GetInt("FirstLevelView"+levelId, 0) == 0;
	}
	
	/// <summary>
	/// 设置关卡 已经玩过
	/// </summary>
	public static void SetFirstLevelView(int levelId) {
		SetInt("FirstLevelView"+levelId, 1);
	}

    /// <summary>
    /// 获取奖杯 是否开启
    /// </summary>
    public static bool GetCupOpen(int levelId) {
        // Any stored value other than 0 counts as open, and SetCupOpen writes 1.
        return GetInt("CupOpen" + levelId, 0) != 0;
    }

    /// <summary>
    /// 设置奖杯 已经打开
    /// </summary>
    public static void SetCupOpen(int levelInd) {
        SetInt( "CupOpen" + levelInd, 1);
    }

    public static bool GetCupLevelState(int cupLevelId) {
        return GetInt("CupLevelState" + cupLevelId, 0) != 0;
    }

    public static void SetCupLevelState(int cupLevelId) {
        SetInt("CupLevelState" + cupLevelId, 1);
    }

	/// <summary>
	/// 获取竞争者的名字
	/// </summary>
	public static string GetRivalName(string defName) {
		return GetString("RivalName", defName);
	}
	/// <summary>
	/// 设置竞争者的名字
	/// </summary>
	public static void SetRivalName(string rivalName) {
		SetString("RivalName", rivalName);
	}
	/// <summary>
	/// 获取竞争者的等级
	/// </summary>
	public static int GetRivalLevel(int defLevelId) {
		return GetInt("RivalLevel", defLevelId);
	}
	/// <summary>
	/// 设置竞争者的等级
	/// </summary>
	public static void SetRivalLevel(int levelInd) {
		SetInt("RivalLevel", levelInd);
	}

	/// <summary>
	/// 获取 FirstGame
	/// </summary>
	public static int GetFirstGame() {
		return GetInt("FirstGame", 0);
	}
	/// <summary>
	/// 设置 FirstGame
	/// </summary>
	public static void SetFirstGame(int val) {
		SetInt("FirstGame", val);
	}

	/// <summary>
	/// 保存 上次玩游戏的时间
	/// </summary>
	public static void SetTempTime (string tempTime){
		SetString ("tempTime",tempTime);
	}
	/// <summary>
	/// 获取 上次玩游戏的时间
	/// </summary>
	public static string GetTempTime() {
		// Returns an empty string until SetTempTime saves a value.
		return GetString("tempTime", "");
	}

	//抽奖
	
	/// <summary>
	/// 设置已经抽了几次奖
	/// </summary>
	public static void Set_Chou_Jiang_Ci_Shu(int count){
		SetInt("Chou_Jiang_Ci_Shu",count);
	}

	/// <summary>
	/// 获取已经抽了几次奖
	/// </summary>
	public static int Get_Chou_Jiang_Ci_Shu(){
		return GetInt("Chou_Jiang_Ci_Shu",0);
	}


	//体力

	/// <summary>
	/// 保存 系统时间
	/// </summary>
	public static void SetLastSystemTime(string lastTime) {
		SetString("lastSystemTime", lastTime);
	}
	/// <summary>
	/// 获取 系统时间
	/// </summary>
	public static string GetLastSystemTime() {
		return GetString("lastSystemTime", "");
	}

	/// <summary>
	/// 保存 vip用的时间
	/// </summary>
	public static void SetLastTimeForVIP(int lastTime) {		
		SetInt("lastTimeForVIP", lastTime);
	}
	/// <summary>
	/// 获取 vip用的时间
	/// </summary>
	public static int GetLastTimeForVIP(int lastTime) {
		// The argument is only the default returned when nothing is stored.
		return GetInt("lastTimeForVIP", lastTime);
	}

	/// <summary>
	/// 保存 体力用的时间
	/// </summary>
	public static void SetLastTimeForPhysical(string lastTime) {
		SetString("lastTimeForPhysical", lastTime);
	}
	/// <summary>
	/// 获取 体力用的时间
	/// </summary>
	public static string GetLastTimeForPhysical(string initTime) {
		return GetString("lastTimeForPhysical", initTime);
	}

    public static int GetGameVolume() {
        return GetInt("GameVolume", 1);
    }
    
    public static void SetGameVolume(int volume) {
        SetInt("GameVolume", volume);
    }

	/// <summary>
	/// 获取是否第一次付费的数量
	/// </summary>
	/// <param name="_giftItemId">Gift item identifier.</param>
	/// <param name="_index">Index.</param>
	public static int GetFirstBuy(string _giftItemId,int _index = 0){
		// The gift item id string itself is the storage key. _index is just the default returned
		// when nothing is stored, and SetFirstBuy stores 1 unless given another value.
		return GetInt(_giftItemId,_index);
	}
	
	/// <summary>
	/// 设置是否第一次付费的数量
	/// </summary>
	/// <param name="_giftItemId">Gift item identifier.</param>
	/// <param name="_index">Index.</param>
	public static void SetFirstBuy(string _giftItemId,int _index = 1){
		SetInt(_giftItemId,_index);
	}

	//记录签到上一次的时间
	public static void SetLastTimeRecord(string _time){
		SetString("RecordTime",_time);
	}
	
	public static string GetLastTimeRecord(string _value=""){
		return GetString("RecordTime",_value);
	}

	/// <summary>
	/// 获取签到试用的道具
	/// </summary>
	public static string GetLastTryItem(string _value = ""){
		return GetString("TryWeapon",_value);
	}
	
	public static void SetLastTryItem(string _item){
		// Appends rather than replaces. With nothing stored, saving "1100" gives "_1100", and then
		// "1101" gives "_1100_1101".
		SetString("TryWeapon",GetLastTryItem("")+"_"+_item);
	}

	public static void SetFirstPlayGetWeapon(){
		SetInt("SetFirstPlayGetWeapon",1);
	}
	
	public static int GetFirstPlayGetWeapon(){
		return GetInt("SetFirstPlayGetWeapon",0);
	}

	public static int GetRoadRotationSpeedIndex() {
		return GetInt("roadRotationSpeedIndex", 1);
	}

	public static void SetRoadRotationSpeedIndex(int index) {
		SetInt("roadRotationSpeedIndex", index);
	}

	public static float soundVolume {
		get {
			// Stored through DortanorPlayerPrefs rather than the HowinEncryption wrappers used by
			// the other settings here, with default 1.
			return DortanorPlayerPrefs.GetData("soundVolume", 1f, false);
		}
		set {
			DortanorPlayerPrefs.SetData("soundVolume", value, false);
		}
	}

	/// <summary>
	/// All other settings in this class go through these four wrappers, so their string keys share
	/// one key space.
	/// </summary>
	private static int GetInt(string key, int val) {
		return HowinEncryption.GetPlayerPrefs(key, val);
	}
	private static void SetInt(string key, int val) {
		HowinEncryption.SetPlayerPrefs(key, val);
	}
	private static string GetString(string key, string val) {
		return HowinEncryption.GetPlayerPrefs(key, val);
	}
	private static void SetString(string key, string val) {
		HowinEncryption.SetPlayerPrefs(key, val);
	}
	
	/// <summary>
	/// On a first run, while FirstGame is still 0, it adds 100 of DataItemID.physical and sets
	/// FirstGame to 1 so the grant happens once.
	/// </summary>
	public static void Init() {
		if(GetFirstGame() == 0) {
			// 玩家第一次进游戏，初始化数据
            AddItemCount(DataItemID.physical, 100);
			SetFirstGame(1);
		}

		// 修正物品
		if(GetItemCount(100) == 0) {
			AddItemCount(100, 1);
		}
		if(GetItemCount(960) == 0) {
			AddItemCount(960, 1);
		}
	}
}

/*
 * Holds the game's configuration tables in static lists and answers lookups on them. Init loads
 * each table by name, then ResetPushId indexes the push table into two dictionaries. Most getters
 * scan their list in order and return the first row whose key matches, or null. Equipment getters
 * that take a level work in two steps. They first find the role, snowboard or weapon row, then
 * turn the level 1 to 5 into that row's level-row id and look it up. All state is static and
 * shared, so the lookups assume Init has already run.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class DataCenter
{
	public static List<DataRoleVO> dataRoleList  = new List<DataRoleVO>();
	public static List<DataRoleLevelVO> dataRoleLevelList = new List<DataRoleLevelVO>();
	
	public static List<DataSnowboardVO> dataSnowboardList = new List<DataSnowboardVO>();
	public static List<DataSnowboardLevelVO> dataSnowboardLevelList = new List<DataSnowboardLevelVO>();

	public static List<DataWeaponVO> dataWeaponList = new List<DataWeaponVO>();
	public static List<DataWeaponLevelVO> dataWeaponLevelList = new List<DataWeaponLevelVO>();

	public static List<DataDropPropVO> dataDropPropList = new List<DataDropPropVO>();
	public static List<DataLevelVO> dataLevelList = new List<DataLevelVO>();
	/// <summary>
	/// Activity levels use the same DataLevelVO type as dataLevelList but sit in their own list.
	/// GetDataLevel picks between the two by LevelGameType.
	/// </summary>
	public static List<DataLevelVO> dataLevelActivityList = new List<DataLevelVO>();

	public static List<DataPropBuyVO> dataPropBuyList = new List<DataPropBuyVO>();

	public static List<DataCardPropVO> dataCardPropList = new List<DataCardPropVO>();

	public static List<DataPushVO> dataPushList = new List<DataPushVO>();

    public static List<DataCupVO> dataCupList = new List<DataCupVO>();

	public static List<DataDailyGiftVO> dataDailyGiftList = new List<DataDailyGiftVO>();
	
	public static List<DataGiftVO> dataGiftList = new List<DataGiftVO>();
	
    public static List<DataCupLevelVO> dataCupLevelList = new List<DataCupLevelVO>();

    public static List<DataItemDataVO> dataItemDataList = new List<DataItemDataVO>();

	/// <summary>
	/// Maps a level number onto the level-row id stored on an equipment row. Levels 1 to 5 pick
	/// level1Id to level5Id, and any other value, such as 0 or 7, falls back to level1Id. A null
	/// row gives -1, which the public overloads treat as not found.
	/// </summary>
	private static int GetEquipLevelId(DataEquipVO equipVO, int levelVal) {
		if(equipVO == null) {
			return -1;
		}
		switch(levelVal) {
		case 1:
			return equipVO.level1Id;
		case 2:
			return equipVO.level2Id;
		case 3:
			return equipVO.level3Id;
		case 4:
			return equipVO.level4Id;
		case 5:
			return equipVO.level5Id;
		default:
			break;
		}
		return equipVO.level1Id;
	}

    /// <summary>
    /// Scans in list order, so if two rows share an id the earlier one wins, and returns null when
    /// nothing matches. The other single-key getters below work the same way.
    /// </summary>
    public static DataRoleVO GetDataRole(int idVal) {
		for(int i =0;i<dataRoleList.Count;i++) {
			if(dataRoleList[i].id == idVal) {
                return dataRoleList[i];
            }
        }
        return null;
    }

    public static DataRoleLevelVO GetDataRoleLevel(int idVal) {
        for(int i =0;i<dataRoleLevelList.Count;i++) {
            if(dataRoleLevelList[i].id == idVal) {
                return dataRoleLevelList[i];
            }
        }
        return null;
    }

	/// <summary>
	/// Finds the role row first, then its level row. For example, if role 3 has level2Id 302,
	/// asking for role 3 at level 2 returns the roleLevel row with id 302. A missing role gives -1
	/// and so null. The snowboard and weapon overloads follow the same path.
	/// </summary>
	public static DataRoleLevelVO GetDataRoleLevel(int roleId, int levelVal) {
		levelVal = GetEquipLevelId(GetDataRole(roleId), levelVal);
		if(levelVal < 0) {
			return null;
		}
		return GetDataRoleLevel(levelVal);
	}

	public static DataSnowboardVO GetDataSnowboard(int idVal) {
		for(int i =0;i<dataSnowboardList.Count;i++) {
			if(dataSnowboardList[i].id == idVal) {
				return dataSnowboardList[i];
			}
		}
		return null;
	}

	public static DataSnowboardLevelVO GetDataSnowboardLevel(int idVal) {
		for(int i =0;i<dataSnowboardLevelList.Count;i++) {
			if(dataSnowboardLevelList[i].id == idVal) {
				return dataSnowboardLevelList[i];
			}
		}
		return null;
	}

	public static DataSnowboardLevelVO GetDataSnowboardLevel(int snowboardId, int levelVal) {
		levelVal = GetEquipLevelId(GetDataSnowboard(snowboardId), levelVal);
		if(levelVal < 0) {
			return null;
		}
		return GetDataSnowboardLevel(levelVal);
	}


	public static DataWeaponVO GetDataWeapon(int idVal) {
		for(int i =0;i<dataWeaponList.Count;i++) {
			if(dataWeaponList[i].id == idVal) {
				return dataWeaponList[i];
			}
		}
		return null;
	}
	
	public static DataWeaponLevelVO GetDataWeaponLevel(int idVal) {
		for(int i =0;i<dataWeaponLevelList.Count;i++) {
			if(dataWeaponLevelList[i].id == idVal) {
				return dataWeaponLevelList[i];
			}
		}
		return null;
	}
	
	public static DataWeaponLevelVO GetDataWeaponLevel(int WeaponId, int levelVal) {
		levelVal = GetEquipLevelId(GetDataWeapon(WeaponId), levelVal);
		if(levelVal < 0) {
			return null;
		}
		return GetDataWeaponLevel(levelVal);
	}

    public static DataCupVO GetDataCup(int idVal) {
        for (int i = 0; i < dataCupList.Count; i++) {
            if (dataCupList[i].id == idVal) {
                return dataCupList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the cup whose endLevel equals levelId. The scan stops with null at the first
    /// endLevel above levelId, so dataCupList must be ordered by ascending endLevel. For example,
    /// with endLevels 5 and 10, levelId 10 returns the second cup, while levelId 7 returns null at
    /// the second row.
    /// </summary>
    public static DataCupVO GetDataCupOfLevel(int levelId) {
        for (int i = 0; i < dataCupList.Count; i++) {
            if (dataCupList[i].endLevel == levelId) {
                return dataCupList[i];
            } else if (dataCupList[i].endLevel > levelId) {
                return null;
            }
        }
        return null;
    }

    public static DataCupLevelVO GetDataCupLevel(int idVal) {
        // The fast path assumes row ids run 1, 2, 3 in list order, so id 3 is checked at index 2.
        // If that row's id differs, a full scan finds the row anywhere in the list.
        if (dataCupLevelList.Count > idVal-1 && dataCupLevelList[idVal-1].id == idVal) {
            return dataCupLevelList[idVal - 1];
        } else {
            for (int i = 0; i < dataCupLevelList.Count; i++) {
                if (dataCupLevelList[i].id == idVal) {
                    return dataCupLevelList[i];
                }
            }
            return null;
        }
    }

    public static DataDropPropVO GetDataDropProp(int levelIdVal) {
        for (int i = 0; i < dataDropPropList.Count; i++)
        {
            if (dataDropPropList[i].levelId == levelIdVal)
            {
                return dataDropPropList[i];
            }
        }
        return null;
    }

	public static DataLevelVO GetDataLevel(int levelIdVal, LevelGameType levelGameType = LevelGameType.Def) {
		switch(levelGameType) {
		// The default branch covers LevelGameType.Def and every value other than Activity.
		default:
			return GetDataLevelLevel(levelIdVal);
		case LevelGameType.Activity:
			return GetDataLevelActivity(levelIdVal);
		}
	}

    private static DataLevelVO GetDataLevelLevel(int levelIdVal) {
        for (int i = 0; i < dataLevelList.Count; i++) {
            if (dataLevelList[i].levelId == levelIdVal) {
                return dataLevelList[i];
            }
        }
        return null;
    }

	private static DataLevelVO GetDataLevelActivity(int levelIdVal) {
		for (int i = 0; i < dataLevelActivityList.Count; i++) {
			if (dataLevelActivityList[i].levelId == levelIdVal) {
				return dataLevelActivityList[i];
			}
		}
		return null;
	}

	public static DataPropBuyVO GetPropBuyLevel(int id) {
		for (int i = 0; i < dataPropBuyList.Count; i++) {
			if (dataPropBuyList[i].id == id) {
				return dataPropBuyList[i];
			}
		}
		return null;
	}


    /// <summary>
    /// Collects every row for the item in list order, and returns an empty array, not null, when
    /// none match.
    /// </summary>
    public static DataPropBuyVO[] GetPropBuyLevelList(int itemId) {
        List<DataPropBuyVO> _list = new List<DataPropBuyVO>();
        for (int i = 0; i < dataPropBuyList.Count; i++) {
            if (dataPropBuyList[i].itemId == itemId) {
                _list.Add(dataPropBuyList[i]);
            }
        }
        return _list.ToArray();
    }

    public static DataCardPropVO GetCardPropList(int gameLevelId) {
        for (int i= 0; i < dataCardPropList.Count; i++) {
            if (dataCardPropList[i].gameLevel == gameLevelId) {
                return dataCardPropList[i];
            }
        }
        return null;
    }

    public static DataDailyGiftVO GetDailyGiftList(int _dailyId) {
        for (int i = 0; i < dataDailyGiftList.Count; i++) {
            if (dataDailyGiftList[i].id == _dailyId) {
                return dataDailyGiftList[i];
            }
        }
        return null;
    }

    public static DataGiftVO GetGiftList(int _giftId) {
        for (int i = 0; i < dataGiftList.Count; i++) {
            if (dataGiftList[i].id == _giftId) {
                return dataGiftList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Both maps point into dataPushList by row index. This one is keyed by GetPushKey strings, and
    /// pushIdDir below is keyed by push id.
    /// </summary>
    private static Dictionary<string, int> pushLevelDir = new Dictionary<string, int>();
    private static Dictionary<int, int> pushIdDir = new Dictionary<int, int>();
    /// <summary>
    /// Must run once, after dataPushList is loaded. Both dictionaries are filled with Add and not
    /// cleared here, and Add throws ArgumentException when two rows produce the same key or id.
    /// </summary>
    static void ResetPushId() {
        int tempId = 0;
        DataPushVO pushVO;
        for (int i = 0; i < dataPushList.Count; i++) {
            pushVO = dataPushList[i];
            // A row with id 0 takes the previous row's id plus one: after id 7 it becomes 8, and a
            // first row becomes 1. Such a row is indexed by id only, not by level key.
            if (pushVO.id == 0) {
                pushVO.id = tempId + 1;
            } else if(pushVO.gameSite != DataPushGameSite.空的) {
                pushLevelDir.Add(GetPushKey(pushVO.levelId, pushVO.gameSite, pushVO.playType), i);
            }
            pushIdDir.Add(pushVO.id, i);
            tempId = pushVO.id;
        }
    }

    /// <summary>
    /// Joins the level id and both enum values as integers with underscores: level 12 with enum
    /// values 3 and 0 gives "12_3_0". ResetPushId and GetPush depend on building keys the same way.
    /// </summary>
    static string GetPushKey(int levelId, DataPushGameSite gameSite, DataPushPlayTimesType playType) {
        return levelId + "_" + (int)gameSite + "_" + (int)playType;
    }

    /// <summary>
    /// 根据关卡id 游戏状态 游戏次数类型(首次又或者再次) 获取 下一个 推送表的 数据
    /// </summary>
    /// <param name="levelId">Level identifier.</param>
    /// <param name="gameSite">Game site.</param>
    /// <param name="playTimesType">Play times type.</param>
    public static DataPushVO GetPush(int levelId, DataPushGameSite gameSite, DataPushPlayTimesType playTimesType) {
        int pushId;
        // A row keyed with DataPushPlayTimesType.不检测 matches every play type and is checked first,
        // so it shadows any row for the same level and site that names a specific play type.
        if (pushLevelDir.TryGetValue(GetPushKey(levelId, gameSite, DataPushPlayTimesType.不检测), out pushId)) {
            return dataPushList[pushId];
        }
        // Only 首次 and 再次 go on to a key with a specific play type. Any other value returns null.
        if (playTimesType == DataPushPlayTimesType.首次 
            && pushLevelDir.TryGetValue(GetPushKey(levelId, gameSite, playTimesType), out pushId)) {
            return dataPushList[pushId];
        } else if (playTimesType == DataPushPlayTimesType.再次 
            && pushLevelDir.TryGetValue(GetPushKey(levelId, gameSite, playTimesType), out pushId)) {
            return dataPushList[pushId];
        }
        return null;
    }

    /// <summary>
    /// Also finds rows whose ids were assigned by ResetPushId because they were stored as 0.
    /// </summary>
    public static DataPushVO GetPush(int id) {
        int pushId;
        if(pushIdDir.TryGetValue(id, out pushId)) {
            return dataPushList[pushId];
        }
        return null;
    }

    public static int GetDataItemInt(int itemId) {
        DataItemDataVO _dataItemDataVO = GetItemData(itemId);
        if (_dataItemDataVO != null) {
            // The data string must hold an integer, or int.Parse throws FormatException. A missing
            // row returns 0.
            return int.Parse(_dataItemDataVO.data);
        }
        return 0;
    }

    private static DataItemDataVO GetItemData(int itemId) {
        for (int i = 0; i < dataItemDataList.Count; i++) {
            if (dataItemDataList[i].id == itemId) {
                return dataItemDataList[i];
            }
        }
        return null;
    }
	
	/// <summary>
	/// Loads each table by name into its static field. Passing the field by ref lets the load
	/// replace the list instance itself.
	/// </summary>
	public static void Init() {
		callback = LoadConfigCallback;
		LoadConfig("role", ref dataRoleList);
		LoadConfig("roleLevel", ref dataRoleLevelList);
		LoadConfig("snowboard", ref dataSnowboardList);
		LoadConfig("snowboardLevel", ref dataSnowboardLevelList);
		LoadConfig("weapon", ref dataWeaponList);
		LoadConfig("weaponLevel", ref dataWeaponLevelList);
		LoadConfig("push", ref dataPushList);
		LoadConfig("dropProp", ref dataDropPropList);
		LoadConfig("level", ref dataLevelList);
		LoadConfig("levelActivity", ref dataLevelActivityList);
		LoadConfig("PropBuy", ref dataPropBuyList);
		LoadConfig("cardProp", ref dataCardPropList);
		LoadConfig("dailyGift", ref dataDailyGiftList);
		LoadConfig("pushGift", ref dataGiftList);
        LoadConfig("cup", ref dataCupList);
		LoadConfig("cupLevel", ref dataCupLevelList);
        LoadConfig("itemData", ref dataItemDataList);
		// Runs last because it indexes dataPushList, which the "push" load above fills.
		ResetPushId();
	}

	static CallBack_Void_S callback;
	static void LoadConfigCallback(string nameStr) {
	}
}

/*
 * Loads a list of price entries from a config file into a static dictionary keyed by id and
 * answers lookups by id. Initialize may switch to a versioned file name, loads the file with
 * OnConfigUpdateResult passed as the callback, and refills the dictionary. OnConfigUpdateResult
 * repeats the same load. CreateDefaultPayConfig writes an eight-entry sample list under the
 * current file name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameData;

/// <summary>
/// An entry may carry several non-zero prices at once, such as id 6 in the sample list, which has
/// both 50 diamonds and 8 money.
/// </summary>
[Serializable]
public class PayConfigItem
{
	public int id = 0;
	public string desc = "desc";
	public int priceInCoin = 0;
	public int priceInDiamond = 0;
	public float priceInMoney = 0;  //现金，单位元
	public int buyInFragmentId = 0; //碎片id
	public int priceInFragment = 0; //碎片价格
    public int priceInLess = 0;
}

public class PayConfigManager
{
	/// <summary>
	/// Static and rewritten by Initialize, so once the versioned name is chosen, later loads and
	/// writes use it.
	/// </summary>
	public static string Pay_Config_File_Name = "pay_config";
	private static Dictionary<int, PayConfigItem> configs = new Dictionary<int, PayConfigItem>();
	public static void Initialize()
	{
        string v = GameDataManager.getValstr(G_DataType.Stall_Config_Version);
        // Example: version "3" gives "pay_config-v3". A second Initialize call builds from the
        // already changed name and checks "pay_config-v3-v3".
        string newCfgName = Pay_Config_File_Name + "-v" + v;
        if (FileUtil.HasCfg(newCfgName))
            Pay_Config_File_Name = newCfgName;

		List<PayConfigItem> list = new List<PayConfigItem>();
		FileUtil.loadConfig<List<PayConfigItem>>(Pay_Config_File_Name, ref list, OnConfigUpdateResult);

        // On a null or empty list the old entries are kept and only an error is logged.
        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            configs.Clear();
            for (int i = 0; i < count; i++)
            {
                PayConfigItem item = list[i];
                // Dictionary.Add throws on a repeated id. Since Clear has already run, the map
                // then holds only the entries read before the duplicate.
                configs.Add(item.id, item);
            }
        }
        else
        {
            Debug.LogError("加载价格配置文件出错");
        }
		
	}

    /// <summary>
    /// Ignores param, reloads from the current file name and passes itself again as the callback.
    /// </summary>
    public static void OnConfigUpdateResult(string param)
    {
        List<PayConfigItem> list = new List<PayConfigItem>();
        FileUtil.loadConfig<List<PayConfigItem>>(Pay_Config_File_Name, ref list, OnConfigUpdateResult);
        Debug.LogError("计费配置文件更新");

        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            configs.Clear();
            for (int i = 0; i < count; i++)
            {
                PayConfigItem item = list[i];
                configs.Add(item.id, item);
            }
        }
        else
        {
            Debug.LogError("加载价格配置文件出错");
        }
    }

	/// <summary>
	/// Returns null for an id that is not loaded, so callers must check before reading prices.
	/// </summary>
	public static PayConfigItem getPayConfig(int configId)
	{
		if(configs.ContainsKey(configId))
		{
			return configs[configId];
		}
		return null;
	}

	[ContextMenu("生成默认价格配置文件")]
	public static void CreateDefaultPayConfig()
	{
		List<PayConfigItem> list = new List<PayConfigItem>();

		PayConfigItem item = new PayConfigItem();
		item.id = 1;
		item.desc = "免费";
		item.priceInCoin = 0;
		item.priceInDiamond = 0;
		item.buyInFragmentId = 0;
		item.priceInFragment = 0;
		item.priceInMoney = 0;
        item.priceInLess = 0;
		list.Add(item);

		item = new PayConfigItem();
        item.id = 2;
        item.desc = "1000金币";
        item.priceInCoin = 1000;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 0;
        item.priceInLess = 10000;
        list.Add(item);

		item = new PayConfigItem();
		item.id = 3;
		item.desc = "20钻石";
		item.priceInCoin = 0;
		item.priceInDiamond = 20;
		item.buyInFragmentId = 0;
		item.priceInFragment = 0;
		item.priceInMoney = 0;
        item.priceInLess = 70;
        list.Add(item);

		item = new PayConfigItem();
        item.id = 4;
        item.desc = "6元";
        item.priceInCoin = 0;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 6;
        item.priceInLess = 0;
        list.Add(item);

		item = new PayConfigItem();
		item.id = 5;
		item.desc = "1040碎片";
		item.priceInCoin = 0;
		item.priceInDiamond = 0;
		item.buyInFragmentId = 1040;
		item.priceInFragment = 10;
		item.priceInMoney = 0;
        item.priceInLess = 0;
        list.Add(item);

        item = new PayConfigItem();
        item.id = 6;
        item.desc = "50钻石 或者 8元";
        item.priceInCoin = 0;
        item.priceInDiamond = 50;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 8;
        item.priceInLess = 70;
        list.Add(item);

        item = new PayConfigItem();
        item.id = 7;
        item.desc = "50000 或者 8元";
        item.priceInCoin = 50000;
        item.priceInDiamond = 0;
        item.buyInFragmentId = 0;
        item.priceInFragment = 0;
        item.priceInMoney = 8;
        item.priceInLess = 60000;
        list.Add(item);

        item = new PayConfigItem();
        item.id = 8;
        item.desc = "50钻石 或者 碎片";
        item.priceInCoin = 0;
        item.priceInDiamond = 50;
        item.buyInFragmentId = 1040;
        item.priceInFragment = 10;
        item.priceInMoney = 0;
        item.priceInLess = 70;
        list.Add(item);


        // Overwrites the file under the current name, which is the versioned one if Initialize
        // switched it.
        FileUtil.writeConfigToFile<List<PayConfigItem>>(Pay_Config_File_Name, list, false);

        
	}
}

/*
 * Loads the big-wheel configuration lists from config files in Awake and keeps them on one
 * persistent instance, with id-keyed dictionaries for the wheel and chance entries. When FileUtil
 * calls OnCfgUpdateResult with a list name, that list is reloaded the same way. Cleared star
 * values are saved through PlayerUtils under "BigWheelManager." plus a wheel config id, and that
 * id is found by matching competition version and reward item id. Context-menu methods write
 * one-entry template lists under the names the loader reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// One wheel row: id keys bigWheelConfigDict and the saved star key, while competition_version
/// together with rewarditem_id selects the row in GetBigWheelCfgId.
/// </summary>
[Serializable]
public class BigWheelConfig
{
    public int id;
    public int rewarditem_id;
    public int competition_version;          //赛事版本

    public string use_payconfigs = "";  //使用较非支付界面
    public string results = "";      //使用的转盘结果
    public string chancesid = "";    //使用的每颗星的概率
    public string fromserver = "";       //是否使用服务器下发转盘广播
    public string ifsingle = "";     //奖励号是组合的还是单个的
}

/// <summary>
/// id keys bigWheelChanceConfigDict.
/// </summary>
[Serializable]
public class BigWheelChanceConfig
{
    public int id;
    public string chances = "";
}

[Serializable]
public class BigWheelDengColorsConfig
{
    public int colorid;
    public int r, g, b, a;
}

/// <summary>
/// Loaded into bwBroadCastConfigList only; no dictionary is built for these rows.
/// </summary>
[Serializable]
public class BigWheelBroadCastConfig
{
    public string desc = "";
    public string itemname = "";
    public int itemnum;
    public int chance;
    public int id;
    public int competition_version;          //赛事版本

}

public class UIBigWheelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until then, and a later Awake on another copy replaces it.
    /// </summary>
    public static UIBigWheelManager instance;
    public bool isMusicOn;

    [HideInInspector]
    public List<BigWheelConfig> bigWheelConfigList;           //所有转盘配置信息
    [HideInInspector]
    public Dictionary<int, BigWheelConfig> bigWheelConfigDict;

    [HideInInspector]
    public List<BigWheelDengColorsConfig> bwdColorsConfigList;      //所有灯颜色配置信息

    [HideInInspector]
    public int bigWheelCfgId;

    [HideInInspector]
    public List<BigWheelChanceConfig> bigWheelChanceConfigList;           //所有转盘的机会配置信息
    [HideInInspector]
    public Dictionary<int, BigWheelChanceConfig> bigWheelChanceConfigDict;

    public bool isUseBroadCast;           //是否使用广播
    public int BroadCast_MaxTime;            //最大
    [HideInInspector]
    public List<BigWheelBroadCastConfig> bwBroadCastConfigList;           //所有广播配置信息
    [HideInInspector]
    public List<CompetitionConfig> competitionConfigList;

    /// <summary>
    /// When true, Awake writes 0 under every loaded wheel config id on each startup.
    /// </summary>
    public bool isClearAllStars = true;

    /// <summary>
    /// Each block writes a list with one default-constructed entry under the same name
    /// LoadConfigXml reads; if a name differs, the loader reads a different file.
    /// </summary>
    [ContextMenu("CreateXml")]
    public void CreateXml()
    {

        {
            Debug.Log("转盘配置信息");
            List<BigWheelConfig> list = new List<BigWheelConfig>();
            BigWheelConfig bigWheelConfig = new BigWheelConfig();
            list.Add(bigWheelConfig);
            FileUtil.writeConfigToFile<System.Collections.Generic.List<BigWheelConfig>>("BigWheelConfigList", list, false);
        }

        {
            Debug.Log("转盘每颗星时不同的概率配置信息");
            List<BigWheelChanceConfig> list = new List<BigWheelChanceConfig>();
            BigWheelChanceConfig bigWheelChanceConfig = new BigWheelChanceConfig();
            list.Add(bigWheelChanceConfig);
            FileUtil.writeConfigToFile<System.Collections.Generic.List<BigWheelChanceConfig>>("BigWheelChanceConfigList", list, false);
        }

        {
            Debug.Log("转盘灯颜色配置信息");
            List<BigWheelDengColorsConfig> list = new List<BigWheelDengColorsConfig>();
            BigWheelDengColorsConfig bigWheelDengColorsConfig = new BigWheelDengColorsConfig();
            list.Add(bigWheelDengColorsConfig);
            FileUtil.writeConfigToFile<System.Collections.Generic.List<BigWheelDengColorsConfig>>("BigWheelDengColorsConfigList", list, false);
        }
        {
            Debug.Log("转盘广播信息");
            List<BigWheelBroadCastConfig> list = new List<BigWheelBroadCastConfig>();
            BigWheelBroadCastConfig bigWheelBroadCastConfig = new BigWheelBroadCastConfig();
            list.Add(bigWheelBroadCastConfig);
            FileUtil.writeConfigToFile<System.Collections.Generic.List<BigWheelBroadCastConfig>>("BigWheelBroadCastConfigList", list, false);
        }
    }
    [ContextMenu("Create赛事版本信息Xml")]
    public void CreateCompetitionXml()
    {
        Debug.Log("赛事版本配置信息");
        List<CompetitionConfig> list = new List<CompetitionConfig>();
        CompetitionConfig bigWheelConfig = new CompetitionConfig();
        list.Add(bigWheelConfig);
        FileUtil.writeConfigToFile<System.Collections.Generic.List<CompetitionConfig>>("CompetitionConfigList", list, false);
    }



    void Awake()
    {
        instance = this;
        // Keeps this object and its loaded lists alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // Must run before clearAllStars, which iterates the list this loads.
        LoadConfigXml();
        isMusicOn = true;
        if (isClearAllStars)
        {
            clearAllStars();
        }

    }
    private void LoadConfigXml()
    {
        // ref lets loadConfig replace the list, and the dictionary is rebuilt afterwards from it;
        // Dictionary.Add throws on a repeated key, so two rows with id 3 stop loading at the
        // second one.
        FileUtil.loadConfig("BigWheelConfigList", ref bigWheelConfigList, OnCfgUpdateResult, false);
        bigWheelConfigDict = new Dictionary<int, BigWheelConfig>();
        foreach (var item in bigWheelConfigList)
        {
            bigWheelConfigDict.Add(item.id, item);
        }


        FileUtil.loadConfig("BigWheelChanceConfigList", ref bigWheelChanceConfigList, OnCfgUpdateResult, false);
        bigWheelChanceConfigDict = new Dictionary<int, BigWheelChanceConfig>();
        foreach (var item in bigWheelChanceConfigList)
        {
            bigWheelChanceConfigDict.Add(item.id, item);
        }

        FileUtil.loadConfig("BigWheelDengColorsConfigList", ref bwdColorsConfigList, OnCfgUpdateResult, false);

        FileUtil.loadConfig("BigWheelBroadCastConfigList", ref bwBroadCastConfigList, OnCfgUpdateResult, false);
        FileUtil.loadConfig("CompetitionConfigList", ref competitionConfigList, OnCfgUpdateResult, false);
        // Resets every competition's hint to "0" on each launch; competition_id 5 gives the key
        // "BigWheelManager.5.Hint".
        foreach (var item in competitionConfigList)
        {
            PlayerUtils.Save("BigWheelManager." + item.competition_id + ".Hint", "0");
        }

    }

    /// <summary>
    /// Reloads only the named list and rebuilds its dictionary where one exists; other names fall
    /// through to default and do nothing. Unlike Awake, a reload neither resets competition hints
    /// nor clears stars.
    /// </summary>
    private void OnCfgUpdateResult(string cfgName)
    {
        switch (cfgName)
        {
            case "BigWheelConfigList":
                // Passing this method again keeps later updates routed here.
                FileUtil.loadConfig("BigWheelConfigList", ref bigWheelConfigList, OnCfgUpdateResult, false);
                bigWheelConfigDict = new Dictionary<int, BigWheelConfig>();
                foreach (var item in bigWheelConfigList)
                {
                    bigWheelConfigDict.Add(item.id, item);
                }
                break;
            case "BigWheelChanceConfigList":
                FileUtil.loadConfig("BigWheelChanceConfigList", ref bigWheelChanceConfigList, OnCfgUpdateResult, false);
                bigWheelChanceConfigDict = new Dictionary<int, BigWheelChanceConfig>();
                foreach (var item in bigWheelChanceConfigList)
                {
                    bigWheelChanceConfigDict.Add(item.id, item);
                }
                break;
            case "BigWheelDengColorsConfigList":
                FileUtil.loadConfig("BigWheelDengColorsConfigList", ref bwdColorsConfigList, OnCfgUpdateResult, false);
                break;
            case "BigWheelBroadCastConfigList":
                FileUtil.loadConfig("BigWheelBroadCastConfigList", ref bwBroadCastConfigList, OnCfgUpdateResult, false);

                break;
            case "CompetitionConfigList":
                FileUtil.loadConfig("CompetitionConfigList", ref competitionConfigList, OnCfgUpdateResult, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns instance, which is null until Awake has run.
    /// </summary>
    static public UIBigWheelManager SharedUIBigWheelManager()
    {
        return instance;
    }


    void Start()
    {

    }
    /// <summary>
    /// 获取转动配置ID
    /// </summary>
    /// <param name="cv"> 玩家赛事版本号</param>
    /// <param name="rewarditemid"> 获取猪币界面特殊界面号ID</param>
    /// <returns>配置ID值</returns>
    private int GetBigWheelCfgId(int cv, int rewarditemid)
    {
        // Linear scan where the first match wins; with no match it returns 0, so clearStars then
        // writes under "BigWheelManager.0".
        for (int i = 0; i < bigWheelConfigList.Count; i++)
        {
            if (bigWheelConfigList[i].competition_version == cv && bigWheelConfigList[i].rewarditem_id == rewarditemid)
            {
                return bigWheelConfigList[i].id;
            }
        }
        return 0;
    }

    public void clearStars(int cv, int rewarditemid)
    {
        int bigWheelcfgId = GetBigWheelCfgId(cv, rewarditemid);
        // For cv 2 and rewarditemid 7 matching a row with id 12, this saves 0 under
        // "BigWheelManager.12".
        PlayerUtils.Save("BigWheelManager." + bigWheelcfgId, 0);
    }
    /// <summary>
    /// Writes 0 under each config id in bigWheelConfigList, covering every wheel regardless of
    /// competition version.
    /// </summary>
    public void clearAllStars()
    {
        foreach (var item in bigWheelConfigList)
        {
            PlayerUtils.Save("BigWheelManager." + item.id, 0);
        }

    }

}

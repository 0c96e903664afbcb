using UnityEngine;
using System.Xml.Serialization;

public class DataPushVO
{
    /// <summary>
    /// 这个推送的id
    /// </summary>
    [XmlAttributeAttribute("id")]
    public int id;

    /// <summary>
    /// 关卡(推送任务针对的关卡)
    /// </summary>
    [XmlAttributeAttribute("levelId")]
    public int levelId;
    /// <summary>
    /// 关卡中进行推送的环节
    /// </summary>
    [XmlAttributeAttribute("gameSite")]
    public DataPushGameSite gameSite = DataPushGameSite.空的;
    /// <summary>
    /// 关卡内进入环节的类型是首次进而是再次
    /// </summary>
    [XmlAttributeAttribute("playTimesType")]
    public DataPushPlayTimesType playType = DataPushPlayTimesType.不检测;

    /// <summary>
    /// 行动类型(这个推送中玩家收到推送后会执行的操作是什么)
    /// </summary>
    [XmlAttributeAttribute("actionType")]
    public DataPushActionType actionType = DataPushActionType.空的;
    /// <summary>
    /// 推送行动1
    /// </summary>
    [XmlAttributeAttribute("action1")]
    public string action1 = "";
    /// <summary>
    /// 推送行动2
    /// </summary>
    [XmlAttributeAttribute("action2")]
    public string action2 = "";
}

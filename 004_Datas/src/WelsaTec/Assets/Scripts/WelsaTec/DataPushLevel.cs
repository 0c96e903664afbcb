/*
 * Loads push-level data from XML attributes. Each attribute, such as levelInfo, is bound to a
 * string property whose setter runs GetPushLevel and stores the resulting array of (type, id,
 * level) items in the matching public field. The getters return an empty string, so only reading
 * the attributes fills the arrays.
 */
using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;

/*推关关卡元素数据*/
[Serializable]
public class DataPushLevelItem
{
    /*类型*/
    public int type;
    /*ID*/
    public int id;
    /*数值等级*/
    public int level;

    /// <summary>
    /// Returns this so that a new item can be created and filled in one expression, as GetPushLevel
    /// does.
    /// </summary>
    public DataPushLevelItem CreatItem(int typeVal, int idVal, int levelVal)
    {
        type = typeVal;
        id = idVal;
        level = levelVal;
        return this;
    }
}

/*推关数据类*/
public class DataPushLevelVO
{

    /*推关关卡的ID*/
    [XmlAttribute("levelId")]
    public int levelId;
    [XmlAttribute("levelInfo")]
    public string tempLevelInfo
    {
        get
        {
            return "";
        }
        set
        {
            levelInfo = GetPushLevel(value);
        }
    }

    /*关卡场景中的物品*/
    public DataPushLevelItem[] levelInfo;
    [XmlAttribute("levelStart")]
    public string tempLevelStart
    {
        get
        {
            return "";
        }
        set
        {
            levelStart = GetPushLevel(value);
        }
    }
    /*关卡开始时物品*/
    public DataPushLevelItem[] levelStart;
    [XmlAttribute("levelLost")]
    public string tempLevelLost
    {
        get
        {
            return "";
        }
        set
        {
            levelLost = GetPushLevel(value);
        }
    }
    /*关卡失败时掉落物品 */
    public DataPushLevelItem[] levelLost;

    [XmlAttribute("levelStar1")]
    public string tempLevelStar1
    {
        get
        {
            return "";
        }
        set
        {
            levelStar1 = GetPushLevel(value);
        }
    }
    /*1星通过时 */
    public DataPushLevelItem[] levelStar1;

    [XmlAttribute("levelStar3")]
    public string tempLevelStar3
    {
        get
        {
            return "";
        }
        set
        {
            levelStar3 = GetPushLevel(value);
        }
    }
    /*3星通过时 */
    public DataPushLevelItem[] levelStar3;


    /// <summary>
    /// Any of '_', ',' or ';' separates tokens, so each run of three numbers forms one item
    /// whichever separator is used. For example, "1_2_3;4_5_6" gives six tokens, so levelCount is
    /// 6/3 = 2, producing items (1,2,3) and (4,5,6).
    /// </summary>
    public DataPushLevelItem[] GetPushLevel(string str)
    {
        char[] itemchar = new char[3] { '_', ',', ';' };
        /*物品个数*/
        int itemCount = 3;
        string[] starLevelInfoArray = str.Split(itemchar);
        // Integer division drops one or two trailing tokens. An empty string splits into one empty
        // token, which gives 0 items and an empty array.
        int levelCount = starLevelInfoArray.Length / itemCount;
        DataPushLevelItem[] newStarLevelInfo = new DataPushLevelItem[levelCount];
        for (int j = 0; j < levelCount; j++)
        {
            // int.Parse throws a FormatException on any non-numeric or empty token, such as one
            // left by a doubled separator.
            newStarLevelInfo[j] = new DataPushLevelItem().CreatItem(int.Parse(starLevelInfoArray[j * itemCount]),
                                                                    int.Parse(starLevelInfoArray[j * itemCount + 1]),
                                                                    int.Parse(starLevelInfoArray[j * itemCount + 2]));
        }
        return newStarLevelInfo;
    }

}

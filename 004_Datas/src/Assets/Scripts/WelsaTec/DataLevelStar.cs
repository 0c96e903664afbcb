/*
 * Holds one star requirement for passing a level: its type, descriptive text and star count, set
 * together by CreatItem.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

/*通过一关的要求（星星）*/
[Serializable]
public class DataLevelStar
{
    /*星级要求类型*/
    public LevelStarType type;
    /*星级要求信息*/
    public string starInfo;
    /*星级数*/
    public int value;

    public DataLevelStar CreatItem(LevelStarType typeVal, string starInfoVal, int val)
    {
        type = typeVal;
        starInfo = starInfoVal;
        value = val;
        return this;
    }
}

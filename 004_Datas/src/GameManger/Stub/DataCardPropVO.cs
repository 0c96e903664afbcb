/*
 * Describes card-draw prize rows keyed by gameLevel. The XML attributes mustGetItem, chooseGetItem
 * and firstGetItem arrive in string properties whose setters parse them with GetDropItem into
 * DataCardPropItem arrays.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class DataCardPropItem {
    public int itemId;
    public int count;
    /// <summary>
    /// 抽中概率
    /// </summary>
    public int percent;
    /// <summary>
    /// 显示用的icon
    /// </summary>
    public string spriteName;
    /// <summary>
    /// 显示用的icon的图集名字
    /// </summary>
    public string atlasName;
    /// <summary>
    /// Fills the fields and returns this, so a new item can be built in one expression.
    /// </summary>
    public DataCardPropItem CreatItem(int itemIdVal, int countVal, int percentVal, string _spriteName, string _atlasName) {
        itemId = itemIdVal;
        count = countVal;
        percent = percentVal;
        spriteName = _spriteName;
        atlasName = _atlasName;
        return this;
    }
}

public class DataCardPropVO {
    [XmlAttributeAttribute("gameLevel")]
    public int gameLevel;

    public DataCardPropItem[] mustGetItem;
    public DataCardPropItem[] choseGetItem;
    public DataCardPropItem[] firstGetItem;

    /// <summary>
    /// 必定获得的道具
    /// </summary>
    [XmlAttributeAttribute("mustGetItem")]
    public string mGetItem {
        // Reads back as an empty string. Only the setter carries data, filling mustGetItem.
        get {
            return "";
        }
        set {
            mustGetItem = GetDropItem(value);
        }
    }

    /// <summary>
    /// 多种选择一种的道具
    /// </summary>
    [XmlAttributeAttribute("chooseGetItem")]
    public string choGetItem {
        get {
            return "";
        }
        set {
            choseGetItem = GetDropItem(value);
        }
    }

    /// <summary>
    /// 首次获得的道具
    /// </summary>
    [XmlAttributeAttribute("firstGetItem")]
    public string firstChoGetItem {
        get {
            return "";
        }
        set {
            firstGetItem = GetDropItem(value);
        }
    }

    /// <summary>
    /// Splits on '_', ',' and ';' alike and reads fields in groups of five: itemId, count, percent,
    /// spriteName, atlasName. "1_2_50_a_b;3_1_50_c_d" yields two items. Integer division drops an
    /// incomplete last group, an empty string yields an empty array, and a non-numeric id, count or
    /// percent makes int.Parse throw.
    /// </summary>
    public DataCardPropItem[] GetDropItem(string str) {
        char[] temps = new char[] { '_', ',', ';' };
        int num = 5;
        string[] dropStrs = str.Split(temps);
        DataCardPropItem[] dropItems = new DataCardPropItem[dropStrs.Length / num];
        for (int i = 0; i < dropItems.Length; i++) {
            dropItems[i] = new DataCardPropItem().CreatItem(int.Parse(dropStrs[i * num]), int.Parse(dropStrs[i * num + 1]), int.Parse(dropStrs[i * num + 2]), dropStrs[i * num + 3], dropStrs[i * num + 4]);
        }
        return dropItems;
    }
}

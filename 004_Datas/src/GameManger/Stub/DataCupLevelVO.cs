/*
 * Describes a cup-level reward row whose items string is parsed on demand into DataCupLevelItemVO
 * entries.
 */
using UnityEngine;

public class DataCupLevelItemVO {
    public int itemId = 0;
    public int count = 0;
    /// <summary>
    /// 显示用的icon
    /// </summary>
    public string itemSpriteName = "";
    /// <summary>
    /// 显示用的icon的图集名字
    /// </summary>
    public string itemSpriteAtlas = "";

    public DataCupLevelItemVO CreatItem(int itemIdVal, int countVal, string _spriteName, string _atlasName) {
        itemId = itemIdVal;
        count = countVal;
        itemSpriteName = _spriteName;
        itemSpriteAtlas = _atlasName;
        return this;
    }
}

public class DataCupLevelVO
{
    public int id = 1;
    public string cupIcon = "";
    public int starCount = 1;
    
    public string items;
    private DataCupLevelItemVO[] itemList;
    /// <summary>
    /// Parses items on the first call and caches the array; an empty result is not cached, so it is
    /// parsed again on each call. Fields come in groups of four, split on '_', ',' or ';': itemId,
    /// count, sprite name and atlas name, so "2_100_s_a" gives one item.
    /// </summary>
    public DataCupLevelItemVO[] GetCupItem() {
        if (itemList != null && itemList.Length > 0) return itemList;

        int num = 4;
        string[] itemStrs = items.Split(new char[] { '_', ',', ';' });
        DataCupLevelItemVO[] _itemList = new DataCupLevelItemVO[itemStrs.Length / num];
        for (int i = 0; i < _itemList.Length; i++) {
            _itemList[i] = new DataCupLevelItemVO().CreatItem(int.Parse(itemStrs[i * num]), int.Parse(itemStrs[i * num + 1]), itemStrs[i * num + 2], itemStrs[i * num + 3]);
        }
        itemList = _itemList;
        return itemList;
    }
}

/*
 * Turns daily free-gift rows from XML into arrays of typed items. XmlSerializer hands each
 * everyDayForFreeItemsV0 to V3 attribute string to a property whose setter parses it with
 * GetDailyGiftItem and stores the array in the matching public field. Reading any of these
 * properties returns an empty string, not the source text. DataDailyGiftItem holds one item's id,
 * count, sprite name and atlas name.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class DataDailyGiftItem
{
   public int itemId;
   public int count;
   public string spriteName;
   public string atlasName;

   /// <summary>
   /// Fills this instance and returns it, so one expression can create and populate an item.
   /// </summary>
   public DataDailyGiftItem CreatItem(int itemIdVal, int countVal, string _spriteName, string _atlasName)
   {
      this.itemId = itemIdVal;
      this.count = countVal;

      this.spriteName = _spriteName;
      this.atlasName = _atlasName;
      return this;
   }
}

public class DataDailyGiftVO
{
    [XmlAttribute("dateId")]
    public int id = 0;

   [XmlAttribute("everyDayForFreeItemsV0")]
   public string eGetItem
   {
      set
      {
         everyDayGetItemV0= this.GetDailyGiftItem(value);
      }
      get
      {
         // The parsed data lives only in everyDayGetItemV0; the attribute text itself is not kept.
         return "";
      }
   }
    public DataDailyGiftItem[] everyDayGetItemV0;

    [XmlAttribute("everyDayForFreeItemsV1")]
    public string v1GetItem
    {
        set
        {
            everyDayGetItemV1 = this.GetDailyGiftItem(value);
        }
        get
        {
            return "";
        }
    }
    public DataDailyGiftItem[] everyDayGetItemV1;

    [XmlAttribute("everyDayForFreeItemsV2")]
    public string v2GetItem
    {
        set
        {
            everyDayGetItemV2 = this.GetDailyGiftItem(value);
        }
        get
        {
            return "";
        }
    }
    public DataDailyGiftItem[] everyDayGetItemV2;

    [XmlAttribute("everyDayForFreeItemsV3")]
    public string v3GetItem
    {
        set
        {
            everyDayGetItemV3 = this.GetDailyGiftItem(value);
        }
        get
        {
            return "";
        }
    }
    public DataDailyGiftItem[] everyDayGetItemV3;

   /// <summary>
   /// 获取Item列表，格式 ID_数量_图片名_图集名_ID_数量_图片名_图集名 ... ('_' ',' ';' 分隔)
   /// </summary>
   public DataDailyGiftItem[] GetDailyGiftItem(string str)
   {
      char[] sp = {'_',',',';'};

      int splitIndex = 4;

      // '_', ',' and ';' all split alike, so items are found by position alone. For example,
      // "101_2_icon_atlas,102_5_gem_atlas" gives 8 tokens.
      string[] itemStr = str.Split(sp);

      // Every four tokens make one item, and leftover tokens are dropped. For example, 8 tokens
      // give 2 items and 6 tokens give 1. An empty string splits into one empty token and gives an
      // empty array.
      int len = itemStr.Length / splitIndex;

      DataDailyGiftItem[] strList = new DataDailyGiftItem[len];

      for (int i = 0; i < len; i++)
      {
         // Tokens are read as id, count, sprite and atlas. If the id or count is not numeric,
         // int.Parse throws out of the property setter.
         strList[i] = new DataDailyGiftItem().CreatItem(int.Parse(itemStr[i*splitIndex+0]), int.Parse(itemStr[i*splitIndex+1]),itemStr[i*splitIndex+2],itemStr[i*splitIndex+3]);
        
      }

      return strList;
   }
}

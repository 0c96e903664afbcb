/*
 * Parses gift-pack rows from XML. The giftItems attribute goes through a property setter into
 * GetGiftItem, which splits it into DataGiftItem entries and stores them in getGiftItem. Reading
 * the property returns an empty string. The price id and the price texts are kept exactly as read.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class DataGiftItem
{
   public int itemId;
   public int count;
   public string spriteName;
   public string atlasName;

   /// <summary>
   /// Sets id, count, sprite and atlas, then returns this same instance for one-line construction.
   /// </summary>
   public DataGiftItem CreatItem(int itemIdVal, int countVal, string _spriteName, string _atlasName)
   {
      this.itemId = itemIdVal;
      this.count = countVal;

      this.spriteName = _spriteName;
      this.atlasName = _atlasName;
      return this;
   }
}

public class DataGiftVO
{
    [XmlAttribute("giftId")]
    public int id = 0;

    [XmlAttribute("priceId")]
    public int priceId;

    [XmlAttribute("priceTxt")]
    public string priceTxt;

    [XmlAttribute("giftItems")]
    public string gGetItem
    {
        set
        {
            getGiftItem = this.GetGiftItem(value);
        }
        get
        {
            return "";
        }
    }
    public DataGiftItem[] getGiftItem;

    [XmlAttribute("priceTxtFree")]
    public string priceTxtFree;

    /// <summary>
    /// 获取Item列表，格式 ID_数量_图片名_图集名_ID_数量_图片名_图集名 ... ('_' ',' ';' 分隔)
    /// </summary>
    public DataGiftItem[] GetGiftItem(string str)
    {
        char[] sp = { '_', ',', ';' };

        int splitIndex = 4;

        // '_', ',' and ';' are interchangeable here, so every four tokens in a row form one item.
        string[] itemStr = str.Split(sp);

        // Leftover tokens that do not fill a group of four are ignored. For example, 9 tokens give
        // 2 items. An empty string gives an empty array.
        int len = itemStr.Length / splitIndex;

        DataGiftItem[] strList = new DataGiftItem[len];

        for (int i = 0; i < len; i++)
        {
            // The id and count go through int.Parse, so a bad token throws out of the giftItems
            // setter while the XML is read.
            strList[i] = new DataGiftItem().CreatItem(int.Parse(itemStr[i * splitIndex + 0]), int.Parse(itemStr[i * splitIndex + 1]), itemStr[i * splitIndex + 2], itemStr[i * splitIndex + 3]);

        }

        return strList;
    }
}

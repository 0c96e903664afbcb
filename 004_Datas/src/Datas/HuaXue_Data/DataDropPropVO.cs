/*
 * Turns per-level drop tables from XML into arrays of DataDropPropItem. The normal, vip1, vip2 and
 * vip3 attributes each go to a string property whose setter calls GetDropItem and stores the
 * result in the array field of the same name. The getters return an empty string. Each item holds
 * an item id, a percent value, minimum and maximum counts for three star ratings, and a sprite
 * name and atlas name.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class DataDropPropItem
{
   public int itemId;
   public int percent;
   public int star1CountMin;
   public int star1countMax;
   public int star2CountMin;
   public int star2countMax;
   public int star3CountMin;
   public int star3countMax;
   public string spriteName;
   public string atlasName;

   /// <summary>
   /// Assigns the ten values in parameter order and returns this instance, so creating and filling
   /// an item can be one expression.
   /// </summary>
   public DataDropPropItem CreatItem(int itemIdVal, int percentVal, int star1CountMinVal, int star1CountmaxVal,int star2CountMinVal, int star2CountmaxVal,int star3CountMinVal, int star3CountmaxVal, string _spriteName, string _atlasName)
   {
      this.itemId = itemIdVal;
      this.percent = percentVal;
      this.star1CountMin = star1CountMinVal;
      this.star1countMax = star1CountmaxVal;
      this.star2CountMin = star2CountMinVal;
      this.star2countMax = star2CountmaxVal;
      this.star3CountMin = star3CountMinVal;
      this.star3countMax = star3CountmaxVal;
      this.spriteName = _spriteName;
      this.atlasName = _atlasName;
      return this;
   }
}

public class DataDropPropVO
{
   [XmlAttribute("levelId")]
   public int levelId;
   /// <summary>
   /// The property tempVIP3 is bound to the "normal" attribute and fills the normal field, not
   /// vip3.
   /// </summary>
   [XmlAttribute("normal")]
   public string tempVIP3
   {
      set
      {
         normal = this.GetDropItem(value);
      }
      get
      {
         return "";
      }
   }
   public DataDropPropItem[] normal;

   [XmlAttribute("vip1")]
   public string tempVip1
   {
      set
      {
         vip1 = this.GetDropItem(value);
      }
      get
      {
         return "";
      }
   }
   public DataDropPropItem[] vip1;

   [XmlAttribute("vip2")]
   public string tempVip2
   {
      set
      {
         vip2 = this.GetDropItem(value);
      }
      get
      {
         return "";
      }
   }
   public DataDropPropItem[] vip2;

   [XmlAttribute("vip3")]
   public string tempVip3
   {
      set
      {
         vip3 = this.GetDropItem(value);
      }
      get
      {
         return "";
      }
   }
   public DataDropPropItem[] vip3;

   /// <summary>
   /// 获取掉落列表，格式 ID，%，三种星级的数量min，数量max，图片名，图集名; ,(逗号)或;(分号)分隔
   /// </summary>
   public DataDropPropItem[] GetDropItem(string str)
   {
      // Unlike the gift parsers, '_' is not a separator here, so underscores inside sprite or
      // atlas names are kept.
      char[] sp = {',', ';'};

      int splitIndex = 10;

      string[] itemStr = str.Split(sp);

      // Each item takes ten tokens. For example, 25 tokens give 2 items and the last 5 are
      // ignored. An empty string gives an empty array.
      int len = itemStr.Length / splitIndex;

      DataDropPropItem[] strList = new DataDropPropItem[len];
      for (int i = 0; i < len; i++)
      {
         // Tokens 0 to 7 are parsed as integers in this order: id, percent, then minimum and
         // maximum for star 1, star 2 and star 3. Tokens 8 and 9 stay as strings. If any numeric
         // token is bad, int.Parse throws.
         strList[i] = new DataDropPropItem().CreatItem(int.Parse(itemStr[i * splitIndex + 0]), int.Parse(itemStr[i * splitIndex + 1]), int.Parse(itemStr[i * splitIndex + 2]), int.Parse(itemStr[i * splitIndex + 3])
            , int.Parse(itemStr[i * splitIndex + 4]), int.Parse(itemStr[i * splitIndex + 5]), int.Parse(itemStr[i * splitIndex + 6]), int.Parse(itemStr[i * splitIndex + 7]), itemStr[i * splitIndex + 8], itemStr[i * splitIndex + 9]);
      }
      return strList;
   }
}

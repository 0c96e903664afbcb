/*
 * Item definition read from XML attributes. Count and Level are kept out of the XML and filled
 * from save data.
 */
using System.Xml.Serialization;

/// <summary>
/// 物品: 定义来自 item 表, 数量与等级是存档
/// </summary>
public class Item
{
	[XmlAttribute("id")]
	public int itemId;

	[XmlAttribute("name")]
	public string name = "";

	[XmlAttribute("tag")]
	public string tag = "";

	[XmlAttribute("spriteName")]
	public string spriteName = "";

	[XmlAttribute("quality")]
	public int quality;

	[XmlIgnore]
	public int Count;

	[XmlIgnore]
	public int Level = 1;

	public Item Clone(int level, int count)
	{
		// MemberwiseClone is shallow, but the fields are ints and strings, so changing the copy's
		// values leaves the original as it was.
		Item item = (Item)MemberwiseClone();
		item.Level = level;
		item.Count = count;
		return item;
	}
}

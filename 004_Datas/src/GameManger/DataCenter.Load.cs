/*
 * Deserializes an XML table from Resources into a list passed by ref, then reports the table name
 * to the shared callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public partial class DataCenter
{
	public static List<DataPushLevelVO> dataPushLevelList = new List<DataPushLevelVO>();

	/// <summary>
	/// 读取 Resources 中的 xml 表 (ArrayOf类名 / 类名 行, 列为 XmlAttribute), 读完回调表名
	/// </summary>
	static void LoadConfig<T>(string nameStr, ref List<T> list)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(nameStr);
		// A missing asset only logs: the list keeps its old contents and the callback is skipped.
		if (textAsset == null) {
			Debug.LogError("DataCenter LoadConfig 找不到 " + nameStr);
			return;
		}
		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
		using (StringReader reader = new StringReader(textAsset.text)) {
			// The list is replaced, not appended to.
			list = (List<T>)serializer.Deserialize(reader);
		}
		Debug.Log("DataCenter LoadConfig " + nameStr + " " + list.Count);
		if (callback != null) {
			callback(nameStr);
		}
	}
}

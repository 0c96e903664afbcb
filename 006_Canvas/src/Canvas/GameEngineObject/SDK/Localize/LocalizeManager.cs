/*
 * Maps text keys to strings chosen per ad channel, read from the "localize" config. The static
 * constructor loads that list once and splits it into a map for the current AD_CHANNEL and a map
 * for the default channel. GetString looks in the channel map, then the default map, then the
 * caller's fallback. CreateDefault writes a template config, and CreateResCls generates a Res
 * class of key constants from every channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

public class LocalizeManager
{
	/// <summary>
	/// Channel whose entries fill the default map, used when the current channel lacks a key or has
	/// it empty.
	/// </summary>
	private const string DefaultChannel = "9999999";
	/// <summary>
	/// Writes two channel entries, each holding two empty items, to the "localize" config.
	/// </summary>
	public static void CreateDefault()
	{
		List<Localize> list = new List<Localize>();

		Localize data = new Localize();
		data.channel = "0002160";
		data.items = new List<LocalizeItem>();
		data.items.Add(new LocalizeItem());
		data.items.Add(new LocalizeItem());
		list.Add(data);

		data = new Localize();
		data.channel = DefaultChannel;
		data.items = new List<LocalizeItem>();
		data.items.Add(new LocalizeItem());
		data.items.Add(new LocalizeItem());
		list.Add(data);

		FileUtil.writeConfigToFile<List<Localize>>("localize", list, false);
	}

	/// <summary>
	/// Gathers every distinct key across all channels, in first-seen order, and rewrites Res.cs
	/// under clsPath.
	/// </summary>
	public static void CreateResCls(string clsPath) {
		List<Localize> list = new List<Localize>();
		FileUtil.loadConfig<List<Localize>>("localize", ref list, null, false);
		List<string> keyList = new List<string>();
		if (list != null) {
			int count = list.Count;
			Localize data;
			int countItem;
			for (int i = 0; i < count; i++) {
				data = list[i];
				countItem = data.items.Count;
				LocalizeItem item;
				for (int n = 0; n < countItem; n++) {
					item = data.items[n];
					if (!keyList.Contains(item.key)) {
						keyList.Add(item.key);
					}
				}
			}
		}
		string filepath = clsPath + "/" + "Res.cs";
		FileInfo Info = new FileInfo(filepath);
		// Any existing Res.cs is deleted first, because FileMode.CreateNew fails when the file
		// exists.
		if (Info.Exists) {
			File.Delete(filepath);
		}
		FileStream fileStream = new FileStream(filepath, FileMode.CreateNew);
		StreamWriter sw = new StreamWriter(fileStream);
                sw.WriteLine("public class Res {\n");
		int keyCount = keyList.Count;
		for (int i = 0; i < keyCount; i++) {
			string key = keyList[i];
			// Each key becomes a constant named after itself; for example, key title gives public
			// const string title = "title";.
			sw.WriteLine("\t\tpublic const string " + key + " = \"" + key + "\";\n");
		}
		sw.WriteLine("}");
		sw.Close();
		fileStream.Close();
	}

	private static Dictionary<string, string> mLocalizeMap = new Dictionary<string, string>();
	private static Dictionary<string, string> mDefaultLocalizeMap = new Dictionary<string, string>();
	/// <summary>
	/// Runs once, on first use of any static member, so AD_CHANNEL must already be set by then.
	/// When the channel repeats a key, the first value wins.
	/// </summary>
	static LocalizeManager()
	{
		List<Localize> list = new List<Localize>();
		FileUtil.loadConfig<List<Localize>>("localize", ref list, null, false);
		string channel = GameDataManager.getValstr(G_DataType.AD_CHANNEL);
		if (list != null) {
			int count = list.Count;
			Localize data;
			for (int i = 0; i < count; i++)
			{
				data = list[i];
				// A channel equal to the current one fills only the channel map, even if it is
				// also the default channel.
				if (data.channel.Equals(channel))
				{
					int countItem = data.items.Count;
					LocalizeItem item;
					for (int n = 0; n < countItem; n++)
					{
						item = data.items[n];
						if (!mLocalizeMap.ContainsKey(item.key))
						{
							mLocalizeMap.Add(item.key, item.value);
						}
					}
				}
				else if (DefaultChannel.Equals(data.channel))
				{
					int countItem = data.items.Count;
					LocalizeItem item;
					for (int n = 0; n < countItem; n++)
					{
						item = data.items[n];
						if (!mDefaultLocalizeMap.ContainsKey(item.key))
						{
							mDefaultLocalizeMap.Add(item.key, item.value);
						}
					}
				}
			}
		}
	}

	public static string GetString(string key, string defaultVal)
	{
		string ret = "";
		if (mLocalizeMap.ContainsKey(key))
		{
			ret = mLocalizeMap[key];
		}
		// An empty channel value falls through as well, so an empty string never hides the default
		// or the fallback.
		if (string.IsNullOrEmpty(ret) && mDefaultLocalizeMap.ContainsKey(key))
		{
			ret = mDefaultLocalizeMap[key];
		}
		if (string.IsNullOrEmpty(ret))
		{
			ret = defaultVal;
		}
		return ret;
	}
}

[Serializable]
public class Localize {
    public string channel = "";
    public List<LocalizeItem> items;
}

public class LocalizeItem
{
	public string key = "";
	public string value = "";
}

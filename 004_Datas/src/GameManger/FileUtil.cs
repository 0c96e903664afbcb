/*
 * Loads and saves JSON config objects. When persistent is true, a copy under persistentDataPath is
 * preferred over the one bundled in Resources, and the bundled one is the fallback.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// 配置文件 (json): persistent 为 true 时先读 persistentDataPath 中更新过的配置, 没有再读 Resources 中随包的配置;
/// 写入时 persistent 为 false 写随包的配置 (编辑器工具生成默认配置)
/// </summary>
public static class FileUtil
{
	static string PersistentFile(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".json");
	}

	static string ResourcesFile(string name)
	{
		return Path.Combine(Resources.Folder, name + ".json");
	}

	public static bool HasCfg(string name)
	{
		// True if either source exists, whether or not its text would parse.
		return File.Exists(PersistentFile(name)) || Resources.Load<TextAsset>(name) != null;
	}

	/// <summary>
	/// onUpdate: 配置被服务器更新时的回调 (这里没有服务器下发配置)
	/// </summary>
	public static void loadConfig<T>(string name, ref T obj, CallBack_Void_S onUpdate, bool persistent = true)
	{
		string text = null;
		// With persistent false, the persistent copy is ignored even if it exists.
		if (persistent && File.Exists(PersistentFile(name))) {
			text = File.ReadAllText(PersistentFile(name));
		} else {
			TextAsset textAsset = Resources.Load<TextAsset>(name);
			if (textAsset != null) {
				text = textAsset.text;
			}
		}
		if (text == null) {
			Debug.LogError("FileUtil 找不到配置 " + name);
			// obj is left unchanged when no text is found.
			return;
		}
		obj = JsonConvert.DeserializeObject<T>(text);
	}

	public static void writeConfigToFile<T>(string name, T obj, bool persistent = true)
	{
		string path = persistent ? PersistentFile(name) : ResourcesFile(name);
		// Creates the folder first so a write into a folder that does not exist yet does not fail.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented));
	}
}

/*
 * Wraps PlayerPrefs so every value is kept as text: ints are saved through ToString and read back
 * with int.TryParse, which returns the default when the key is missing or not numeric.
 */
using UnityEngine;

/// <summary>
/// 本地存储: 都存成字符串 (同一个键有的地方按 int 写, 按 string 读)
/// </summary>
public static class PlayerUtils
{
	public static string GetString(string key, string def)
	{
		return PlayerPrefs.GetString(key, def);
	}

	public static int GetInt(string key, int def)
	{
		int val;
		return int.TryParse(PlayerPrefs.GetString(key, ""), out val) ? val : def;
	}

	public static void Save(string key, string val)
	{
		PlayerPrefs.SetString(key, val);
	}

	public static void Save(string key, int val)
	{
		PlayerPrefs.SetString(key, val.ToString());
	}
}

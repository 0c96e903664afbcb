/*
 * Reads and writes strings in PlayerPrefs, calling Save after every write so each change reaches
 * disk at once.
 */
using UnityEngine;

/// <summary>
/// 本地存储的字符串读写: 写入后马上保存到磁盘, 程序中途退出也不会丢.
/// </summary>
public static class PlayerPrefsWrapper
{
    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}

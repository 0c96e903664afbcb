/*
 * Masks ints with a fixed XOR value, and strings with a repeating XOR byte key followed by Base64.
 * The PlayerPrefs wrappers store values masked and unmask them on read. Because XOR applied twice
 * restores the input, Encrypt and Decode perform the same operation.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// 加密: 内存中的数值 与 PlayerPrefs 中保存的数值
/// </summary>
public static class HowinEncryption
{
	const int intKey = 0x5A3C96E1;
	static readonly byte[] strKey = Encoding.UTF8.GetBytes("HuaXue");

	public static int Encrypt(int val)
	{
		return val ^ intKey;
	}

	public static int Decode(int val)
	{
		return val ^ intKey;
	}

	static string Encrypt(string val)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(val)));
	}

	static string Decode(string val)
	{
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(val)));
	}

	static byte[] Xor(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++) {
			// Changes the array in place; both callers pass freshly created arrays.
			bytes[i] ^= strKey[i % strKey.Length];
		}
		return bytes;
	}

	public static int GetPlayerPrefs(string key, int val)
	{
		return PlayerPrefs.HasKey(key) ? Decode(PlayerPrefs.GetInt(key)) : val;
	}

	public static void SetPlayerPrefs(string key, int val)
	{
		PlayerPrefs.SetInt(key, Encrypt(val));
	}

	public static string GetPlayerPrefs(string key, string val)
	{
		// A stored string that is not valid Base64 makes Convert.FromBase64String throw here.
		return PlayerPrefs.HasKey(key) ? Decode(PlayerPrefs.GetString(key)) : val;
	}

	public static void SetPlayerPrefs(string key, string val)
	{
		PlayerPrefs.SetString(key, Encrypt(val));
	}
}

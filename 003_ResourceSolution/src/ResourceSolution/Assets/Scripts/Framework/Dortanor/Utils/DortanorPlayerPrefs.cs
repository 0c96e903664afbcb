/*
 * Stores a float either as a plain PlayerPrefs float or, when encrypt is set, as an
 * invariant-culture string through HowinEncryption. The two paths use different PlayerPrefs types,
 * so read a value back with the same encrypt flag it was written with.
 */
using UnityEngine;

/// <summary>
/// 本地存储 (encrypt: 是否加密保存)
/// </summary>
public static class DortanorPlayerPrefs{
	public static float GetData(string key,float defaultValue,bool encrypt){
		if(!encrypt){
			return PlayerPrefs.GetFloat(key,defaultValue);
		}
		string str=HowinEncryption.GetPlayerPrefs(key,"");
		return str.Length==0?defaultValue:float.Parse(str,System.Globalization.CultureInfo.InvariantCulture);
	}
	public static void SetData(string key,float value,bool encrypt){
		if(!encrypt){
			PlayerPrefs.SetFloat(key,value);
		}else{
			HowinEncryption.SetPlayerPrefs(key,value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}

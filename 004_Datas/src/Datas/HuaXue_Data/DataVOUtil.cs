/*
 * Turns a comma-separated string such as "4,8,15" into {4,8,15}.
 */
using UnityEngine;
using System.Xml.Serialization;

public class DataVOUtil
{
	public static int[] GetIntArr(string str)
	{
		// An empty string yields one empty token, which int.Parse rejects.
		string[] strArr = str.Split(',');
		int[] intArr = new int[strArr.Length];
		for(int i=0;i<strArr.Length;i++)
		{
			intArr[i] = int.Parse(strArr[i]);
		}
		return intArr;
	}
}

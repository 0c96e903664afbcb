/*
 * Static logger: Print, unless SetLog(false) silenced it or no argument was given, joins the
 * arguments into one shared StringBuilder, each wrapped as " [value] ", and sends it to Debug.Log,
 * LogWarning or LogError by type.
 */
using System;
using System.Text;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// 日志
/// </summary>
public class DortanorLog{
	/// <summary>
	/// 构造字符串
	/// </summary>
	static StringBuilder strBuild=new StringBuilder();
	/// <summary>
	/// 是否封闭
	/// </summary>
	static bool isClose=false;
	/// <summary>
	/// 打开字符串
	/// </summary>
	/// <param name="isOpen">是否打开.</param>
	public static void SetLog(bool isOpen){
		isClose=!isOpen;
	}
	/// <summary>
	/// 打印
	/// </summary>
	/// <param name="args">参数.</param>
	public static void Log(params object[] args){
		Print(DortanorLogType.Log,args);
	}
	/// <summary>
	/// 打印错误
	/// </summary>
	/// <param name="args">参数.</param>
	public static void Error(params object[] args){
		Print(DortanorLogType.Error,args);
	}
	/// <summary>
	/// 警告
	/// </summary>
	/// <param name="args">参数.</param>
	public static void Warning(params object[] args){
		Print(DortanorLogType.Warning,args);
	}
	/// <summary>
	/// 打印
	/// </summary>
	public static void Print(DortanorLogType type, object[] args){
		if(isClose){
			return;
		}
		if(args.Length==0){
			return;
		}
		strBuild.Remove(0,strBuild.Length);
		for(int i=0;i<args.Length;i++){
			AddItem(args[i],1);
		}
		switch (type)
		{
		case DortanorLogType.Log:
			Debug.Log(strBuild);
			break;
		case DortanorLogType.Warning:
			Debug.LogWarning(strBuild);
			break;
		case DortanorLogType.Error:
			Debug.LogError(strBuild);
			break;
		default:
			break;
		}
	}
	static void AddItem(object obj, int ind){
		strBuild.Append(" [");
		if (obj == null){
			strBuild.Append("Null");
		}else if (obj is Array){
			strBuild.Append("Array");
			strBuild.Append(ind);
			strBuild.Append('[');
			Array arr = obj as Array;
			int length = arr.Length;
			for (int i = 0; i < length; i++){
				AddItem(arr.GetValue(i), ind+1);
				if (i != length - 1){
					strBuild.Append(',');
				}
			}
			strBuild.Append(']');
		}else{
			strBuild.Append(obj);
		}
		strBuild.Append("] ");
	}
}

using UnityEngine;

/// <summary>
/// 音频数据
/// </summary>
[System.Serializable]
public class DortanorSoundVO {
	#region 公共变量
	/// <summary>
	///音频名字
	/// </summary>
	public string name="";
	/// <summary>
	///下标
	/// </summary>
	[HideInInspector]
	public int index;
	/// <summary>
	///优先级
	/// </summary>
	public int priority;
	/// <summary>
	///AudioClip
	/// </summary>
	AudioClip audioClip;
	/// <summary>
	///预加载
	/// </summary>
	public bool preload=true;
	/// <summary>
	///循环
	/// </summary>
	public bool loop;
	/// <summary>
	///音调 1
	/// </summary>
	public float pitch;
	/// <summary>
	///声道 [-1,1]
	/// </summary>
	public float pan;
	/// <summary>
	///3d声音的最小距离
	/// </summary>
	public float minDistance;
	/// <summary>
	///3d声音的最大距离
	/// </summary>
	public float maxDistance;
	/// <summary>
	///时间长度
	/// </summary>
	public float duration;
	#endregion
}

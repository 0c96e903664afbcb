/*
 * Singleton holding sound volume: OnInstance, run when the base getter creates the instance, loads
 * "soundVolume" from DortanorPlayerPrefs with default 1, and the setter updates the field and
 * writes the value back.
 */
using UnityEngine;


/// <summary>
/// 音频管理器
/// </summary>
public class DortanorSoundManager:DortanorInstanceEasy<DortanorSoundManager>{
	#region 公共变量
	#endregion
	#region 获取设定方法
	/// <summary>
	/// 音量
	/// </summary>
	/// <value>The sound volume.</value>
	public float soundVolume{
		get{
			return m_soundVolume;
		}
		set{
			m_soundVolume=value;
			DortanorPlayerPrefs.SetData("soundVolume",value,false);
		}
	}
	#endregion
	#region 私有变量
	private float m_soundVolume;
	#endregion
	#region 回调方法
	protected override void OnInstance(){
		SoundVolumeInit();
	}
	protected override void OnDestroy(){
	}
	#endregion
	#region 自定义方法
	/// <summary>
	/// 音量初始化
	/// </summary>
	private void SoundVolumeInit(){
		m_soundVolume=DortanorPlayerPrefs.GetData("soundVolume",1f,false);
	}
	#endregion
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 声音列表: 每个场景放一个子类 (SoundListMenu, SoundListInGame ...), 在 InitSoundList 里把声音编号对应到资源.
/// 载入时登记到 SoundManager, 场景卸载 (销毁) 时注销, 并停掉正在播放的本列表的声音.
/// </summary>
public class SoundList : MonoBehaviour {

	private readonly Dictionary<int, SoundProp> props = new Dictionary<int, SoundProp>();

	void Awake() {
		InitSoundList();
		SoundManager.Instance.AddSoundList(this);
	}

	void OnDestroy() {
		if (SoundManager.HasInstance) {
			SoundManager.Instance.RemoveSoundList(this);
		}
	}

	protected virtual void InitSoundList() {
	}

	/// <summary>
	/// 登记一个声音: 编号, 资源名, 优先级, 是否循环, 类型, 音量 (0-100), 声道, 3D最小距离, 3D最大距离
	/// </summary>
	protected void AddSoundProp(int id, string name, int priority, bool loop, SndType type, int volume, float pan, float minDistance, float maxDistance) {
		props[id] = new SoundProp(this, id, name, priority, loop, type, volume, pan, minDistance, maxDistance);
	}

	internal SoundProp GetSoundProp(int id) {
		SoundProp prop;
		props.TryGetValue(id, out prop);
		return prop;
	}
}

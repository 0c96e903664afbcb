/*
 * Holds the fixed settings of one registered sound and loads its AudioClip from Resources the
 * first time Clip is read, then keeps the result.
 */
using UnityEngine;

/// <summary>
/// 一个登记过的声音: 编号, 资源名和播放参数 (由 SoundList.AddSoundProp 生成).
/// 资源在第一次播放时用 Resources.Load 载入.
/// </summary>
public class SoundProp {

	/// <summary>
	/// The owner lets SoundManager stop this prop's sounds and drop it from the music queue when
	/// its list is destroyed.
	/// </summary>
	public readonly SoundList owner;
	public readonly int id;
	//资源名
	public readonly string name;
	//优先级: 声道用完时, 新的声音只能顶替优先级不高于它的声音
	public readonly int priority;
	public readonly bool loop;
	public readonly SndType type;
	//音量 0-100
	public readonly int volume;
	//声道 [-1,1]
	public readonly float pan;
	//3D声音的最小, 最大距离
	public readonly float minDistance;
	public readonly float maxDistance;

	private AudioClip clip;
	private bool clipLoaded;

	public SoundProp(SoundList owner, int id, string name, int priority, bool loop, SndType type, int volume, float pan, float minDistance, float maxDistance) {
		this.owner = owner;
		this.id = id;
		this.name = name;
		this.priority = priority;
		this.loop = loop;
		this.type = type;
		this.volume = volume;
		this.pan = pan;
		this.minDistance = minDistance;
		this.maxDistance = maxDistance;
	}

	//音乐类的声音跟随音乐音量, 其余跟随音效音量
	public bool IsMusic {
		get { return type == SndType.MUSIC || type == SndType.SND_MUSIC; }
	}

	public AudioClip Clip {
		get {
			if (!clipLoaded) {
				// The flag is set before loading, so a missing resource is searched for and warned
				// about once; later reads return null without retrying.
				clipLoaded = true;
				clip = Resources.Load<AudioClip>(name);
				if (clip == null) {
					Debug.LogWarning("Sound resource not found: " + name + " (id " + id + ")");
				}
			}
			return clip;
		}
	}
}

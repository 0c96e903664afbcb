/*
 * Plays sounds by integer id, looking them up in the registered SoundList objects, newest first.
 * Effects use a pool of child AudioSources capped at maxFxChannels, each playing one tracked as a
 * SoundChannel. Update advances live channels and releases those whose source has stopped. Music
 * uses a single source on this object, and when an intro stops, Update starts the prop queued in
 * nextMusic. Changing a volume setting is pushed to the live channels at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 声音管理器 (跨场景保留): 按声音编号播放当前场景 SoundList 里登记的声音.
/// 音效在一组 AudioSource 上播放 (声道用完时按优先级顶替), 音乐在单独的 AudioSource 上播放 (可以先放前奏再循环).
/// 音效音量和音乐音量 (0-1) 由设置界面通过 PortSound 修改, 开始时取存档里的游戏音量 (DataItemCenter.GetGameVolume).
/// 声音编号是 SndIdInGame, SndIdMenu 等枚举, 按整数值查找.
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager instance;

	public static SoundManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SoundManager>();
				if (instance == null) {
					GameObject obj = new GameObject("SoundManager");
					instance = obj.AddComponent<SoundManager>();
				}
			}
			return instance;
		}
	}

	internal static bool HasInstance {
		get { return instance != null; }
	}

	//同时播放的音效数
	public int maxFxChannels = 16;

	private float fxVolume = 1f;
	private float musicVolume = 1f;

	//当前登记的声音列表, 后登记的优先查找
	private readonly List<SoundList> soundLists = new List<SoundList>();

	private readonly List<AudioSource> fxSources = new List<AudioSource>();
	private readonly List<SoundChannel> fxChannels = new List<SoundChannel>();

	private AudioSource musicSource;
	private SoundChannel music;
	//前奏放完后接着放的音乐
	private SoundProp nextMusic;

	void Awake() {
		// A second manager destroys its own object, so the existing instance keeps its channels
		// across scene loads.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;

		fxVolume = musicVolume = Mathf.Clamp01(DataItemCenter.GetGameVolume());
	}

	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	void Update() {
		float dt = Time.deltaTime;

		// Walking backwards lets RemoveAt drop finished channels without skipping the next entry.
		// A clip that ends on its own is released here, which also fires any pending fade-out
		// callback.
		for (int i = fxChannels.Count - 1; i >= 0; i--) {
			SoundChannel channel = fxChannels[i];
			if (channel.IsPlaying) {
				channel.UpdateChannel(dt);
			}
			else {
				channel.Release();
				fxChannels.RemoveAt(i);
			}
		}

		if (music != null) {
			if (music.IsPlaying) {
				music.UpdateChannel(dt);
			}
			else {
				music.Release();
				music = null;
				// The queued prop starts with nothing after it, so its own loop flag decides
				// whether it repeats.
				SoundProp next = nextMusic;
				nextMusic = null;
				if (next != null) {
					StartMusic(next, null);
				}
			}
		}
	}

	#region 音量

	public float FxVolume {
		get { return fxVolume; }
		set {
			fxVolume = Mathf.Clamp01(value);
			for (int i = 0; i < fxChannels.Count; i++) {
				fxChannels[i].ApplyVolume();
			}
		}
	}

	public float MusicVolume {
		get { return musicVolume; }
		set {
			musicVolume = Mathf.Clamp01(value);
			if (music != null) {
				music.ApplyVolume();
			}
		}
	}

	/// <summary>
	/// 声音的实际音量: 列表里的音量 (0-100) 乘以音乐或音效的音量设置
	/// </summary>
	internal float GetVolume(SoundProp prop) {
		// A prop registered at volume 80 with an effect volume of 0.5 plays at 0.8 × 0.5 = 0.4,
		// before the channel's fade is applied.
		return prop.volume / 100f * (prop.IsMusic ? musicVolume : fxVolume);
	}

	#endregion

	#region 声音列表

	internal void AddSoundList(SoundList list) {
		// Removing first keeps a list from appearing twice, and re-adding moves it to the end,
		// where lookups start.
		soundLists.Remove(list);
		soundLists.Add(list);
	}

	/// <summary>
	/// 列表卸载时, 停掉它的声音
	/// </summary>
	internal void RemoveSoundList(SoundList list) {
		soundLists.Remove(list);
		for (int i = fxChannels.Count - 1; i >= 0; i--) {
			if (fxChannels[i].Prop.owner == list) {
				fxChannels[i].Stop();
				fxChannels.RemoveAt(i);
			}
		}
		if (nextMusic != null && nextMusic.owner == list) {
			nextMusic = null;
		}
		if (music != null && music.Prop.owner == list) {
			StopMusicChannel();
		}
	}

	internal SoundProp GetSoundProp(int id) {
		// Searching from the end lets the latest registered list win when two lists share an id.
		for (int i = soundLists.Count - 1; i >= 0; i--) {
			SoundProp prop = soundLists[i].GetSoundProp(id);
			if (prop != null) {
				return prop;
			}
		}
		return null;
	}

	private SoundProp GetSoundProp<T>(T sndId) {
		// An enum id becomes its integer value, so ids from different enums with equal values find
		// the same entry.
		return GetSoundProp(System.Convert.ToInt32(sndId));
	}

	#endregion

	#region 音效

	public SoundChannel PlayFx<T>(T sndId) {
		return Play(GetSoundProp(sndId), null, false, Vector3.zero);
	}

	/// <summary>
	/// 3D音效, 跟着物体移动
	/// </summary>
	public SoundChannel PlayFx<T>(T sndId, Transform transToFollow) {
		if (transToFollow == null) {
			return PlayFx(sndId);
		}
		return Play(GetSoundProp(sndId), transToFollow, true, transToFollow.position);
	}

	/// <summary>
	/// 3D音效, 在指定位置
	/// </summary>
	public SoundChannel PlayFx<T>(T sndId, Vector3 position) {
		return Play(GetSoundProp(sndId), null, true, position);
	}

	public void StopFx<T>(T sndId) {
		SoundProp prop = GetSoundProp(sndId);
		if (prop == null) return;
		for (int i = fxChannels.Count - 1; i >= 0; i--) {
			if (fxChannels[i].Prop == prop) {
				fxChannels[i].Stop();
				fxChannels.RemoveAt(i);
			}
		}
	}

	public bool IsPlayingFx<T>(T sndId) {
		SoundProp prop = GetSoundProp(sndId);
		if (prop == null) return false;
		for (int i = 0; i < fxChannels.Count; i++) {
			if (fxChannels[i].Prop == prop && fxChannels[i].IsPlaying) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 界面声音 (2D)
	/// </summary>
	public void PlayGui<T>(T sndId) {
		PlayFx(sndId);
	}

	public void StopGui<T>(T sndId) {
		StopFx(sndId);
	}

	private SoundChannel Play(SoundProp prop, Transform follow, bool is3D, Vector3 position) {
		// Null is returned, with nothing played, for an unknown id, a missing clip or no
		// obtainable source, so callers must check the result.
		if (prop == null) return null;
		AudioClip clip = prop.Clip;
		if (clip == null) return null;

		AudioSource source = GetFreeSource(prop.priority);
		if (source == null) return null;

		source.clip = clip;
		source.loop = prop.loop;
		// Pooled sources keep the settings of their last sound, so each one is reset here; a 2D
		// sound sits at the manager's own position.
		source.pitch = 1f;
		source.panStereo = prop.pan;
		source.spatialBlend = is3D ? 1f : 0f;
		source.minDistance = prop.minDistance;
		source.maxDistance = prop.maxDistance;
		source.transform.position = is3D ? position : transform.position;

		SoundChannel channel = new SoundChannel(source, prop, follow);
		channel.ApplyVolume();
		source.Play();
		fxChannels.Add(channel);
		return channel;
	}

	/// <summary>
	/// 空闲的声道; 都在用时新建, 到上限后顶替优先级不高于 priority 的最早的声音
	/// </summary>
	private AudioSource GetFreeSource(int priority) {
		for (int i = 0; i < fxSources.Count; i++) {
			if (!IsSourceInUse(fxSources[i])) {
				return fxSources[i];
			}
		}
		if (fxSources.Count < maxFxChannels) {
			GameObject obj = new GameObject("SoundChannel" + fxSources.Count);
			obj.transform.parent = transform;
			AudioSource source = obj.AddComponent<AudioSource>();
			source.playOnAwake = false;
			fxSources.Add(source);
			return source;
		}
		int victim = -1;
		for (int i = 0; i < fxChannels.Count; i++) {
			int p = fxChannels[i].Prop.priority;
			// Say the playing priorities are 3, 1 and 1, and a request comes at 2: the channel at
			// index 1 is chosen, because a later equal priority does not replace it. A request at
			// 0 finds no channel and gets null.
			if (p <= priority && (victim < 0 || p < fxChannels[victim].Prop.priority)) {
				victim = i;
			}
		}
		if (victim < 0) return null;
		SoundChannel old = fxChannels[victim];
		// The source is read before Stop, because Stop clears the channel's reference to it.
		AudioSource oldSource = old.Source;
		old.Stop();
		fxChannels.RemoveAt(victim);
		return oldSource;
	}

	private bool IsSourceInUse(AudioSource source) {
		for (int i = 0; i < fxChannels.Count; i++) {
			if (fxChannels[i].Source == source) {
				return true;
			}
		}
		return false;
	}

	#endregion

	#region 音乐

	public void PlayMusic<T>(T sndId) {
		SoundProp prop = GetSoundProp(sndId);
		if (prop == null) return;
		// Asking again for the music already playing leaves it running instead of restarting it.
		if (music != null && music.Prop == prop && music.IsPlaying) return;
		StartMusic(prop, null);
	}

	/// <summary>
	/// 先放一遍前奏, 放完后接着放 loop
	/// </summary>
	public void PlayMusic(int intro, int loop) {
		SoundProp introProp = GetSoundProp(intro);
		SoundProp loopProp = GetSoundProp(loop);
		// Without a playable intro the loop prop starts alone; a null loop prop only stops the
		// current music.
		if (introProp == null || introProp.Clip == null) {
			StartMusic(loopProp, null);
		}
		else {
			StartMusic(introProp, loopProp);
		}
	}

	public void StopMusic<T>(T sndId) {
		SoundProp prop = GetSoundProp(sndId);
		if (prop == null) return;
		// Music stops whether the prop is playing or only queued after an intro, and in the second
		// case the intro ends too.
		if ((music != null && music.Prop == prop) || nextMusic == prop) {
			StopMusicChannel();
		}
	}

	public bool IsPlayingMusic() {
		return music != null && music.IsPlaying;
	}

	private void StartMusic(SoundProp prop, SoundProp next) {
		StopMusicChannel();
		if (prop == null) return;
		AudioClip clip = prop.Clip;
		if (clip == null) return;

		musicSource.clip = clip;
		// An intro never loops, even if registered as looping, so its source stops and Update can
		// move on to the queued prop.
		musicSource.loop = next == null && prop.loop;
		musicSource.pitch = 1f;
		musicSource.panStereo = prop.pan;
		musicSource.spatialBlend = 0f;

		music = new SoundChannel(musicSource, prop, null);
		music.ApplyVolume();
		musicSource.Play();
		nextMusic = next;
	}

	private void StopMusicChannel() {
		nextMusic = null;
		if (music != null) {
			music.Stop();
			music = null;
		}
	}

	#endregion
}

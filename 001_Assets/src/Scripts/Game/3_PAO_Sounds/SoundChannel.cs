/*
 * Wraps one AudioSource playing one SoundProp. A fade factor in [0,1] multiplies the volume
 * SoundManager computes for the prop. UpdateChannel, called each frame by SoundManager, advances
 * the fade, moves the source to the followed transform and reapplies the volume. Once Stop or
 * Release clears the source, every member does nothing and the source is back in SoundManager's
 * pool.
 */
using UnityEngine;

/// <summary>
/// 一次播放的声音 (SoundManager.PlayFx 的返回值): 可以停止, 淡入, 淡出, 调音调.
/// 声音放完或被停止后, 它的 AudioSource 还给 SoundManager 重用, 这个对象之后的调用不再起作用.
/// </summary>
public class SoundChannel {

	private AudioSource source;
	private readonly SoundProp prop;
	//跟随的物体 (3D声音)
	private Transform follow;
	//淡入淡出的音量系数 0-1, fadeSpeed > 0 淡入, < 0 淡出
	private float fade = 1f;
	private float fadeSpeed;
	private SoundManagerCallback onFadeOutComplete;

	internal SoundChannel(AudioSource source, SoundProp prop, Transform follow) {
		this.source = source;
		this.prop = prop;
		this.follow = follow;
	}

	internal SoundProp Prop {
		get { return prop; }
	}

	internal AudioSource Source {
		get { return source; }
	}

	internal bool IsPlaying {
		get { return source != null && source.isPlaying; }
	}

	public float Pitch {
		get { return source != null ? source.pitch : 1f; }
		set { if (source != null) source.pitch = value; }
	}

	public void Stop() {
		if (source == null) return;
		source.Stop();
		Release();
	}

	/// <summary>
	/// 音量从 0 升到正常
	/// </summary>
	public void FadeIn(float time) {
		if (source == null) return;
		// A fade-in drops any pending fade-out callback, so a fade-out interrupted this way never
		// reports completion.
		onFadeOutComplete = null;
		if (time <= 0f) {
			fade = 1f;
			fadeSpeed = 0f;
		}
		else {
			fade = 0f;
			fadeSpeed = 1f / time;
		}
		ApplyVolume();
	}

	public void FadeOut(float time) {
		FadeOut(time, null);
	}

	/// <summary>
	/// 音量降到 0 后停止, 再调用 onComplete
	/// </summary>
	public void FadeOut(float time, SoundManagerCallback onComplete) {
		if (source == null) {
			if (onComplete != null) onComplete();
			return;
		}
		onFadeOutComplete = onComplete;
		if (time <= 0f) {
			Stop();
			return;
		}
		// The speed scales with the current fade, so the fade-out takes time seconds from wherever
		// it starts: at fade 0.5 with time 2, speed is -0.25 per second. A channel already at fade
		// 0 stops at once.
		fadeSpeed = -fade / time;
		if (fadeSpeed == 0f) {
			Stop();
		}
	}

	/// <summary>
	/// 每帧由 SoundManager 调用: 淡入淡出, 跟随物体, 音量
	/// </summary>
	internal void UpdateChannel(float dt) {
		if (source == null) return;
		if (fadeSpeed != 0f) {
			fade += fadeSpeed * dt;
			if (fadeSpeed > 0f && fade >= 1f) {
				fade = 1f;
				fadeSpeed = 0f;
			}
			else if (fadeSpeed < 0f && fade <= 0f) {
				fade = 0f;
				Stop();
				return;
			}
		}
		if (follow != null) {
			source.transform.position = follow.position;
		}
		ApplyVolume();
	}

	internal void ApplyVolume() {
		if (source == null) return;
		source.volume = SoundManager.Instance.GetVolume(prop) * fade;
	}

	/// <summary>
	/// 把 AudioSource 还给 SoundManager; 淡出中的回调这时调用
	/// </summary>
	internal void Release() {
		if (source == null) return;
		source = null;
		follow = null;
		fadeSpeed = 0f;
		// The callback is taken and cleared before it runs, so it fires only once even if it
		// touches this channel again.
		SoundManagerCallback callback = onFadeOutComplete;
		onFadeOutComplete = null;
		if (callback != null) callback();
	}
}

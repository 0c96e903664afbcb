/*
 * Pausing freezes Time.timeScale and raises a static Pause flag that updates check. Unpausing
 * restores whatever scale was set before the pause. The active instance unpauses when it is
 * destroyed, so a destroyed manager does not leave time frozen.
 */
using UnityEngine;

/// <summary>
/// 游戏暂停: 暂停时时间停止 (Time.timeScale = 0), 各个游戏对象读 PauseManager.Pause 跳过自己的更新;
/// 恢复时还原暂停前的时间倍率. 离开游戏场景时自动恢复.
/// </summary>
public class PauseManager : MonoBehaviour {
	
	private static PauseManager instance;
	
	// 当前是否暂停
	public static bool Pause { get; private set; }
	
	// 暂停前的时间倍率
	private float timeScaleBeforePause = 1f;
	
	public static PauseManager Instance
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(PauseManager)) as PauseManager;
				if (instance == null) {
					instance = new GameObject("PauseManager").AddComponent<PauseManager>();
				}
			}
			return instance;
		}
	}
	
	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else if (instance != this) {
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
	}
	
	void OnDestroy()
	{
		if (instance == this) {
			SetPause(false);
			instance = null;
		}
	}
	
	public void SetPause(bool pause)
	{
		// Repeated calls with the same value return early, so a second pause cannot overwrite the
		// saved scale with 0.
		if (pause == Pause) {
			return;
		}
		
		Pause = pause;
		
		if (pause) {
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0;
		}
		else {
			Time.timeScale = timeScaleBeforePause;
		}
	}
}

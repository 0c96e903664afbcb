/*
 * Pairs an animation action name with its completion playback time.
 */
using UnityEngine;

public class AnimActionVO {
	public float time; // 动作完成播放时间
	public string action; // 动作名称

	public AnimActionVO(float timeVal, string actionVal) {
		time = timeVal;
		action = actionVal;
	}
}

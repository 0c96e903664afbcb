/*
 * On Awake, empties the render-queue manager's material queues and per-base counters.
 */
using UnityEngine;

public class DortanorRenderQueueClear : MonoBehaviour {
	#region 公共变量
	#endregion
	#region 私有变量
	#endregion
	#region 自定义方法
	#endregion
	#region 回调方法
	void Awake() {
		DortanorInstanceEasy<DortanorRenderQueueManager>.instance.Clear();
	}
	#endregion
}

/*
 * On Start, sets its renderer's shared material render queue from the manager, keyed by material
 * name, then disables itself; on destroy the queue returns to 3000, and the Log context menu
 * prints it.
 */
using UnityEngine;

public class DortanorRenderQueueModel : MonoBehaviour {
	#region 公共变量
	public int renderQueueBase = 3000;
	#endregion

	#region 私有变量
	#endregion
	#region 自定义方法
	#endregion
	#region 回调方法
	void Start () {
		// 设置此材质的渲染顺序
		Material m = GetComponent<Renderer>().sharedMaterial;
		m.renderQueue = DortanorInstanceEasy<DortanorRenderQueueManager>.instance.GetQueue(renderQueueBase,m.name);
		// 关闭此脚本
		enabled=false;
	}
	void OnDestroy () {
		// 调整成原来的值
		GetComponent<Renderer>().sharedMaterial.renderQueue=3000;
	}
	[ContextMenu("Log")]
	public void Track(){
		Material m = GetComponent<Renderer> ().sharedMaterial;
		DortanorLog.Log (m.renderQueue);
	}
	#endregion
}

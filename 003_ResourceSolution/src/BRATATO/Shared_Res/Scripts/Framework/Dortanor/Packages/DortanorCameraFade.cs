/*
 * Creates a temporary object whose alpha climbs from 0 to 1 over fadeTime. At full black it calls
 * the callback once with In, then fades back to 0 and destroys itself.
 */
using UnityEngine;

/// <summary>
/// 相机淡入淡出: 先淡出到黑屏, 回调, 再淡入
/// </summary>
public class DortanorCameraFade:MonoBehaviour{
	public delegate void FadeCallBack(DortanorCameraFadeType fadeType);
	/// <summary>
	/// 淡入淡出各自的时间
	/// </summary>
	public static float fadeTime=0.3f;
	/// <summary>
	/// 黑屏的程度 [0,1]
	/// </summary>
	public float alpha;
	public DortanorCameraFadeType fadeType=DortanorCameraFadeType.Out;
	private FadeCallBack callback;

	public static DortanorCameraFade FadeInOut(FadeCallBack callbackVal){
		GameObject obj=new GameObject("DortanorCameraFade");
		// Survives scene loads, so the fade can still finish if the callback switches scenes.
		DontDestroyOnLoad(obj);
		DortanorCameraFade fade=obj.AddComponent<DortanorCameraFade>();
		fade.callback=callbackVal;
		return fade;
	}
	void Update(){
		if(fadeType==DortanorCameraFadeType.Out){
			// With fadeTime 0.3 and 0.1 s frames, alpha goes 0.33, 0.67, then 1, and the callback
			// fires on the third frame.
			alpha=Mathf.Clamp01(alpha+Time.deltaTime/fadeTime);
			if(alpha>=1f){
				fadeType=DortanorCameraFadeType.In;
				if(callback!=null){
					callback(fadeType);
				}
			}
		}else{
			alpha=Mathf.Clamp01(alpha-Time.deltaTime/fadeTime);
			if(alpha<=0f){
				Destroy(gameObject);
			}
		}
	}
}

/*
 * Starts an asynchronous load of a target scene, first loading an optional intermediate scene and
 * handing the async start to DortanorCameraFade.FadeInOut as a callback; it also remembers the
 * previous and current targets.
 */
using UnityEngine;

public class DortanorSceneLoader:DortanorInstanceEasy<DortanorSceneLoader>{
	/// <summary>
	///上个场景
	/// </summary>
	private string scenePreName="";
	/// <summary>
	///最后一个场景
	/// </summary>
	private string sceneCurrName="";
	/// <summary>
	///最后一个场景
	/// </summary>
	public string lastScene{
		get{
			return sceneCurrName;
		}
	}
	/// <summary>
	///上个场景
	/// </summary>
	public string preScene{
		get{
			return scenePreName;
		}
	}
	public void LoadScene(string lastSceneNameVal){
		this.LoadScene("",lastSceneNameVal);
	}

	private string loadingSceneName="";
	
	/// <summary>
	/// 前一个场景
	/// </summary>
	/// <param name="lastSceneNameVal">Last scene name value.</param>
	public void LoadScene(string loadingSceneNameVal,string lastSceneNameVal){
		m_progress=0f;
		loadingSceneName=loadingSceneNameVal;
		// The old target moves to preScene before being replaced: targets A then B leave preScene
		// A and lastScene B.
		scenePreName=sceneCurrName;
		sceneCurrName=lastSceneNameVal;
		if(loadingSceneName.Length>0){
			Application.LoadLevel(loadingSceneName);
			DortanorCameraFade.FadeInOut(StartloadSceneAsync);
		}else{
			StartloadSceneAsync();
		}
	}
	private void StartloadSceneAsync(DortanorCameraFadeType fadeType=DortanorCameraFadeType.In){
		oper=Application.LoadLevelAsync(sceneCurrName);
	}
	float m_progress;
	AsyncOperation oper=null;
	public float progress{
		get{
			if(oper!=null){
				// Max stops the reported value from dropping; once the operation is done the value
				// is pinned at 1 and the operation released.
				m_progress=Mathf.Max(m_progress,oper.progress);
				if(oper.isDone){
					m_progress=1f;
					oper=null;
				}
			}
			return m_progress;
		}
	}
	
}

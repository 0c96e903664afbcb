using UnityEngine;

[ExecuteInEditMode]
public class UIFixRenderQueue : BaseTweenView 
{
	public int renderQueue = 3010;
	public bool runOnlyOnce = false;
	// Use this for initialization
	void Start () {
		// Applies the queue on the first frame rather than waiting for Update.
		Update();
	}
	
	// Update is called once per frame
	void Update () {
		if (renderer != null && renderer.sharedMaterial != null) {
			// Setting sharedMaterial changes every renderer that uses this material, not just this
			// one.
			renderer.sharedMaterial.renderQueue = renderQueue;
		}
		// In edit mode the component keeps running even with runOnlyOnce set.
		if (runOnlyOnce && Application.isPlaying) {
			enabled = false;
		}
	}
}

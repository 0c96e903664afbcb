using UnityEngine;

//拖尾特效: isShow 为 true 时显示拖尾, false 时隐藏 (AvatarShiftRotParticles 在滑雪板转弯时打开)
public class TrailEffect : MonoBehaviour 
{
	public bool isShow = true;
	
	private Renderer trailRenderer;
	
	void Awake()
	{
		trailRenderer = GetComponent<Renderer>();
	}
	
	void LateUpdate()
	{
		if(trailRenderer.enabled != isShow)
		{
			trailRenderer.enabled = isShow;
		}
	}
}

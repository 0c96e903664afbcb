/*
 * Plays or stops every child particle system of a border effect, shifting the effect to the left
 * or right side as it starts.
 */
using UnityEngine;

public class BorderEffect : MonoBehaviour 
{
	public static BorderEffect instanc;
	public float gap = 0.4f;
	//特效列表
	private ParticleSystem[] effectList;
	private bool isLeft = false;

	void Awake()
	{
		// The last BorderEffect to wake becomes the shared instance.
		BorderEffect.instanc = this;
		effectList = GetComponentsInChildren<ParticleSystem>();
	}
	
	public void SetEffectSite(bool isLeftVal)
	{
		isLeft = isLeftVal;
	}
	
	//播放特效
	public void PlayEffect(bool isPlay)
	{
		if(effectList == null) return;
		
		for(int i = 0; i < effectList.Length; i++)
		{
			if(isPlay)
			{
				if(!effectList[i].isPlaying)
				{
					// The side is applied only when a stopped system restarts; with gap 0.4, left
					// gives x = -0.4.
					transform.localPosition = new Vector3(isLeft? -gap : gap, 0);		//左右位置
					effectList[i].Play();
				}
			}
			else
			{
				if(!effectList[i].isStopped)
				{
					effectList[i].Stop();
				}
			}
		}
	}
}

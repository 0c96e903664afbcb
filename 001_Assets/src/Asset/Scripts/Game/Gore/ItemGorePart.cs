/*
 * Shrinks a gore piece quadratically over FADEOUT_LENGTH seconds, then deactivates it; Initialize
 * must run first to cache the transform Update and Reset use.
 */
using UnityEngine;

public class ItemGorePart : MonoBehaviour
{
	public ItemGoreType type;

	private float timeCounter;
	private Transform trans;
	private Vector3 originalScale;
	
	public void Initialize()
	{
		trans = transform;
		originalScale = trans.localScale;
	}

	const float FADEOUT_LENGTH = 2;
	
	public void Update()
	{
		timeCounter += Time.deltaTime;
		float x = timeCounter / FADEOUT_LENGTH;

		// At 1 s, x is 0.5 and the scale is 0.75 of the original.
		trans.localScale = originalScale * (1 - x*x);

		if(timeCounter > FADEOUT_LENGTH) gameObject.SetActive(false);
	}
	
	public void Reset()
	{
		timeCounter = 0;
		trans.localScale = originalScale;
	}
	
	private void OnBecameInvisible()
	{
		gameObject.SetActive(false);
	}
}

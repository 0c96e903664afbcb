/*
 * Sways an object sideways from its starting local position, moving at speed toward a random
 * target within plus or minus maxDis and picking a new target each time it reaches or passes one.
 */
using UnityEngine;

public class ScarfMove : MonoBehaviour {
	public float maxDis = 1f;
	public float speed = 10f;
	Vector3 initVec = Vector3.zero;

	private float currNum = 0f;
	private float targetNum = 0f;

	void Awake()
	{
		initVec = this.transform.localPosition;
	}

	// Update is called once per frame
	void Update()
	{
		if(currNum > targetNum)
		{
			currNum -= speed * Time.deltaTime;
			if(currNum < targetNum)
			{
				targetNum = Random.Range(-maxDis, maxDis);
			}
		}
		else if(currNum < targetNum)
		{
			currNum += speed * Time.deltaTime;
			if(currNum > targetNum)
			{
				targetNum = Random.Range(-maxDis, maxDis);
			}
		}
		else
		{
			targetNum = Random.Range(-maxDis, maxDis);
		}
		this.transform.localPosition = initVec + new Vector3(currNum, 0f, 0f);
	}
}

using UnityEngine;

/// <summary>
/// Stretches a trail along its local z axis by the speed at which this object moves (the trail of a thrown spear):
/// the faster it flies, the longer the trail, up to maxStretch times its length.
/// </summary>
public class StretchableBySpeed : MonoBehaviour
{
	public GameObject trail;
	public float stretchPerSpeed = 0.05f;
	public float maxStretch = 3.0f;

	private Transform trans;
	private Transform trailTrans;
	private Vector3 trailScale;
	private Vector3 lastPosition;

	public void Awake()
	{
		Init();
	}

	private void Init()
	{
		if(trans != null) return;

		trans = transform;
		trailTrans = trail.transform;
		trailScale = trailTrans.localScale;
		lastPosition = trans.position;
	}

	public void Reset()
	{
		Init();
		lastPosition = trans.position;
		trailTrans.localScale = trailScale;
	}

	public void LateUpdate()
	{
		Init();
		Vector3 position = trans.position;

		if(trail.activeSelf && Time.deltaTime > 0)
		{
			float speed = (position - lastPosition).magnitude / Time.deltaTime;

			Vector3 scale = trailScale;
			scale.z = trailScale.z * Mathf.Min(speed * stretchPerSpeed, maxStretch);
			trailTrans.localScale = scale;
		}

		lastPosition = position;
	}
}

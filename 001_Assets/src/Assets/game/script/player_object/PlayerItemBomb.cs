/*
 * Flies a bomb along a randomized curved arc ahead of where it was launched, then hits nearby NPCs
 * and hands itself back to the bomb pool. SetEndPoint fixes the start, the end and a raised,
 * sideways-offset control point, and starts the flight; Update advances it over timeTotal seconds.
 * On landing, each active NPC that is alive and within bombDistance gets explosion ragdoll
 * settings through OnHitPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerItemBomb : MonoBehaviour {

	public float bombDistance = 2f;

	public float farDistanceMin = 95f;
	public float farDistanceMax = 105f;
	public float hightDistanceMin = 2f;
	public float hightDistanceMax = 5f;
	public float rightDistanceMin = -6f;
	public float rightDistanceMax = 6f;
	public float timeTotal = 2f;
	private float timeCurr = 0f;
	private Vector3 startVec = Vector3.zero;
	private Vector3 centerVec = Vector3.zero;
	private Vector3 endVec = Vector3.zero;
	private bool isMove = false;

	public void SetEndPoint()
	{
		startVec = transform.position;
		endVec = transform.position + transform.forward * Random.Range(farDistanceMin, farDistanceMax);
		centerVec = Vector3.Lerp(startVec, endVec, Random.Range(0.3f,0.7f)) + transform.up * Random.Range(hightDistanceMin, hightDistanceMax) + transform.right * Random.Range(rightDistanceMin, rightDistanceMax);
		isMove = true;
		timeCurr = 0f;
	}

	public void OnHitPlayer(Avatar avatar)
	{
		avatar.flags.deathType = AvatarDeathType.Explode;
		avatar.flags.ragdollImpactForce = 
			(avatar.trans.position - transform.position).normalized * 15f + Vector3.up * 5f +  avatar.trans.forward * 5f;
		avatar.flags.ragdollImpactAngularVelocity = Vector3.up * 20f;
	}

	// Update is called once per frame
	void Update()
	{
		if(isMove)
		{
			timeCurr += Time.deltaTime;
			// Clamping to 1 lets the landing check below match exactly once the flight time is
			// used up.
			float percent = Mathf.Min((timeCurr / timeTotal),1f);
			// Nested lerps form a quadratic Bezier through centerVec; at percent 0.5 the bomb sits
			// halfway between the two inner midpoints, not at centerVec itself.
			Vector3 newPos = Vector3.Lerp(Vector3.Lerp(startVec, centerVec, percent),Vector3.Lerp(centerVec, endVec, percent),percent);
			transform.position = newPos;

			if(percent == 1f)
			{
				isMove = false;
				List<NpcAvatar> NpcAvatars = NpcManager.Instance.activeNpcs;
				for(int i = 0; i < NpcAvatars.Count; i++)
				{
					NpcAvatar avatar = NpcAvatars[i];
					if(avatar.Alive)
					{
						if(Vector3.Distance(avatar.transform.position, newPos) < bombDistance)
						{
							OnHitPlayer(avatar);
						}
					}
				}

				PlayerBombPool.Instance.ReturnBomb(this);
			}
		}
	}
}

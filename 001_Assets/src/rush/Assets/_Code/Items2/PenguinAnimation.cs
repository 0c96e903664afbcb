/*
 * Procedural penguin motion. While walking it wobbles on three curves. When it stops, the wobble
 * fades out, and then one randomly chosen jump or turn plays once. SetWalking picks that event and
 * its timing whenever the walking flag changes. SetWalking relies on trans and originalPosition
 * being set in Start.
 */
using UnityEngine;

public class PenguinAnimation : MonoBehaviour
{
	public AnimationCurve xCurve, yCurve, zCurve;
	public const float IDLE_BLEND_TIME = 0.25f;

	public AnimationCurve jumpCurve;
	public const float JUMP_LENGTH = 0.4f;
	public AnimationCurve turnCurve;
	public const float TURN_LENGTH = 0.6f;

	public enum PenguinAction
	{
		JUMP,
		TURN,
		NOP
	}

	PenguinAction action = PenguinAction.NOP;
	float jumpHeight = 0.0f;
	float turnAngle = 0.0f;
	float nextEventStart = 0.0f;
	float timeCounter = 0.0f;
	bool walking;
	private Transform trans;
	private Vector3 originalPosition;

	void Start()
	{
		trans = transform;
		originalPosition = trans.localPosition;
	}

	void Update()
	{
		if(PauseManager.Pause) return;

		// Runs 1.75 wobble cycles per second. normalizedTime is the fractional part of the scaled
		// time.
		float currTime = Time.time * 1.75f;
		float normalizedTime = currTime - (int)currTime;
		
		// For y and z, a curve value of 0.5 gives 0 degrees, and values of 0 and 1 give -15 and
		// +15.
		Vector3 eulerIdle = new Vector3(-10.0f * xCurve.Evaluate(normalizedTime), yCurve.Evaluate(normalizedTime) * 30.0f - 15.0f, zCurve.Evaluate(normalizedTime) * 30.0f - 15.0f);
		
		if(walking)
		{
			trans.localRotation = Quaternion.Euler(eulerIdle);
			timeCounter = 0.0f;
		}
		else if(timeCounter < 0.35f)
		{
			timeCounter += Time.deltaTime;
			trans.localRotation = Quaternion.Euler(eulerIdle * (1.0f - Mathf.Clamp01(timeCounter / IDLE_BLEND_TIME)));
			
		}
		else
		{
			timeCounter += Time.deltaTime;
			switch(action)
			{
				case PenguinAction.JUMP:
					// The nextEventStart > 0.35 check skips an event whose drawn start would fall
					// inside the fade.
					if(nextEventStart > 0.35f && timeCounter > nextEventStart && timeCounter < nextEventStart + JUMP_LENGTH)
					{
						float jumpTime = (timeCounter - nextEventStart) / JUMP_LENGTH;
						float t = jumpCurve.Evaluate(1.0f - jumpTime);
						// The height curve is read from end to start. The penguin also makes one
						// full turn about y over JUMP_LENGTH.
						trans.localPosition = originalPosition + Vector3.up * jumpCurve.Evaluate(1.0f - jumpTime) * jumpHeight;
						trans.localRotation = Quaternion.Euler(eulerIdle * t + Vector3.up * 360 * jumpTime);
					}
					else
					{
						trans.localPosition = originalPosition;
						trans.localRotation = Quaternion.identity;
					}
				break;
				case PenguinAction.TURN:
					if(nextEventStart > 0.35f && timeCounter > nextEventStart && timeCounter < nextEventStart + TURN_LENGTH)
					{
						float turnTime = (timeCounter - nextEventStart) / TURN_LENGTH;
						// The turn branch only sets rotation and leaves position unchanged.
						trans.localRotation = Quaternion.Euler(Vector3.up * turnAngle * turnCurve.Evaluate(turnTime));
					}
					else
					{
						trans.localPosition = originalPosition;
						trans.localRotation = Quaternion.identity;
					}
				break;
				default:
					trans.localPosition = originalPosition;
					trans.localRotation = Quaternion.identity;
				break;
			}
		}
	}
	
	public void SetWalking(bool walking, float minIdleTime)
	{
		if(this.walking != walking)
		{
			this.walking = walking;
			// Random.Range with integers excludes the upper bound, so this yields 0 or 1, a 50/50
			// pick.
			action = (Random.Range(0, 2) > 0) ? PenguinAction.JUMP : PenguinAction.TURN;
			trans.localPosition = originalPosition;
			turnAngle = Random.Range(-360.0f, 360.0f);
			jumpHeight =Random.Range(0.0f, 1.25f);
			// The start is chosen so the event ends before minIdleTime. For example, minIdleTime 2
			// with a jump gives a start from 0.35 to 1.6 s.
			nextEventStart = Random.Range(0.35f, minIdleTime - ((action == PenguinAction.JUMP) ? JUMP_LENGTH : TURN_LENGTH));
		}
	}
}

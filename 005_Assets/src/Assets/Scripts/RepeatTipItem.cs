/*
 * Moves a pooled tip sprite between two points along an animation curve, then hands it back to its
 * GameView when the time is up. InitItem configures it once, and StartMove starts each run.
 */
using UnityEngine;

public class RepeatTipItem : MonoBehaviour
{
	public UISprite icon;

	private Vector3 startPos = Vector3.zero;

	private Vector3 endPos = Vector3.zero;

	private bool allowMove;

	private float timeCurr;

	private float timeTotal;

	private GameView view;

	private AnimationCurve repeatCurve;

	public UIAtlas inGameAtlas;

	private void Update()
	{
		// A zero deltaTime, for example while paused, freezes the motion.
		if (allowMove && Time.deltaTime != 0f)
		{
			if (timeCurr >= timeTotal)
			{
				allowMove = false;
				view.ReturnRepeatTip(this);
			}
			else
			{
				// The clamp keeps the curve input at 1 or below: with a total of 0.5 and frames of
				// 0.2, it evaluates at 0.4, 0.8 and 1.0, then returns to the pool on the following
				// frame.
				timeCurr = Mathf.Min(timeCurr + Time.deltaTime, timeTotal);
				float t = repeatCurve.Evaluate(timeCurr / timeTotal);
				base.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
			}
		}
	}

	public void InitItem(AnimationCurve repeatCurveVal, float timeTotalVal, GameView viewVal)
	{
		// Only the first call with a non-zero total takes effect.
		if (timeTotal == 0f)
		{
			timeTotal = timeTotalVal;
			repeatCurve = repeatCurveVal;
			view = viewVal;
		}
	}

	public void StartMove(Vector3 startPosval, Vector3 endPosVal, Vector2 sizeVal, string sprName, UIAtlas _uiAtlas = null)
	{
		icon.spriteName = sprName;
		if (_uiAtlas == null)
		{
			icon.atlas = inGameAtlas;
		}
		else
		{
			icon.atlas = _uiAtlas;
		}
		// Only x and y are copied, so z stays 0.
		startPos.x = startPosval.x;
		startPos.y = startPosval.y;
		endPos.x = endPosVal.x;
		endPos.y = endPosVal.y;
		timeCurr = 0f;
		allowMove = true;
	}
}

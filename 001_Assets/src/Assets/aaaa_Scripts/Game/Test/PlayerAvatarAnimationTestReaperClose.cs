/*
 * Loops a reaper-close animation test on a countdown timer. Above 4 s everything is cleared; from
 * 4 to 3 only the body's reaperClose flag is on; at 3 or below the head terror parameters are
 * added; and once below zero the timer restarts at 6, giving a 6-second cycle.
 */
using UnityEngine;

public class PlayerAvatarAnimationTestReaperClose : AvatarAnimation
{
	public Animator headAnimator;

	private float t;

	public override void UpdateAnimation()
	{
		UpdateReaperClose();
	}

	private void UpdateReaperClose()
	{
		t -= Time.deltaTime;
		if (t <= 4f)
		{
			if (t <= 3f)
			{
				headAnimator.SetBool("terror", true);
				headAnimator.SetInteger("randomTerror", 1);
				headAnimator.SetInteger("randomNormal", -1);
			}

			avatarAnimator.SetBool("reaperClose", true);

			if(t < 0)
				t = 6f;
		}
		else
		{
			headAnimator.SetBool("terror", false);
			headAnimator.SetInteger("randomTerror", -1);
			headAnimator.SetInteger("randomNormal", 0);

			avatarAnimator.SetBool("reaperClose", false);
		}
	}
}

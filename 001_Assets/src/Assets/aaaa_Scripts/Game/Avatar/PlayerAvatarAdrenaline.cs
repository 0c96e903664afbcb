/*
 * Tracks an adrenaline value stored in the shared avatar flags, clamped between zero and a maximum
 * derived from the level cap. It detects near misses by checking which remembered traps and
 * colliders have dropped out of a freshly built set. While the avatar is alive, UpdateAdrenaline
 * counts down the cooldown, reports near misses through NearMissEvent after restarting the
 * cooldown, and accumulates adrenaline time. The hidden player, physics and flags references must
 * be assigned before UpdateAdrenaline runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerAvatarAdrenaline : MonoBehaviour
{
    public const int MIN_ADRENALINE_LEVEL = 2;
    public const int MAX_ADRENALINE_LEVEL = 30;
    /// <summary>
    /// Adrenaline units per level: level = floor(adrenaline) / 100 + 1, capped by MaxLevel.
    /// </summary>
    public const int ADRENALINE_PER_LEVEL = 100;

    public float decreaseStartTime = 1;
    public float decreaseRate = 5;
    public float decreateRateIncreasePerLevel = 10;
    public float sprintIncreaseRate = 25;
    public float nearMissRadius = 4;

    /// <summary>
    /// Counts down by deltaTime each alive frame; ResetCooldown sets it back to decreaseStartTime.
    /// </summary>
    private float sprintIncreaseTimeout;
    /// <summary>
    /// The last lists persist across frames as remembered hits; the new lists are cleared and
    /// rebuilt on each NearMiss call.
    /// </summary>
    private List<BaseItem> lastTrapsHit = new List<BaseItem>();
    private List<Collider> lastCollidersHit = new List<Collider>();
    private List<BaseItem> newTrapsHit = new List<BaseItem>();
    private List<Collider> newCollidersHit = new List<Collider>();

    public System.Action<float> SpeedEvent;
    public System.Action<float> NearMissEvent;
    public System.Action<float> BonusEvent;

	[HideInInspector]
	public Avatar player;
	[HideInInspector]
	public AvatarPhysics physics;
	[HideInInspector]
	public AvatarAttributes attributes;
	[HideInInspector]
	public AvatarFlags flags;

	/// <summary>
	/// Level cap used by GetLevel and GetMaxAdrenaline. At 1, every value is level 1 and the
	/// maximum is 99.
	/// </summary>
	public int MaxLevel
	{
		get
		{
			return 1;
		}
	}
    public void UpdateAdrenaline()
    {
        if (player.Alive)
        {
            sprintIncreaseTimeout -= Time.deltaTime;

            BaseItem nearMissItem;
            string nearMissTag;
            if (NearMiss(out nearMissItem, out nearMissTag))
            {
                // A zero delta changes nothing except clamping the value into 0..GetMaxAdrenaline.
                ModifyAdrenaline(0);
                ResetCooldown();

                if (NearMissEvent != null)
                    NearMissEvent(flags.adrenaline);
            }
            else
            {
                float speedRatio = physics.GetEngineSpeed();
            }

            flags.adrenalineTime += Time.deltaTime;
            flags.adrenalineTimePartial += Time.deltaTime;
        }
    }

	private void ModifyAdrenaline(float delta)
	{
        int oldLevel = GetLevel();
        // Example: 95 + 10 with a maximum of 99 stores 99.
        flags.adrenaline = Mathf.Clamp(flags.adrenaline + delta, 0, GetMaxAdrenaline());
        int newLevel = GetLevel();

        if (newLevel > oldLevel)
        {
        }
	}

	public void AddBonus(float bonus)
	{
		ModifyAdrenaline(bonus);
        if (BonusEvent != null)
            BonusEvent(flags.adrenaline);
	}

	public void ResetCooldown()
	{
		sprintIncreaseTimeout = decreaseStartTime;
	}

	/// <summary>
	/// On a carpet or while soaring up, both memories are cleared and no near miss is reported.
	/// Otherwise each remembered item missing from the new lists is dropped, and it counts as a
	/// near miss if its object is still active. With several, the last one checked fills the out
	/// values, and that is colliders after traps; colliders leave nearMissItem null.
	/// </summary>
	private bool NearMiss(out BaseItem nearMissItem, out string nearMissTag)
	{
		nearMissItem = null;
		nearMissTag = "";

		if (player.ActiveVehicleType == VehicleType.Carpet || player.avatarStateMachine.GetCurrentState() == ActionCode.SoarWayUp)
		{
			lastCollidersHit.Clear();
			lastTrapsHit.Clear();
			return false;
		}
		else {
			newTrapsHit.Clear();
			newCollidersHit.Clear();

            // Extend our memory by the freshly acquired tmp list

             for (int i = 0; i < newTrapsHit.Count; i++)
		     {
		         if (!lastTrapsHit.Contains(newTrapsHit[i]))
		             lastTrapsHit.Add(newTrapsHit[i]);
		     }

            for (int i = 0; i < newCollidersHit.Count; i++)
            {
                if (!lastCollidersHit.Contains(newCollidersHit[i]))
                    lastCollidersHit.Add(newCollidersHit[i]);
            }

            bool retVal = false;

            // Loop through old items not present in new collection, remove them if there are still keeping,
            // gather them as result estimation directly if not. Start at end of list to easily remove things.

            for (int i = lastTrapsHit.Count - 1; i >= 0; i--) // Traps
            {
                if (!newTrapsHit.Contains(lastTrapsHit[i]))
                {
                    if (lastTrapsHit[i].gameObject.activeSelf)
                    {
                        nearMissItem = lastTrapsHit[i];
                        nearMissTag = lastTrapsHit[i].tag;
                        retVal = true;
                    }
						
                    lastTrapsHit.RemoveAt(i);
                }
            }

            for (int i = lastCollidersHit.Count - 1; i >= 0; i--) // Colliders
            {
                if (!newCollidersHit.Contains(lastCollidersHit[i]))
                {
                    if (lastCollidersHit[i].gameObject.activeSelf)
                    {
                        nearMissItem = null;
                        nearMissTag = lastCollidersHit[i].tag;
                        retVal = true;
                    }

                    lastCollidersHit.RemoveAt(i);
                }
            }

            return retVal;
		}
	}
		
	public void SetMaxAdrenaline()
	{
        flags.adrenaline = GetMaxAdrenaline();
        if (SpeedEvent != null)
            SpeedEvent(flags.adrenaline);
	}

	//Adrenaline level
	public int GetLevel()
	{
		// The cast truncates, so 250.7 becomes 250, which is level 3 before the MaxLevel cap.
		int adrenalineFloor = (int)flags.adrenaline;
		return Mathf.Min(adrenalineFloor / ADRENALINE_PER_LEVEL + 1, MaxLevel);
	}

	//The adrenaline that is in the certain level
	public int GetAdrenaline()
	{
		// Progress within the current level: 250 gives 50.
		return (int)flags.adrenaline % ADRENALINE_PER_LEVEL;
	}

	/// <summary>
	/// Level 1 and below need nothing; level 3 needs 200.
	/// </summary>
	public static float GetRequiredAdrenalineForLevel(int level)
	{
		if (level <= 1)
			return 0;
		
		return (level - 1) * ADRENALINE_PER_LEVEL;
	}

	public float GetMaxAdrenaline()
	{
		// Top of the last level, MaxLevel × 100 − 1, which is 99 when MaxLevel is 1.
		return (MaxLevel - 1) * ADRENALINE_PER_LEVEL + ADRENALINE_PER_LEVEL - 1;
	}

	public void Reset()
	{
		// The flags check lets Reset run before flags is assigned.
		if (flags)
			flags.adrenaline = 0;

        lastTrapsHit.Clear();
        lastCollidersHit.Clear();
	}

	/// <summary>
	/// Shows nearMissRadius as a yellow wire sphere while the object is selected in the editor.
	/// </summary>
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, nearMissRadius);
	}
}

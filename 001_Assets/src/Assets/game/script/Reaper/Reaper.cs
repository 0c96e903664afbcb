using UnityEngine;

/// <summary>
/// Visible reaper that trails the player. Its gap to the player is ReaperManager.Distance.
/// FixedUpdate runs the states NearPlayer -&gt; NearPlayerWaiting -&gt; HitPlayer -&gt;
/// HitPlayerSuccess.
/// </summary>
public class Reaper: MonoBehaviour {

	// sound effect constants
	private const float REAPER_CLOSE_SOUND_MIN_PITCH = 1f;
	private const float REAPER_CLOSE_SOUND_MAX_PITCH = 2f;
	private const float REAPER_CLOSE_SOUND_FADE_IN_TIME = 1.0f;
	private const float REAPER_CLOSE_SOUND_FADE_OUT_TIME = 1.0f;
	
	// gameplay constants
	public const float REAPER_HIT_DISTANCE = 0.4f;
	
	// animation
	private const float HIT_SUCCESS_MOVE_AWAY_TIME = 1f;
	private const float HIT_SUCCESS_SCALE_OUT_TIME = 5f;
	private const float HIT_ANIMATION_DELAY = 0.5f;			// this is the temporary fudge factor used while we don't have animation (animator in attack mode)
	/// <summary>
	/// Seconds the reaper must stay within REAPER_HIT_DISTANCE before striking. Leaving range
	/// returns to NearPlayer, and SwitchState zeroes stateTime, so the count starts over.
	/// </summary>
	private float HIT_DELAY = 3f;
	
	// controls
	public Animator reaperAnimator;
	public ReaperState state;
	private float stateTime;
	
	// cached
	private Transform trans;
	private PlayerAvatar player;
	private Transform playerTransform;
	
	// sound
	private SoundChannel soundChannelReaperClose;
	
	protected void Awake()
	{
		trans = transform;
		// The avatar must already exist when this wakes, because the next line reads player.trans
		// straight away.
		player = CharHelper.GetAvatar();
		playerTransform = player.trans;
	}
	
	//X unit -- representing # of travels ahead the player is (from the centermost transform of the player to the centermost transform of the reaper)
	//normally, the player will travel 12units/second -- the reaper, traveling @ 40units/second, will travel toward the player at 
	//the distance rate -- player's distance to reaper X per (player's 12unit distance / Xunits per second)
	//normal state probably has the reaper 280 units away -- which means -- exactly 280 / 40 = 7 seconds
	public float PlayerDistance
	{
		get
		{
			return ReaperManager.Instance.Distance;
		}
	}

	public void Show()
	{
		// Only an inactive reaper is reset, so repeated Show calls don't restart the state or snap
		// its position.
		if( !gameObject.activeSelf )
		{
			gameObject.SetActive(true);
			SwitchState(ReaperState.NearPlayer);
			trans.localScale = Vector3.one;
			MoveReaperBehindPlayer();
			if(soundChannelReaperClose!=null) soundChannelReaperClose.FadeIn(REAPER_CLOSE_SOUND_FADE_IN_TIME);
			UpdateSound();
		}
	}
	
	public void Hide()
	{
		if( gameObject.activeSelf )
		{
			gameObject.SetActive(false);
			if(soundChannelReaperClose!=null)
			{
				soundChannelReaperClose.FadeOut(REAPER_CLOSE_SOUND_FADE_OUT_TIME);
				// Dropping the reference after the fade keeps later FadeOut or Pitch calls off a
				// channel that is already fading out.
				soundChannelReaperClose = null;
			}
		}
	}
	
	// when we're far away, we should solely be modifying the reaper's distance (guided by the player's forward vector)
	// when we're close, we should be using the positional information, as this'll make it 'feel' more interactive
	public void FixedUpdate()
	{
		// Returning here also skips the stateTime increment below, so state timers freeze while
		// paused.
		if (PauseManager.Pause)
			return;

		if(!player)
			return;
		
		switch(state)
		{
		case ReaperState.NearPlayer:
		{
			UpdateReaperPositionNearPlayer();
			// A dead player sends either near state straight to HitPlayerSuccess, skipping the
			// strike delay.
			if(!player.Alive)
			{
				SwitchState(ReaperState.HitPlayerSuccess);
			}
			else if(PlayerDistance <= REAPER_HIT_DISTANCE)
			{
				SwitchState(ReaperState.NearPlayerWaiting);
			}
			break;
		}
		case ReaperState.NearPlayerWaiting:
		{
			UpdateReaperPositionNearPlayer();
			if(!player.Alive)
			{
				SwitchState(ReaperState.HitPlayerSuccess);
			}
			else if(PlayerDistance > REAPER_HIT_DISTANCE)
			{
				SwitchState(ReaperState.NearPlayer);	
			}
			else if(stateTime > HIT_DELAY)
			{
				// stateTime counts from entering NearPlayerWaiting. With HIT_DELAY = 3, the strike
				// comes after just over 3 seconds in range without a break.
				SwitchState(ReaperState.HitPlayer);
			}
			break;
		}
		
		case ReaperState.HitPlayer:
		{
			UpdateReaperPositionNearPlayer();
			// The strike state lasts HIT_ANIMATION_DELAY (0.5 s) before the kill state.
			if(stateTime > HIT_ANIMATION_DELAY)
			{
				if(soundChannelReaperClose != null)
				{
					soundChannelReaperClose.FadeOut(REAPER_CLOSE_SOUND_FADE_OUT_TIME);
					soundChannelReaperClose = null;
				}
				
				SwitchState(ReaperState.HitPlayerSuccess);
			}
			break;
		}
		case ReaperState.HitPlayerMiss:
		{
			//play the animation of missing -- (actually attacking)
			
			//place the reaper BEHIND (player?)
			
			//after a couple seconds, delete the reaper
			if(stateTime < 1f)
			{
				UpdateReaperPositionNearPlayer();
			}
			else if(stateTime < 3f)
			{
				MoveReaperAwayPlayer();
			}
			else
			{
				ReaperManager.Instance.ReaperMisses();
			}
			break;
		}
		case ReaperState.HitPlayerSuccess:
		{
			//play the animation of killing (actually attacking)
			
			//place the reaper BEHIND
			
			//destroy the reaper
			if(stateTime > HIT_SUCCESS_MOVE_AWAY_TIME){
				MoveReaperAwayPlayer();
				// Mathf.Lerp clamps t, so the scale never goes below 0.01.
				trans.localScale = Vector3.one * Mathf.Lerp(1f, .01f, (stateTime - HIT_SUCCESS_MOVE_AWAY_TIME) / HIT_SUCCESS_SCALE_OUT_TIME);
				ReaperManager.Instance.HideReaper();
			}
			break;
		}
		}
		
		//update our state time
		stateTime += Time.deltaTime;
		
		//update the animator
		UpdateAnimator();
	}

	private void UpdateAnimator()
	{
		//ready -- for now, when the player is close to the reaper (in nearplayer state) use ready animation
		reaperAnimator.SetBool("ready", (state == ReaperState.NearPlayer || state == ReaperState.NearPlayerWaiting) && PlayerDistance <= 1f);

		//strike (later, just temp animation) -- when reaper's animation switches to strike
		reaperAnimator.SetBool("strike", state == ReaperState.HitPlayer || state == ReaperState.HitPlayerMiss || state == ReaperState.HitPlayerSuccess);
	}
	
	private void MoveReaperAwayPlayer()
	{
		// Without ground info under the player, the reaper stays where it is.
		if (player.physics.lastChunkBelowHitInfo.chunk != null)
		{
			Vector3 playerForwards = player.physics.lastChunkBelowHitInfo.waypoint.forward;
			// Backs off along the track at 2 units/s and turns up to 180 degrees/s to face away
			// from the player.
			trans.position -= playerForwards * 2f * Time.deltaTime;
			trans.rotation = MathUtils.RotateTowards(trans.rotation, Quaternion.LookRotation(-playerForwards, Vector3.up), 180f * Time.deltaTime );
		}
	}
	
	private void MoveReaperBehindPlayer()
	{
		if (player.physics.lastChunkBelowHitInfo.chunk != null)
		{
			trans.position = playerTransform.position + -player.physics.lastChunkBelowHitInfo.waypoint.forward * PlayerDistance;
			// LookAt is skipped when both positions coincide, which happens when Distance is 0.
			if(playerTransform.position != trans.position)trans.LookAt( playerTransform.position );
		}
		else
		{
			// With no ground info, this falls back to the player's own facing and leaves rotation
			// unchanged.
			trans.position = playerTransform.position + -playerTransform.forward * PlayerDistance;
		}
	}
	
	/// <summary>
	/// Steps the reaper along its flattened facing so its distance to the player moves toward
	/// PlayerDistance. Example: 5 units away with Distance 3 gives a 2-unit step. The flattened
	/// vector is not renormalised, so a tilted facing gives a shorter step.
	/// </summary>
	private void UpdateReaperPositionNearPlayer()
	{
		Vector3 playerPos = playerTransform.position;

		if(playerPos!=trans.position)trans.LookAt( playerPos ); //look At function can't pass param as (0, 0, 0) , warning error
		//if we are in 'range' of our player, update positional info (for a smoother )
		float reaperDist = (trans.position - playerPos).magnitude;

		float reaperHitDist = PlayerDistance;
		Vector3 reaperForwards = trans.forward;
		reaperForwards.y = 0f;

		//get our new position by going forward along the forwards vector
		Vector3 newPos = trans.position + reaperForwards * (reaperDist - reaperHitDist);
		//but set it closer to the player -- (a bit higher in the future) (so the player is more likely to hit it)
		newPos.y = playerPos.y;

		// Keeps the reaper at least 1 unit above the last ground hit under the player.
		if (player.physics.lastChunkBelowHitInfo.chunk != null)
			if(newPos.y < player.physics.lastChunkBelowHitInfo.hitPoint.y + 1f)
				newPos.y = player.physics.lastChunkBelowHitInfo.hitPoint.y + 1f;

		trans.position = newPos;
		
		// when close to player, adjust the pitch of the sound according to how close the reaper is
		UpdateSound();
	}
	
	private void UpdateSound()
	{
		if(soundChannelReaperClose != null)
			soundChannelReaperClose.Pitch = Mathf.Lerp(REAPER_CLOSE_SOUND_MIN_PITCH, REAPER_CLOSE_SOUND_MAX_PITCH, 1 - (ReaperManager.Instance.DistancePercent / 100f) );
	}
	
	/// <summary>
	/// Always restarts stateTime, even when newState equals the current state.
	/// </summary>
	public void SwitchState( ReaperState newState )
	{
		state = newState;
		stateTime = 0f;
	}
}

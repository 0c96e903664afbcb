/*
 * A pooled item whose model slides forward when the player touches it and which is removed when
 * the player slides into it or high-jumps onto it. OnHitByAvatar chooses the case from the
 * collider name and the player's current action. The "MoveBox" collider calls run, which records
 * the start and end local positions of the model. Update then moves the model forward at speed
 * units per second until it has gone delta units, and clamps it there. HideNpc stops the run,
 * disables colliders, plays a sound, passes the world position to NpcOnCamera and returns the item
 * to its pool. OnReset puts the model back to an identity local transform.
 */
using UnityEngine;

public class ItemThrowableNPC : BaseItem
{
	public Transform model;
	
	[DataSerializable]
	private float speed = 20;
	[DataSerializable]
	private float delta = 15;

    private Vector3 runOriPos;
    private Vector3 runPosDelta;
    private bool isRunning = false;
    public Animator anim;
    private Avatar hitAvatar;
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
		
		dataSerializer.Serialize("speed", ref speed);
		dataSerializer.Serialize("delta", ref delta);
	}
	
	protected override void OnReset()
	{
		isRunning = false;
		
		base.OnReset();
		
		model.localRotation = Quaternion.identity;
		model.localPosition = Vector3.zero;
		model.localScale = Vector3.one;
	}
	void PlayIdle()
	{
        anim.Play("Sliding");
	}

    protected void run()
    {
        runOriPos = model.localPosition;
        // runPosDelta is the end point, not an offset: with delta 15 and a start at the origin it
        // is (0, 0, 15).
        runPosDelta = runOriPos + Vector3.forward * delta;
        mCurRunPos = runOriPos;
        isRunning = true;
    }

    void stopRun()
    {
        isRunning = false;
    }
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
        if (avatar.IsPlayer)
        {
            hitAvatar = avatar;
            if (collider.name.Equals("MoveBox"))
            {
                run();
                PlayIdle();
                // Disabling the MoveBox collider stops a second touch from calling run again,
                // which would restart the slide from the model's current position.
                collider.enabled = false;
            }
            else
            {
                ActionCode code = avatar.avatarStateMachine.GetCurrentState();
                if (code == ActionCode.RunningSlide)
                {
                    if (collider.name.Equals("SelfBox"))
                    {
                        HideNpc();                        
                    }
                }
                else if (code == ActionCode.HighJump)
                {
                    HideNpc();
                }
            }
        }
	}

    void HideNpc()
    {
        DisableColliders();
        SoundManager.Instance.PlayFx(SequenceHelper.DeadWithNetLose);
        stopRun();
        NpcOnCamera.instance.GetItem( trans.position );
        ReturnToPool();
    }
	

    private Vector3 mCurRunPos;
    void Update()
    {
        if (isRunning)
        {
           mCurRunPos += speed * Time.deltaTime*Vector3.forward;
           
            // Squared lengths are compared, so no square roots are needed. Once the travelled
            // distance passes delta, the position is clamped to the end point. With speed 20 and
            // delta 15 the run stops after about 0.75 seconds.
            if ((runPosDelta - runOriPos).sqrMagnitude < (mCurRunPos - runOriPos).sqrMagnitude)
            {
                mCurRunPos = runPosDelta;
                stopRun();
            }
            model.localPosition = mCurRunPos;
        }
    }
}

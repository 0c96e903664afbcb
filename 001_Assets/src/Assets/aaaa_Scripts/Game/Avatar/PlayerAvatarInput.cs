/*
 * Turns keyboard or touch input into the avatar's smoothed HorizontalRotation and a right-side
 * jump flag, only while the versus manager is in its versus state or a tutorial is active.
 * Keyboard is read only in the Windows editor; every other platform uses the first touch against
 * bottom-corner zones. Steering is forced to zero during an attack move or hit.
 * ignoreMovementInput clears steering and both jump flags after all other processing. self holds
 * the most recently awakened instance.
 */
using UnityEngine;
using System.Collections.Generic;
using HuaXue_GameData;

public class PlayerAvatarInput : AvatarInput
{
    public static PlayerAvatarInput self;
    /// <summary>
    /// surfer在滑动轨道但不响应玩家的输入
    /// </summary>
    public bool ignoreMovementInput = false;
	Dictionary<int,Vector2> touchStartPositionByFingerId = new Dictionary<int,Vector2>();

	/// <summary>
	/// Both flags are cleared at the start of every input update and set again only by the keyboard
	/// path.
	/// </summary>
	private bool rightSidePressed = false, rightSidePressedFirstTime = false;

	/// <summary>
	/// 是否需要按 向右/W 跳上某些地形
	/// </summary>
	public bool railJump = false;

	[DortanorInspector(label="方向按键屏幕宽度比例")]
	public float dirWidthScale = 0.2f;

	[DortanorInspector(label="方向按键屏幕高度比例")]
	public float dirHeightScale = 0.2f;

	private Vector2 touchDownVec = Vector2.zero;

    public override void OnAwake()
    {
        self = this;
    }
    
	protected override void OnUpdateInput()
	{
		//对决中才处理输入
		rightSidePressed = false;
		rightSidePressedFirstTime = false;

		if ((VersusMgr.instance && VersusMgr.instance.GetState() == VersusState.versus)
            || TrackManager.Instance.TutorialActive)
		{
			if (avatar.flags.hitType == AvatarHitType.Move || avatar.flags.hitType == AvatarHitType.Hit)
			{
				//攻击移动时不能操作方向
				HorizontalRotation = 0;
			}
			else
			{
				if (Application.platform == RuntimePlatform.WindowsEditor)
				{
					UdpateInputKeyboardFlags();
				}
				else
				{
					UpdateInputMobileKeyFlags();
				}
			}
		}

        // Runs last, so it overrides whatever the input paths set this frame.
        if (ignoreMovementInput)
        {
            HorizontalRotation = 0;
			Jump = false;
            JumpDown = false;
        }
	}

	PlayerAvatar _playerAvatar;
	/// <summary>
	/// Lazily cached cast of avatar; the cast is retried while the cache is still null.
	/// </summary>
	PlayerAvatar playerAvatar
	{
		get{
			if(!_playerAvatar){
				_playerAvatar = avatar as PlayerAvatar;
			}
			return _playerAvatar;
		}
	}

	/// <summary>
	/// 键盘操作
	/// </summary>
	private void UdpateInputKeyboardFlags()
	{
		int horTarget = 0;
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)){
			horTarget = -1;
		}else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		{
			horTarget = 1;
		}
		SetHorizontalRotation(horTarget);

		rightSidePressedFirstTime = Input.GetKeyDown(KeyCode.W);
		// A pending railJump counts as one W press and is consumed here.
		if (rightSidePressedFirstTime || railJump)
		{
			rightSidePressed = true;
			railJump = false;
		}
		
	}

	/// <summary>
	/// 触屏操作
	/// </summary>
	private void UpdateInputMobileKeyFlags()
	{
		int horTarget = 0;
		
		if(Input.touches.Length > 0){
			Touch touch = Input.touches[0];
			// Only touches in the bottom band (20% of height by default) steer: the left 20% of
			// width gives -1, the right 20% gives +1, and the middle gives 0.
			if(touch.position.y < Screen.height * dirHeightScale){
				if( touch.position.x < Screen.width * dirWidthScale ){
					horTarget = -1;
				}else if(touch.position.x > Screen.width * (1 - dirWidthScale)){
					horTarget = 1;
				}
			}
		}
		
		SetHorizontalRotation(horTarget);
	}

	/// <summary>
	/// Steps HorizontalRotation toward -1, 0 or +1 by at most InputRotationSpeed × deltaTime per
	/// frame. At speed 5 and 0.02 s that is 0.1, so full lock from 0 takes ten frames.
	/// </summary>
	private void SetHorizontalRotation(int horTarget)
	{
		float dragSpeed = avatar.attributes.InputRotationSpeed;
		if (horTarget != HorizontalRotation)
		{
			HorizontalRotation = Mathf.MoveTowards(HorizontalRotation, horTarget, dragSpeed * Time.deltaTime);
		}
	}

    protected override void OnReset()
    {
        ignoreMovementInput = false;
    }
}

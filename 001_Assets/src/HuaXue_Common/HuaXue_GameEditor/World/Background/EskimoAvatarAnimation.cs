/*
 * Spins the avatar's model one full turn about its local X axis during a double jump, on top of
 * the base AvatarAnimation. UpdateAnimation reads the avatar state machine each frame. The spin
 * advances from 0 toward 360 degrees and keeps going after the state changes until the turn is
 * complete, then restores the default transform. Initialize cancels a spin that is still in
 * progress.
 */
using UnityEngine;

public class EskimoAvatarAnimation : AvatarAnimation
{
    public bool animateDoubleJump;
    public float doubleJumpRotationSpeed = 900;

    private float doubleJumpRotation;
    private bool wasDoubleJumping;

    public override void Initialize()
    {
        base.Initialize();

        // Without this, an interrupted spin would leave the model tilted after reinitialisation.
        if (wasDoubleJumping)
        {
            avatar.ResetAvatarTransform();
            wasDoubleJumping = false;
            doubleJumpRotation = 0;
        }
    }

    public override void UpdateAnimation()
    {
        if (!avatarAnimator.gameObject.activeInHierarchy) return;

        ActionCode avatarState = avatar.avatarStateMachine.GetCurrentState();
        if (avatar.Alive && animateDoubleJump) UpdateDoubleJumpAnimation(avatarState);
    }


    private void UpdateDoubleJumpAnimation(ActionCode avatarState)
    {
        if (avatarState == ActionCode.DoubleJump)
        {
            // The first DoubleJump frame only arms the spin, and rotation starts on the next
            // frame.
            if (!wasDoubleJumping)
            {
                wasDoubleJumping = true;
            }
            else
            {
                // At the default 900 degrees per second a full turn takes 0.4 s. Once the angle
                // reaches 360 it stays there for as long as the state lasts.
                doubleJumpRotation = Mathf.MoveTowards(doubleJumpRotation, 360, Time.deltaTime * doubleJumpRotationSpeed);
                avatarGameObjectTransform.localRotation = avatar.avatarGameObjectDefaultRotation * Quaternion.AngleAxis(doubleJumpRotation, Vector3.right);
            }
        }
        else
        {
            if (wasDoubleJumping)
            {
                doubleJumpRotation = Mathf.MoveTowards(doubleJumpRotation, 360, Time.deltaTime * doubleJumpRotationSpeed);
                if (doubleJumpRotation == 360)
                {
                    wasDoubleJumping = false;
                    doubleJumpRotation = 0;
                    avatar.ResetAvatarTransform();
                }
                else
                {
                    avatarGameObjectTransform.localRotation = avatar.avatarGameObjectDefaultRotation * Quaternion.AngleAxis(doubleJumpRotation, Vector3.right);
                }
            }
        }
    }


}

using UnityEngine;

/// <summary>
/// Plays an avatar's body animations on the Animator of its body (CharBuilder sets avatarAnimator): the state clips
/// the game asks for by name, the versus start/end movies and the dead (ragdoll) state. The subclasses animate the
/// body every frame in UpdateAnimation.
/// </summary>
public class AvatarAnimation : MonoBehaviour
{
    public const string ANIM_VERSUS_START = "AvatarVersusStart";
    public const string ANIM_VERSUS_END = "AvatarVersusEnd";

    [HideInInspector]
    public Avatar avatar;
    public Animator avatarAnimator;
    [HideInInspector]
    public Transform avatarGameObjectTransform;

    // length of the hit wall clip: EvnHitWallEnd waits for it
    public float hitWallAnimationLength = 0.8f;

    public virtual void Initialize()
    {
        avatar = GetComponent<Avatar>();
        avatarGameObjectTransform = avatar.avatarGameObject.transform;
        if (avatarAnimator == null)
        {
            avatarAnimator = avatar.avatarGameObject.GetComponent<Animator>();
        }
    }

    public virtual void UpdateAnimation()
    {
    }

    public void PlayAnim(string animName)
    {
        avatarAnimator.Play(animName);
    }

    public void SetVersusStartMovie()
    {
        PlayAnim(ANIM_VERSUS_START);
    }

    public void SetVersusEndMovie()
    {
        PlayAnim(ANIM_VERSUS_END);
    }

    public bool IsHitWallAnimationFinished()
    {
        AvatarStateMachine stateMachine = avatar.avatarStateMachine;
        return stateMachine.GetCurrentState() != ActionCode.HitWall || stateMachine.GetCurrentActionTime() >= hitWallAnimationLength;
    }

    // the ragdoll takes the body over
    public void EnterDeadState()
    {
        avatarAnimator.enabled = false;
    }

    public void ExitDeadState()
    {
        avatarAnimator.enabled = true;
    }
}

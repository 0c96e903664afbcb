using UnityEngine;

/// <summary>
/// The controls of an avatar for one frame: steering (-1 left .. 1 right) and jump. The player's come from the
/// keys or the touch screen (PlayerAvatarInput), an npc's or a ghost's from its AI (NpcAvatarInput).
/// Avatar.Update reads them (UpdateInput) before the state machine and clears the one-frame ones after (InputProcessed).
/// </summary>
public class AvatarInput : MonoBehaviour
{
    [HideInInspector]
    public Avatar avatar;

    // steering, -1 (left) .. 1 (right)
    [HideInInspector]
    public float HorizontalRotation = 0f;
    // jump wanted (until the jump consumes it)
    [HideInInspector]
    public bool Jump = false;
    // jump pressed this frame
    [HideInInspector]
    public bool JumpDown = false;

    public virtual void Awake()
    {
        avatar = GetComponent<Avatar>();
        OnAwake();
    }

    public virtual void OnAwake()
    {
    }

    public void UpdateInput()
    {
        OnUpdateInput();
    }

    // the state machine has seen this frame's input
    public void InputProcessed()
    {
        JumpDown = false;
    }

    public void Reset()
    {
        HorizontalRotation = 0f;
        Jump = false;
        JumpDown = false;
        OnReset();
    }

    protected virtual void OnUpdateInput()
    {
    }

    protected virtual void OnReset()
    {
    }

    /// <summary>
    /// A tap on the screen this frame (skips the wait after a death).
    /// </summary>
    public static bool IsSkipPressed()
    {
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            if (touches[i].phase == TouchPhase.Began)
            {
                return true;
            }
        }
        return false;
    }
}

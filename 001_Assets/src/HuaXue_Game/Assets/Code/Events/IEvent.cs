/*
 * Base for avatar state-machine conditions, where each subclass reports through Check whether its
 * condition holds. SetStateMachineRef must run before Check, because it fills the avatar, flags,
 * attributes and physics references that subclasses read.
 */
using UnityEngine;

public abstract class IEvent
{
    public IEvent(EventCode code)
    {
        this.code = code;
    }

    public void SetStateMachineRef(AvatarStateMachine sm)
    {
        this.sm = sm;
        avatar = sm.avatar;
        flags = avatar.flags;
        attributes = avatar.attributes;
        physics = avatar.physics;
    }

    /// <summary>
    /// Check if this event is satisfied.
    /// </summary>
    /// <returns>true, if satisfied</returns>
    public abstract bool Check();

    public EventCode GetCode()
    {
        return code;
    }

    protected EventCode code;
    protected AvatarStateMachine sm;
    protected Avatar avatar;
    protected AvatarFlags flags;
    protected AvatarAttributes attributes;
    protected AvatarPhysics physics;
}

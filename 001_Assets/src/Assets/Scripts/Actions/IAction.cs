/*
 * Base of every avatar state. The constructor stores the state code and caches the avatar's flags,
 * attributes, physics and state machine for subclasses, which implement the entry check, entry,
 * exit and per-frame update.
 */
using UnityEngine;

public abstract class IAction
{
    protected ActionCode stateName;
    /// <summary>
    /// Set by the equip states, whose work is done entirely in GetIn.
    /// </summary>
    protected bool instantAction;
    protected Avatar avatar;
    protected AvatarFlags flags;
    protected AvatarAttributes attributes;
    protected AvatarPhysics physics;
    protected AvatarStateMachine stateMahcine;

    public abstract bool CanGetIn();
    public abstract void GetIn(params object[] list);
    public abstract void GetOut();
    public abstract void Update(float dt);

    public IAction(Avatar avatar, ActionCode stateName)
    {
        this.stateName = stateName;
        this.avatar = avatar;
        flags = avatar.flags;
        attributes = avatar.attributes;
        physics = avatar.physics;
        stateMahcine = avatar.avatarStateMachine;
    }

    public ActionCode GetState()
    {
        return stateName;
    }

    public bool IsInstantAction()
    {
        return instantAction;
    }
}

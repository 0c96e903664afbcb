/*
 * NPC death. Entry plays blood particles and enables the ragdoll. Once more than 4 s have passed
 * in the state, NpcManager is told once. The timer and the once-flag are cleared on exit, so each
 * new entry counts from zero.
 */
using UnityEngine;
public class ActNpcDead : IAction
{
    const float DEAD_TIME = 4;
    float time;
    NpcAvatar npc;
    bool deadTimeExpired = false;

    public ActNpcDead(Avatar avatar)
        : base(avatar, ActionCode.Dead)
    {
        npc = (NpcAvatar)avatar;
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        ParticleSystemManager.Instance.PlayBloodExplosionWithoutSplat(avatar.trans.position);
        npc.EnableRagdoll();
    }

    public override void GetOut()
    {
        time = 0;
        deadTimeExpired = false;
    }

    public override void Update(float dt)
    {
        time += dt;
        if (time > DEAD_TIME && !deadTimeExpired)
        {
            deadTimeExpired = true;
            NpcManager.Instance.OnNpcDied(npc);
        }
    }
}

/*
 * Player death. GetIn unequips vehicles, records the chunk under the avatar, reports the distance
 * without accident, enables the ragdoll, resets the timers and registers the score. Update then
 * runs two phases: after more than 0.05 s it sends the player-dead event once, then counts
 * deadTime until it passes avatarDeadTime and ends the game once.
 */
using UnityEngine;
public class ActPlayerDead : IAction
{
    public const float MIN_SKIP_TIME = 0.5f;

    float internalTime;
    protected PlayerAvatar player;

    public ActPlayerDead(Avatar avatar)
        : this(avatar, ActionCode.Dead)
    { }

    const float DISPATCH_PLAYER_DEAD_TIME = 0.05f;

    bool deadTimeExpired = false;
    bool playerIsDeadDispatched = false;

    public ActPlayerDead(Avatar avatar, ActionCode stateName)
        : base(avatar, stateName)
    {
        player = (PlayerAvatar)avatar;
    }

    public override bool CanGetIn()
    {
        return true;
    }

    public override void GetIn(params object[] list)
    {
        PlayDie();
        player.UnequipJetpack();
        player.UnequipVehicle();
        PlayDeadSound();

        flags.killedOnChunk = physics.lastChunkBelowHitInfo.chunk;

        player.DispatchTravelledDistanceWithoutAccidentEvent();

        player.EnableRagdoll();

        // These resets let the state run its whole sequence again on each entry.
        flags.deadTime = 0;
        deadTimeExpired = false;
        playerIsDeadDispatched = false;
        internalTime = 0;


        GameLogic.Instance.RegisterDeathScore(flags.score);
    }
    void PlayDie()
    {

    }

    void PlayDeadSound()
    {

    }

    public override void GetOut()
    {

    }

    public override void Update(float dt)
    {
        if (!playerIsDeadDispatched)
        {
            if (internalTime > DISPATCH_PLAYER_DEAD_TIME)
            {
                playerIsDeadDispatched = true;
                player.DispatchPlayerIsDead();
                internalTime = 0;
            }
            else
            {
                internalTime += Time.deltaTime;
            }
        }
        else
        {
            // deadTime starts counting only after the event is sent, so the game ends about 0.05 s
            // plus avatarDeadTime after entry.
            flags.deadTime += dt;

            if (!deadTimeExpired && flags.deadTime > attributes.avatarDeadTime)
            {
                deadTimeExpired = true;
                GameLogic.Instance.EndGame();
            }
        }
    }
}

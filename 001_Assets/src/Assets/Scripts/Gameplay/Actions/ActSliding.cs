/// <summary>
/// Ground sliding action: each frame moves the avatar on the floor and, for the player while the
/// versus state is not end, selects the mask or plain sliding sound by the border flag. SetSound
/// acts only when the id changes: it stops the previous effect if it is still playing and starts
/// the new one unless it is NONE, so repeated calls with the same id do nothing. Leaving sets NONE,
/// which stops the current sound.
/// </summary>
public class ActSliding : IAction
{
    private SndIdInGame soundType = SndIdInGame.SOUND_IDINGAME_NONE;

    public ActSliding(Avatar avatar) : base(avatar, ActionCode.Sliding)
    {
    }

    public override bool CanGetIn()
    {
        return true;                                                    
    }

    public override void GetIn(params object[] list)
    {
    }

    public override void GetOut()
    {
        if (avatar.IsPlayer)
        {
            SetSound(SndIdInGame.SOUND_IDINGAME_NONE);
        }
    }

    private void SetSound(SndIdInGame soundTypeVal)
    {
        if (soundType != soundTypeVal)
        {
            if (soundType != SndIdInGame.SOUND_IDINGAME_NONE && SoundManager.Instance.IsPlayingFx(soundType))
            {
                SoundManager.Instance.StopFx(soundType);
            }
            soundType = soundTypeVal;
            if (soundType != SndIdInGame.SOUND_IDINGAME_NONE)
            {
                SoundManager.Instance.PlayFx(soundType);
            }
        }
    }

    public override void Update(float dt)
    {
        if (avatar.IsPlayer && VersusMgr.instance.GetState() != VersusState.end)
        {
            // if yours mask is activate
            if (avatar.flags.avatarBorder)
            {
                SetSound(SndIdInGame.SOUND_IDINGAME_SLIDINGMASK);
            }
            else
            {
                SetSound(SndIdInGame.SOUND_IDINGAME_SLIDING);
            }
        }

        physics.MoveAvatarOnFloor(dt);
    }
}

/// <summary>
/// Runs the player death sequence unchanged, but reports the DeadByAcid state code.
/// </summary>
public class ActPlayerDeadByAcid : ActPlayerDead
{
    public ActPlayerDeadByAcid(Avatar avatar)
        : base(avatar, ActionCode.DeadByAcid)
    { }
}

/// <summary>
/// An NpcAvatar subclass that adds no members and serves as the base of NpcAvatarBombNpc.
/// </summary>
public class NpcAvatarAttackNpc : NpcAvatar 
{
	
}

using UnityEngine;

/// <summary>
/// Uses NpcAvatar unchanged; Initialize only calls the base.
/// </summary>
public class NpcAvatarSnowmobileNpc : NpcAvatar 
{
	//Use this for initialization
	public override void Initialize()
	{
		base.Initialize();
	}
}

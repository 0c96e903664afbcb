using UnityEngine;

/// <summary>
/// Represents a bomb launcher/tosser item. It basically throws spheres loaded with dangerous stuff.
/// </summary>
public class ItemTrapSliceTosser : ItemWeapon
{
    public const float MAX_SHOOT_SOUND_DISTANCE = 300.0f;
    
	/// <summary>
	/// Adds nothing per shot. Firing itself is handled by ItemWeapon.
	/// </summary>
	protected override void OnShoot(ItemWeaponShoot shoot)
	{
	}
}

/*
 * Spawner that, on player pickup, also calls ItemPoints' player pickup handler with points.
 */
using UnityEngine;

public class ItemSpawnerPoints : ItemSpawner
{
	public int points = 100;

	protected override void OnPickedUp(Avatar avatar)
	{
		base.OnPickedUp(avatar);
		if (avatar.IsPlayer)
			ItemPoints.OnPointsPickedUpByPlayer(points);
	}
}

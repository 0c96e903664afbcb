/*
 * Colors waypoints in lit and unlit bands by accumulated track distance. The first waypoint is
 * lit; after that, a waypoint gets lightColor once more than lightsDistance has passed since the
 * last lit one, and noLightColor otherwise. Track and sidewall colors are both set.
 */
using UnityEngine;
using Dortanor.Data;

public class WaypointModifierCaveLighting : WaypointModifier {
	[DataSerializable]
	public float lightsDistance = 20;
	[DataSerializable]
	public Color32 lightColor = Color.white;
	[DataSerializable]
	public Color32 noLightColor = Color.gray;

	public WaypointModifierCaveLighting() : base(WaypointModifierType.CaveLighting) {
	}

	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
		dataSerializer.Serialize("lightsDistance", ref lightsDistance);
		dataSerializer.Serialize("lightColor", ref lightColor);
		dataSerializer.Serialize("noLightColor", ref noLightColor);
	}

	protected override void Modify(TrackChunk chunk, TrackWaypoint[] waypoints) {
		// With fewer than two waypoints the colors are left unchanged.
		if (waypoints.Length < 2) return;
		float lastLightDistance = 0;
		float distance = waypoints[1].trackDistanceAbsolute - waypoints[0].trackDistanceAbsolute;
		waypoints[0].sidewallColor = lightColor;
		waypoints[0].trackColor = lightColor;
		for (int i = 1; i < waypoints.Length; i++) {
			// At step i, distance holds the track distance from waypoint 0 to waypoint i. With a
			// spacing of 8 and a lightsDistance of 20, waypoint 3 is lit at 24, and the next lit
			// waypoint is waypoint 6 at 48.
			if (distance > lastLightDistance + lightsDistance) {
				waypoints[i].sidewallColor = lightColor;
				waypoints[i].trackColor = lightColor;
				lastLightDistance = distance;
			} else {
				waypoints[i].sidewallColor = noLightColor;
				waypoints[i].trackColor = noLightColor;
			}
			if (i + 1 < waypoints.Length) distance += waypoints[i + 1].trackDistanceAbsolute - waypoints[i].trackDistanceAbsolute;
		}
	}
}

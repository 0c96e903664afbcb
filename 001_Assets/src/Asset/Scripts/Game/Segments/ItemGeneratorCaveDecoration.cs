/*
 * Places pairs of items at both edges of a track chunk at a regular spacing, either at
 * interpolated waypoints whose accumulated distance reaches lightsDistance or at exact distances
 * sampled along the chunk. Results collect in the shared static items list and are copied out as
 * an array.
 */
using UnityEngine;

public class ItemGeneratorCaveDecoration : ItemGenerator
{	
	[DataSerializable]
	public bool addLights = false;
	
	[DataSerializable]
	public float lightsDistance = 20.0f;
	
	[DataSerializable]
	public bool addLightsAtWaypointsOnly = true;
	
	public ItemGeneratorCaveDecoration() : base(ItemGeneratorType.CaveDecoration) {}
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
			
		dataSerializer.Serialize("addLights", ref addLights);
		dataSerializer.Serialize("lightsDistance", ref lightsDistance);
		dataSerializer.Serialize("addLightsAtWaypointsOnly", ref addLightsAtWaypointsOnly);
	}

	
	protected override ItemReference[] GenerateItems(TrackChunk trackChunk)
	{
		items.Clear();
		
		// A spacing of 1 or less produces no items.
		if(lightsDistance > 1)
		{
			if(addLightsAtWaypointsOnly)
			{
				TrackWaypoint[] waypoints = trackChunk.interpolatedWaypoints;
				float d = 0;
				for(int i=0; i<waypoints.Length; i++)
				{
					// d starts at 0, so the first waypoint never gets lights; e.g. waypoints 5
					// apart with lightsDistance 20 give lights at indices 4, 8 and 12.
					if(d >= lightsDistance)
					{
						AddLights(waypoints[i]);
						d = 0;
					}
					if(i+1 < waypoints.Length) d += waypoints[i+1].trackDistanceAbsolute - waypoints[i].trackDistanceAbsolute;
				}
			}
			else
			{
				float chunkLength = trackChunk.Length();
				for(float d=lightsDistance; d<chunkLength; d+=lightsDistance)
				{
					TrackChunkHitInfo hitInfo = trackChunk.CalculateHitInfo(d);
					AddLights(hitInfo.waypoint);
				}
			}
		}
		
		return items.ToArray();
	}
	
	private void AddLights(TrackWaypoint waypoint)
	{
		ItemReference itemReference = new ItemReference();
		itemReference.trackDistance = waypoint.trackDistanceNormalized;
		itemReference.trackRotation = Quaternion.identity;
		itemReference.scale = new Vector3(1, 0.5f, 1);
		itemReference.itemId = "tree";
		// Offset from the waypoint centre to one track edge, raised along that edge's normal by
		// half the waypoint height; the second item mirrors this at the other edge with
		// -halfWidth.
		itemReference.positionOffset = waypoint.GetTrackPosition(waypoint.halfWidth) - waypoint.position + waypoint.GetTrackNormal(waypoint.halfWidth) * (waypoint.height * 0.5f);
		items.Add(itemReference);

		itemReference = new ItemReference();
		itemReference.trackDistance = waypoint.trackDistanceNormalized;
		itemReference.trackRotation = Quaternion.identity;
		itemReference.scale = new Vector3(1, 0.5f, 1);
		itemReference.itemId = "tree";
		itemReference.positionOffset = waypoint.GetTrackPosition(-waypoint.halfWidth) - waypoint.position + waypoint.GetTrackNormal(-waypoint.halfWidth) * (waypoint.height * 0.5f);
		items.Add(itemReference);
	}

}

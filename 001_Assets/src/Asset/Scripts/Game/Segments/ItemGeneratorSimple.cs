/*
 * Scatters amount copies of one item over a chunk, each at a random waypoint, a random distance
 * left or right of centre, a set height along the track normal and a scale interpolated between
 * two vectors. Items collect in the shared static list and are returned as an array.
 */
using UnityEngine;

public class ItemGeneratorSimple : ItemGenerator
{	
	[DataSerializable]
	public string itemId;

	[DataSerializable]
	public int amount = 1;
	
	[DataSerializable]
	public float rangeLength = 0.9f;
	
	[DataSerializable]
	public float rangeWidth = 0.7f;
	
	[DataSerializable]
	public float minRangeWidth = 0.0f;
	
	[DataSerializable]
	public float normalizedHeight = 0;
	
	[DataSerializable]
	public float heightOffset = 0;
	
	[DataSerializable]
	public Vector3 scaleFrom = Vector3.one;
	[DataSerializable]
	public Vector3 scaleTo = Vector3.one;
	
	public ItemGeneratorSimple() : base(ItemGeneratorType.Simple) {}
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
			
		dataSerializer.Serialize("itemId", ref itemId);
		dataSerializer.Serialize("amount", ref amount);
		dataSerializer.Serialize("rangeLength", ref rangeLength);
		dataSerializer.Serialize("rangeWidth", ref rangeWidth);
		dataSerializer.Serialize("minRangeWidth", ref minRangeWidth);
		dataSerializer.Serialize("normalizedHeight", ref normalizedHeight);
		dataSerializer.Serialize("heightOffset", ref heightOffset);
		dataSerializer.Serialize("scaleFrom", ref scaleFrom);
		dataSerializer.Serialize("scaleTo", ref scaleTo);
	}

	protected override ItemReference[] GenerateItems(TrackChunk trackChunk)
	{
		items.Clear();
		
		TrackWaypoint[] waypoints = trackChunk.interpolatedWaypoints;
		
		int rangeAmin = (int)(rangeLength * waypoints.Length);
		// Both bounds trim the same number of waypoints from each end; e.g. rangeLength 0.2 with
		// 50 waypoints gives 10 and 40.
		int rangeAmax = waypoints.Length - (int)(rangeLength * waypoints.Length);
		
		for(int i=0; i<amount; i++)
		{
			float trackPos = rnd.Range(minRangeWidth, rangeWidth);
			// The magnitude lies between minRangeWidth and rangeWidth and the sign flips on about
			// half the draws, so items avoid a central band when minRangeWidth is above zero.
			if(rnd.value > 0.5f) trackPos = -trackPos;
			TrackWaypoint trackWaypoint = waypoints[rnd.Range(rangeAmin, rangeAmax)];

			ItemReference itemReference = new ItemReference();
			Vector3 scale = Vector3.Lerp(scaleFrom, scaleTo, rnd.value);
			itemReference.trackDistance = trackWaypoint.trackDistanceNormalized;
			// Height above the surface is height * normalizedHeight + heightOffset, so 0.5 and 0
			// put the item at half the waypoint height.
			itemReference.positionOffset = trackWaypoint.GetTrackPosition(trackPos * trackWaypoint.halfWidth) - trackWaypoint.position + trackWaypoint.GetTrackNormal(trackPos* trackWaypoint.halfWidth) * (trackWaypoint.height * normalizedHeight + heightOffset);
			itemReference.trackRotation = Quaternion.identity;
			itemReference.scale = scale;
			itemReference.itemId = itemId;
			items.Add(itemReference);
		}
		
		return items.ToArray();
	}

}

/*
 * Lays coinsAmount items in a row along a chunk, coinsSeparation waypoints apart, at one random
 * lateral position held for the whole row.
 */
using UnityEngine;

public class ItemGeneratorCoins : ItemGenerator
{	
	[DataSerializable]
	public int coinsSeparation = 2;
	
	[DataSerializable]
	public int coinsAmount = 8;
	
	public ItemGeneratorCoins() : base(ItemGeneratorType.Coins) {}
	
	public override void Serialize(DataSerializer dataSerializer)
	{
		base.Serialize(dataSerializer);
			
		dataSerializer.Serialize("coinsSeparation", ref coinsSeparation);
		dataSerializer.Serialize("coinsAmount", ref coinsAmount);
	}
	
	protected override ItemReference[] GenerateItems(TrackChunk trackChunk)
	{
		items.Clear();
		
		TrackWaypoint[] waypoints = trackChunk.interpolatedWaypoints;
		
		// E.g. separation 2 and amount 8 need more than 21 waypoints; with 30, the start is drawn
		// from Range(2, 13), and even a start of 13 puts the last item at 13 + 14 = 27, inside the
		// array.
		if(waypoints.Length > coinsSeparation * coinsAmount + 5)
		{
			int coinsStart = rnd.Range(2, waypoints.Length - coinsSeparation * coinsAmount - 1);
			float trackPos = rnd.Range(-0.7f, 0.7f);
			for(int i=0; i<coinsAmount; i++)
			{
				TrackWaypoint trackWaypoint = waypoints[coinsStart]; 
	
				ItemReference itemReference = new ItemReference();
				itemReference.trackDistance = trackWaypoint.trackDistanceNormalized;
				// One unit above the surface along the track normal.
				itemReference.positionOffset = trackWaypoint.GetTrackPosition(trackPos * trackWaypoint.halfWidth) - trackWaypoint.position + trackWaypoint.GetTrackNormal(trackPos* trackWaypoint.halfWidth) * 1.0f;
				itemReference.scale = Vector3.one;
				itemReference.itemId = "skully";
				items.Add(itemReference);

				coinsStart+=coinsSeparation;
			}
		}
		
		return items.ToArray();
	}

}

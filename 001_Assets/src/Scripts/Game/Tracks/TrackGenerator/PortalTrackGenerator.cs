/*
 * Builds a short road of fixed shape: a start segment, roadMax pieces each picked as curve or
 * middle with even odds, then an end segment, after which it yields no segment. Items of type
 * Start and End are left out. Segment choice uses Unity's global Random, not the seeded generators
 * of the base class.
 */
using UnityEngine;

public class PortalTrackGenerator : TrackGenerator
{
	private static PortalTrackGenerator instance;

	public static PortalTrackGenerator Instance
	{
		get
		{
			if(instance == null)
				instance = FindObjectOfType(typeof(PortalTrackGenerator)) as PortalTrackGenerator;
			
			return instance;
		}	
	}

	public int roadMax = 2;
	public int roadIndex = 0;

	public void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// roadIndex counts down from roadMax + 1, set by OnInit; with roadMax 2 the calls see 3
	/// (start), 2 and 1 (curve or middle), 0 (end), then -1, which returns null from then on.
	/// </summary>
	protected override Segment SelectSegmentGenerator()
	{
		Segment selectedSegment = null;
		if (roadIndex >= 0)
		{
			if(roadIndex == roadMax+1)
			{
				selectedSegment = segmentsStart[Random.Range (0, segmentsStart.Length)];
			}
			else if(roadIndex == 0)
			{
				selectedSegment = segmentsEnd[Random.Range (0, segmentsEnd.Length)];
			}
			else
			{
				if(Random.Range (0, 100) < 50)
				{
					selectedSegment = segmentsCurve[Random.Range (0, segmentsCurve.Length)];
				}
				else
				{
					selectedSegment = segmentsMiddle[Random.Range (0, segmentsMiddle.Length)];
				}
			}
			roadIndex -- ;
		}
		return selectedSegment;
	}
	
	protected override bool ShouldCreateItem(ItemReference itemReference, ItemType itemType, TrackChunk chunk)
	{
		switch(itemType)
		{
		case ItemType.Start:
			return false;
		case ItemType.End:
			return false;
		default:
			return true;
		}
	}

	Segment[] segmentsStart;
	Segment[] segmentsMiddle;
	Segment[] segmentsCurve;
	Segment[] segmentsEnd;

	protected override void OnInit()
	{
		roadIndex = roadMax + 1;
	}

	public void InitAssets()
	{
		Debug.LogError ("InitAssets");
	}
}

/*
 * Supplies segments for the main track by asking its asset groups for a group picked by
 * difficulty, then for a segment of that group picked by flavor, and lets every item reference
 * through the item filter. The static instance is found lazily and cleared on destroy, so a later
 * lookup searches the scene again. Init restarts the pickup spawner at the absolute distance of
 * the current path's last chunk, or at zero when the path has no chunk.
 */
using UnityEngine;

public class DefaultTrackGenerator : TrackGenerator
{
	private static DefaultTrackGenerator instance;

	public static DefaultTrackGenerator Instance
	{
		get
		{
			if(instance == null)
				instance = FindObjectOfType(typeof(DefaultTrackGenerator)) as DefaultTrackGenerator;

			return instance;
		}	
	}

	private SegmentAssetGroups assetsGroups = new SegmentAssetGroups();

	public void OnDestroy()
	{
		instance = null;
	}

	protected override void OnInit()
	{
		float nextStartDistance = 0f;

		if(TrackManager.Instance.CurrentPath.GetLastChunk() != null)
			nextStartDistance = TrackManager.Instance.CurrentPath.GetLastChunk().absoluteDistance;

		PickupSpawnerManager.Instance.Reset( nextStartDistance );
	}

    public override void Awake()
	{
        base.Awake();
        
		instance = this;
		
		assetsGroups.Init ();
		
		bool useTestChunks = false;

		if( !LevelStartPreferences.Initialized && EditorLevelStartPreference.Instance && EditorLevelStartPreference.Instance.useTestChunks )
		{
			useTestChunks = false;
		}

		if( useTestChunks )
		{
			SegmentsStats stats = assetsGroups.GetAvailableSegmentsStats();

            ItemPool.Instance.PreInstantiateUsingSegmentStats( stats,
                Mathf.Max(Mathf.CeilToInt(TrackManager.Instance.MaxVisibileDistance / 200.0f), 1),
                4 );
		}
	}

	protected override Segment SelectSegmentGenerator()
	{
		SegmentAssetGroup selectedGroup = assetsGroups.GetAssetGroupByDificulty();

		// A null group gives a null segment, and the base class then returns no chunk for that
		// request.
		if (selectedGroup != null)
			return selectedGroup.GetAssetByFlavor();
		else
			return null;
	}

	protected override bool ShouldCreateItem(ItemReference itemReference, ItemType itemType, TrackChunk chunk)
	{
		
		return true;
	}

	protected override void OnReset()
	{
		
	}
}

/*
 * Turns segments into positioned track chunks and fills them with items. Callers ask GetNextChunk
 * for each chunk; the current segment is drained chunk by chunk, and only when it has no more is a
 * new one chosen through the overridable SelectSegmentGenerator. Each chunk is placed after the
 * previous one, numbered, added to the distance counter and bound to a pooled behavior.
 * AddItemsChunk then runs item references through a chain of filters and keeps large items
 * attached to each later chunk they overlap. Five random generators share one seed, which Reset
 * re-applies.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

[System.Serializable]
public class TrackGenerator : MonoBehaviour
{
	public const int WAYPOINT_INTERPOLATION_RESOLUTION = 8;
	private const int SPECIAL_ITEM_SELECTION_TRIES = 5;
	
    /// <summary>
    /// Seed last given to SetRandomSeed; Reset reuses it to re-initialize the generators.
    /// </summary>
    protected int randomSeed;
	private int nextChunkId;
	/// <summary>
	/// Sum of the absolute track distance at each created chunk's last waypoint, truncated to int
	/// per chunk.
	/// </summary>
	protected int distanceCounter;
	protected int createdCoins;

	public int DistanceCounter { get { return distanceCounter; } }

	protected DortanorRandom rndSegmentSelector = new DortanorRandom();
	DortanorRandom rndItems = new DortanorRandom();
	DortanorRandom rndItemsProbability = new DortanorRandom();
	protected DortanorRandom rndMisc = new DortanorRandom();
    DortanorRandom rndTrackDecoration = new DortanorRandom();

	/// <summary>
	/// Big items from earlier chunks not yet returned to the pool; AddItemsChunk attaches them to
	/// each new chunk whose bounds they cross.
	/// </summary>
	List<BaseItem> bigItemsAlive = new List<BaseItem>();

	Segment currentSegment;
	TrackPointGenerator trackPointGenerator;
		
	int maxLevel = 0;

	private char[] probTag = new char[]{',',';'};

	public virtual void Awake()
	{		
		maxLevel = DataItemCenter.GetItemCount (1150);
        trackPointGenerator = TrackPointGeneratorFactory.GetGenerator( TrackPointGeneratorType.Default );
	}

	public TrackChunkBehavior GetNextChunk(TrackChunk lastChunk)
	{
		return GetNextChunk( lastChunk, Vector3.zero, Quaternion.identity );
	}
    
	public TrackChunkBehavior GetNextChunk(TrackChunk lastChunk, Vector3 defaultPosition, Quaternion defaultRotation)
	{
		TrackChunkBehavior chunk = CreateChunkFromSegmentGenerator( lastChunk, defaultPosition, defaultRotation );

		return chunk;
	}
	
	public TrackChunkBehavior GetStraightChunk(float chunkLenght, TrackChunk lastChunk, Vector3 defaultPosition, Quaternion defaultRotation)
	{
		TrackChunk chunk = TrackChunk.GetStraightChunk (chunkLenght);

		TrackChunkBehavior chunkBehavior = CreateChunkBehavior ( chunk, lastChunk, defaultPosition, defaultRotation );

		return chunkBehavior;
	}
        
    public void RandomizeSeed()
    {
		// Ticks are 100 ns units, so dividing by 10000 gives milliseconds; the cast to int wraps
		// the large value.
		int seed = (int) (DateTime.Now.Ticks / 10000L);
	
		if( !LevelStartPreferences.Initialized && EditorLevelStartPreference.Instance )
		{
			if( EditorLevelStartPreference.Instance.useSeed )
				seed = EditorLevelStartPreference.Instance.seed;
		}
		
		SetRandomSeed( seed );
    }

	protected void SetRandomSeed(int seed)
	{
		randomSeed = seed;

		rndItems.Init( randomSeed );
		rndSegmentSelector.Init( randomSeed );
		rndItemsProbability.Init( randomSeed );
		rndMisc.Init( randomSeed );
        rndTrackDecoration.Init( randomSeed );
	}

	public void Init()
	{
		OnInit();	
	}

	protected virtual void OnInit()
	{
	}

	/// <summary>
	/// Returns the generator to its starting state: chunk ids resume at nextChunkId, counters and
	/// the big-item list are cleared, the segment is dropped so the next request selects a new one,
	/// and the generators are re-initialized from the stored seed before the subclass hook runs.
	/// </summary>
	public void Reset(int nextChunkId)
	{
		this.nextChunkId = nextChunkId;
		distanceCounter = 0;

		currentSegment = null;
		
		bigItemsAlive.Clear();
		
		createdCoins = 0;

		SetRandomSeed( randomSeed );

		OnReset();
	}

	protected virtual void OnReset()
	{
	}

	protected virtual bool ShouldCreateItem(ItemReference itemReference, ItemType itemType, TrackChunk chunk )
	{
		return true;
	}
		
	public void AddItemsChunk(TrackChunkBehavior chunkBehavior)
    {
		TrackChunk chunk = chunkBehavior.chunk;

		//using handmade added items (no random at all)
		if (chunk.items != null)
			AddItemsFromArray( chunk.items, chunkBehavior, chunk );
		
		//using extra decoration for random generators
		if(chunk.extraDecorations != null)
		{
			AddItemsFromArray( chunk.extraDecorations.ToArray(), chunkBehavior, chunk );
			chunk.RemoveExtraDecorations();
		}
		
		//using chunk itemGenerator for policed generation
		if( chunk.itemGenerator != null )
		{
			ItemReference[] items = chunk.itemGenerator.GenerateItems( chunk, rndItems.randomSeed );
			
			AddItemsFromArray( items, chunkBehavior, chunk );
		}

		// Iterates backwards so RemoveAt does not skip the next entry; entries back in the pool
		// are dropped, and live ones whose world bounds intersect this chunk are added to it as
		// well.
		for(int i = bigItemsAlive.Count-1; i >= 0; i--)
		{
			if(!bigItemsAlive[i].inPool)
			{
				if( chunkBehavior.chunk.IntersectsBounds( bigItemsAlive[i].GetWorldBounds() ) )
					chunkBehavior.AddItem( bigItemsAlive[i] );
			}
			else
				bigItemsAlive.RemoveAt( i );
		}

		// Big items made for this chunk join the alive list only now, so they are tested against
		// later chunks, not the chunk that created them.
		for(int i = 0; i < newBigItems.Count; i++)
			bigItemsAlive.Add( newBigItems[i] );

		newBigItems.Clear();
    }

	/// <summary>
	/// Static, so shared by all generator instances; filled by AddItemsFromArray and emptied at the
	/// end of each AddItemsChunk.
	/// </summary>
	private static List<BaseItem> newBigItems = new List<BaseItem>();

    /// <summary>
    /// Each reference is tested in order and dropped at the first failure: selector resolution,
    /// side items on low quality, ShouldCreateItem, the plain probability, the low-quality hide
    /// flag, the level and round tables, and spawner replacement. Survivors that are not big
    /// objects are queued on the chunk; big objects are created at once and, if flagged bigObject,
    /// tracked in newBigItems.
    /// </summary>
    private void AddItemsFromArray(ItemReference[] items, TrackChunkBehavior chunkBehavior, TrackChunk chunk)
    {
		bool isLow = QualityManager.GetQuality() == Quality.LOW;

		for(int i = 0; i < items.Length; i++)
		{
            ItemReference itemReference = items[i];
 		
			if(itemReference is SegmentItemReferenceSelector)
			{
				itemReference = (itemReference as SegmentItemReferenceSelector).SelectItem( rndItemsProbability );

				if(itemReference == null)
					continue;
			}
			// Items whose x offset lies outside -50..50 are skipped on low quality.
			if(isLow && (itemReference.positionOffset.x < -50f ||itemReference.positionOffset.x > 50f)) {
				//removing all the items on the side
				continue;
			}
			
			ItemType itemType = ItemFactory.Instance.GetItemType( itemReference.itemId );

			if(!ShouldCreateItem( itemReference, itemType, chunk ))
				continue;

			// A probability of 0.3 keeps the item only when the drawn value is at most 0.3; a
			// probability of 1 or more skips the draw.
			if(itemReference.probability < 1.0f && rndItemsProbability.value > itemReference.probability)
				continue;
			
			if(LowHide(itemReference.lowHide))
			{
				continue;
			}
			if(!ShowLevelProb(itemReference.levelProb))
			{
				continue;
			}
			if(!ShowRoundProb(itemReference.roundProb))
			{
				continue;
			}
			//随机挑选视觉道具
			if (itemType == ItemType.Spawner)
			{
				// An empty id from the spawner means nothing is placed here; otherwise the
				// reference is cloned and the clone gets the new id, unit scale and that id's item
				// type.
				string nextItmId = PickupSpawnerManager.Instance.GetNextItemId( itemReference , chunk );
				if(nextItmId != "")
				{
					itemReference = itemReference.Clone();
					itemReference.scale = Vector3.one;
					itemReference.itemId = nextItmId;
					itemType = ItemFactory.Instance.GetItemType( itemReference.itemId );
				}else{
					continue;
				}
			}

			// Counts coins that passed every filter, including ones produced by a spawner.
			if(itemType == ItemType.Coin)
				createdCoins++;

			if(!ItemFactory.Instance.GetItemIsBigObject( itemReference.itemId ))
				chunkBehavior.EnqueueItemCreation( itemReference, itemType );
			else
			{
				BaseItem item = chunkBehavior.CreateAndAddItem( itemReference );

				if(item != null)
				{
					if(item.bigObject)
						newBigItems.Add( item );
				}
				else
				{
					Debug.LogWarning("Item id '" + itemReference.itemId + "' not found in chunk " + chunkBehavior.name );
				}
			}
		}
    }


	/// <summary>
	/// if quality is low, show low image to hide
	/// </summary>
	private bool LowHide(bool bln)
	{
		if( AppUtil.isLow && bln ){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Determines if is pass level cond.
	/// </summary>
	/// <returns><c>true</c> if this instance is pass level cond; otherwise, <c>false</c>.</returns>
	/// <param name="str">String.</param>
	private bool ShowLevelProb(string str)
	{
		return ShowStrProb (str, maxLevel);
	}
	/// <summary>
	/// Determines if is pass round cond.
	/// </summary>
	/// <returns><c>true</c> if this instance is pass round cond; otherwise, <c>false</c>.</returns>
	/// <param name="str">String.</param>
	private bool ShowRoundProb(string str)
	{
		return ShowStrProb (str, LevelRoad.instance.GetRoundCount ());
	}
	/// <summary>
	/// Shows the string property to appear or not
	/// </summary>
	/// <returns><c>true</c>, disappear <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	/// <param name="intVal">Int value.</param>
	private bool ShowStrProb(string str,int intVal)
	{
		if(str == null || str.Length == 0){
			return true;
		}else{
			var i = rndItemsProbability.value;
			// The string is a flat list of threshold, probability pairs split on commas or
			// semicolons; a trailing odd entry is ignored, and fewer than two entries return
			// false.
			var props = str.Split(probTag);
			var j = props.Length/2;

			intVal ++;
			// Scans pairs from last to first and uses the first whose threshold is at most intVal
			// + 1, falling back to the first pair. Example: "0,0.2;5,0.8" with intVal 4 gives 5,
			// so the 5 pair applies and the item shows when the value is below 0.8; with intVal 2
			// the first pair applies and 0.2 is the bar.
			for(int n = j - 1;n >= 0;n--){
				if(int.Parse(props[n * 2], CultureInfo.InvariantCulture) <= intVal || n == 0)
					return i < float.Parse(props[n * 2 + 1], CultureInfo.InvariantCulture); 
			}
			return false;
		}
	}

	protected virtual Segment SelectSegmentGenerator()
	{
		return null;
	}

	private TrackChunkBehavior CreateChunkFromSegmentGenerator(TrackChunk lastChunk, Vector3 defaultPosition, Quaternion defaultRotation)
	{
		// The current segment keeps supplying chunks until HasNextChunk is false; only then is a
		// new segment selected and initialized with the segment generator's seed.
		if(currentSegment == null || !currentSegment.HasNextChunk())
		{
			currentSegment = SelectSegmentGenerator();

			if(currentSegment != null)
				currentSegment.Init( rndSegmentSelector.randomSeed );
		}

		if(currentSegment == null)
			return null;

		TrackChunk chunk = currentSegment.GetNextChunk();

		if(chunk == null)
		{
			Debug.LogError( "Segment generator returned a null chunk!!" );

			return null;
		}

		chunk.segment = currentSegment;

		if(currentSegment != null && currentSegment.id != null)
			chunk.debugInfo.segmentId = currentSegment.id;
		else
			chunk.debugInfo.segmentId = "unknown";

		return CreateChunkBehavior( chunk, lastChunk, defaultPosition, defaultRotation);
	}
	
	private TrackChunkBehavior CreateChunkBehavior(TrackChunk chunk, TrackChunk lastChunk, Vector3 defaultPosition, Quaternion defaultRotation)
	{
		chunk.InitPosition( lastChunk, defaultPosition, defaultRotation );
		chunk.id = nextChunkId++;

		// Set the first waypoint of the new chunk to match the last waypoint of the last chunk, since one of these two should be discarded eitherway
		chunk.MatchLastChunkLastWaypoint( lastChunk );
		
		chunk.Init( WAYPOINT_INTERPOLATION_RESOLUTION );

		distanceCounter += (int)chunk.LastWaypoint().trackDistanceAbsolute;

		TrackChunkBehavior chunkBehavior = TrackChunkBehaviorPool.Instance.GetInstance();

		GameObject chunkObj = chunkBehavior.gameObject;
		chunkObj.name = chunk.id.ToString();
		
		if(currentSegment != null)
			chunkObj.name = chunkObj.name + "-" + currentSegment.id;

		chunkBehavior.Init( chunk, trackPointGenerator, lastChunk, rndTrackDecoration.randomSeed );
		return chunkBehavior;
	}
}

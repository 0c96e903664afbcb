/*
 * Plays back a fixed list of template chunks in order, as a Segment. Initialization resets the
 * counters, draws one regular item set, and decides once whether the whole pass is flipped. Each
 * GetNextChunk returns a clone of the next template with the universal set's items and the chosen
 * set's items for that chunk index, flipped if chosen. It indexes chunks directly, so HasNextChunk
 * must be checked first. The lookup helpers restart the pass with Init(0) and lay the chunks out
 * from the origin, so they change the generator's state.
 */
using System;
using UnityEngine;

public class SegmentSequence : Segment
{
    [DataSerializable(factory = typeof(TrackChunkFactory))]
    public TrackChunk[] chunks;

    [DataSerializable(factory = typeof(SegmentItemsSetFactory))]
    public SegmentItemsSet[] itemsSets;
    /// <summary>
    /// Items from this set are added to every chunk, whichever regular set was chosen.
    /// </summary>
    [DataSerializable(factory = typeof(SegmentItemsSetFactory))]
    public SegmentItemsSet universalItemSet;
    [DataSerializable]
    public int flipRandom;

    /// <summary>
    /// Both counters start at zero and advance together, one step per chunk handed out.
    /// </summary>
    private int chunkOffset;
    private int chunkNumber;

    /// <summary>
    /// Chosen once per Init and used for every chunk of that pass.
    /// </summary>
    private SegmentItemsSet currentItemsSet;
    private int currentItemSetNumber;
    private bool currentFlip;

    public SegmentSequence()
        : base(SegmentType.Sequence)
    {
    }

    #region Sero overrides

    public override void Serialize(DataSerializer dataSerializer)
    {
        // The base data is serialized first, then each field under a key equal to its name.
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("chunks", ref chunks, DefaultDataSerializableFactory<TrackChunk>.Instance);
        dataSerializer.Serialize("itemsSets", ref itemsSets, DefaultDataSerializableFactory<SegmentItemsSet>.Instance);
        dataSerializer.Serialize("universalItemSet", ref universalItemSet, DefaultDataSerializableFactory<SegmentItemsSet>.Instance);
        dataSerializer.Serialize("flipRandom", ref flipRandom);
    }

    #endregion

    #region Segment Overrides

    public override bool HasNextChunk()
    {
        return chunks != null && chunkOffset < chunks.Length;
    }

    private SegmentItemsSet SelectItemSet()
    {
        // With no regular sets this returns null, and currentItemSetNumber keeps its previous
        // value, which still goes into the debug info.
        if (itemsSets != null && itemsSets.Length > 0)
        {
            currentItemSetNumber = rnd.Range(0, itemsSets.Length);
            return itemsSets[currentItemSetNumber];
        }
        return null;
    }

    private bool SelectFlip()
    {
        // Outside play mode this always returns false, so editor previews are never flipped. At
        // 100 or more and at 0 or less, the result is fixed and no random number is drawn. With
        // 30, for example, a pass flips when the draw falls below 30.
        if (Application.isPlaying)
        {
            if (flipRandom >= 100)
            {
                return true;
            }
            else if (flipRandom <= 0)
            {
                return false;
            }

            return rnd.Range(0, 100) < flipRandom;
        }

        return false;
    }

    protected override void OnInit()
    {
        chunkOffset = 0;
        chunkNumber = 0;
        // The item set is drawn before the flip, so both draws come from rnd in that order.
        currentItemsSet = SelectItemSet();
        currentFlip = SelectFlip();
    }

    public override TrackChunk GetNextChunk()
    {
        // Cloning keeps added items and flips off the templates.
        TrackChunk curr = chunks[chunkOffset].CloneConfiguration();
        chunkOffset++;

        ItemReference[] itemRefs;
        if (universalItemSet != null)
        {
            itemRefs = universalItemSet.GetItemsForChunk(chunkNumber);
            curr.AddItems(itemRefs);
        }

        if (currentItemsSet != null)
        {
            itemRefs = currentItemsSet.GetItemsForChunk(chunkNumber);
            curr.AddItems(itemRefs);
        }


        if (currentFlip)
            curr.Flip();

        curr.debugInfo.chunkNumber = chunkNumber;
        curr.debugInfo.flipped = currentFlip;
        curr.debugInfo.itemSetNumber = currentItemSetNumber;

        chunkNumber++;
        return curr;
    }
    #endregion

    public static SegmentSequence GenerateStraightSegment(float len, TrackChunk chunkCopyLookFrom = null)
    {
        // Builds a one-chunk sequence with no regular sets, an empty but non-null universal set,
        // and no flipping.
        SegmentSequence seg = new SegmentSequence();
        TrackChunk chunk = TrackChunk.GetStraightChunk(len, chunkCopyLookFrom);
        seg.chunks = new TrackChunk[] { chunk };
        seg.itemsSets = new SegmentItemsSet[0];
        seg.universalItemSet = new SegmentItemsSet();
        seg.universalItemSet.items = new SegmentItemReference[0];
        seg.flipRandom = 0;
        return seg;
    }

    /// <summary>
    /// Warning: this actually changes the generator state.
    /// It initializes chunk and calculates its existence if it wasn't inited before. 
    /// </summary>
    public TrackChunk FindClosestTrackChunk(Vector3 position, out int chunkNumber)
    {
        // Among the chunks that contain the point, this keeps the one whose hit waypoint is
        // nearest. Chunks are numbered from 0 in output order. A chunk that cannot be initialized
        // ends the search with null and -1, even if an earlier chunk matched.
        Init(0);
        TrackChunk prev = null;
        int chunkCounter = 0;
        TrackChunkHitInfo closestHitInfo = new TrackChunkHitInfo();
        TrackChunk closestChunk = null;
        int closestChunkNumber = -1;
        float closestDistance = 0;
        while (HasNextChunk())
        {
            TrackChunk curr = GetNextChunk();
            if (!curr.CanBeInitialized())
            {
                chunkNumber = -1;
                return null;
            }
            curr.InitPosition(prev, Vector3.zero, Quaternion.identity);
            curr.Init(8);
            TrackChunkHitInfo hitInfo;
            if (curr.IsPointInside(position, out hitInfo))
            {
                // The squared distance orders the chunks the same way the distance does, without a
                // square root. The strict comparison keeps the earlier chunk on ties.
                float sqrDist = (position - hitInfo.waypoint.position).sqrMagnitude;
                if (closestChunk == null || sqrDist < closestDistance)
                {
                    closestChunk = curr;
                    closestChunkNumber = chunkCounter;
                    closestDistance = sqrDist;
                }
            }
            chunkCounter++;
            prev = curr;
        }
        chunkNumber = closestChunkNumber;
        return closestChunk;
    }

    /// <summary>
    /// Warning: this actually changes the generator state. 
    /// Initializes chunk and calculates its existence if it wasn't inited before.
    /// Then it checks chunk bounds against given bounds.
    /// </summary>
    public TrackChunk FindClosestTrackChunk(Bounds bounds, out int chunkNumber)
    {
        // Returns the first chunk that intersects the bounds, not the nearest. If a chunk cannot
        // be initialized, the result is null and chunkNumber stays at that chunk's index instead
        // of -1.
        Init(0);
        TrackChunk prev = null;
        chunkNumber = 0;
        while (HasNextChunk())
        {
            TrackChunk curr = GetNextChunk();
            if (!curr.CanBeInitialized())
                return null;
            curr.InitPosition(prev, Vector3.zero, Quaternion.identity);
            curr.Init(8);
            if (curr.IntersectsBounds(bounds))
                return curr;
            chunkNumber++;
            prev = curr;
        }
        chunkNumber = -1;
        return null;
    }
    
    public TrackChunk GetTrackChunkByNumber(int chunkNumber)
    {
        return GetTrackChunkByNumber(chunkNumber, true);
    }

    public TrackChunk GetTrackChunkByNumber(int chunkNumber, bool initWaypoints)
    {
        // Every chunk before the target must be initializable, because each position is derived
        // from the previous chunk. For example, with number 2, chunks 0 and 1 are initialized and
        // the third is returned. Passing false skips only the target's own CanBeInitialized check.
        // A negative number or one past the end gives null.
        Init(0);
        TrackChunk prev = null;
        while (HasNextChunk())
        {
            TrackChunk curr = GetNextChunk();
            curr.InitPosition(prev, Vector3.zero, Quaternion.identity);
            if (chunkNumber == 0)
            {
                if (initWaypoints && !curr.CanBeInitialized())
                    return null;
                curr.Init(8);
                return curr;
            }
            else
            {
                if (!curr.CanBeInitialized())
                    return null;
                curr.Init(8);
                chunkNumber--;
            }
            prev = curr;
        }
        return null;
    }

    public int GetFirstTrackChunkNumber(TrackChunk trackChunk)
    {
        // Looks up the template with Array.IndexOf and returns -1 when it is not found.
        return Array.IndexOf(this.chunks, trackChunk);
    }

    public int GetMaxChunkNumber()
    {
        // The count of templates, which equals the number of chunks in one pass. The highest valid
        // chunk number is one less.
        return chunks.Length;
    }
}

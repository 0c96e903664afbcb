/*
 * Counts how often each item id is referenced by a SegmentSequence's item sets. For each regular
 * set, its counts are added to the universal set's counts, and allStats keeps the per-item maximum
 * over all sets. Because a pass uses one regular set plus the universal set, this gives the most
 * references to each item in any single pass. The counts accumulate across calls and are printed
 * by LogStats.
 */
using UnityEngine;
using HuaXue;
using System.Collections.Generic;

/* Provides stats about generated segments */
public class SegmentsStats
{
    /// <summary>
    /// Never cleared here, so successive UpdateStats calls keep raising the maxima.
    /// </summary>
    public SegmentItemsStats allStats = new SegmentItemsStats();
    private SegmentItemsStats universalItemSetStats = new SegmentItemsStats();
    private SegmentItemsStats itemSetStats = new SegmentItemsStats();

    public void UpdateStats(Segment segment)
    {
        if (segment is SegmentSequence)
            UpdateStats((SegmentSequence)segment);
    }

    private void UpdateStats(SegmentSequence segmentSequence)
    {
        universalItemSetStats.Clear();
        universalItemSetStats.Add(segmentSequence.universalItemSet);
        // Expects itemsSets to be non-null.
        for (int i = 0; i < segmentSequence.itemsSets.Length; i++)
        {
            itemSetStats.Clear();
            itemSetStats.Add(segmentSequence.itemsSets[i]);
            // Universal items come with every set, so they are counted into each set's total. For
            // example, universal coin 2, set A coin 1 and set B coin 3 give allStats coin 5.
            itemSetStats.Add(universalItemSetStats);

            allStats.KeepHigher(itemSetStats);
        }
    }

    public void LogStats()
    {
        foreach (KeyValuePair<string, SegmentItemStats> pair in allStats.itemStats)
        {
            Debug.Log(string.Format("ItemId: {0} Used: {1}", pair.Value.itemId, pair.Value.amount));
        }
    }
}

public class SegmentItemsStats
{
    /// <summary>
    /// Keyed by item id; each entry's itemId equals its key.
    /// </summary>
    public Dictionary<string, SegmentItemStats> itemStats = new Dictionary<string, SegmentItemStats>();

    /// <summary>
    /// The entries are cloned too, so changing the copy's amounts leaves this instance unchanged.
    /// </summary>
    public SegmentItemsStats Clone()
    {
        SegmentItemsStats clone = new SegmentItemsStats();
        foreach (KeyValuePair<string, SegmentItemStats> pair in itemStats)
            clone.itemStats.Add(pair.Key, pair.Value.Clone());
        return clone;
    }

    /// <summary>
    /// Adds itemSet item counts on top of those we already have.
    /// </summary>
    public SegmentItemsStats Add(SegmentItemsSet itemSet)
    {
        if (itemSet == null)
            return this;
        for (int i = 0; i < itemSet.items.Length; i++)
        {
            ItemReference item = itemSet.items[i];
            // Each alternative in a selector counts once, so selectors add all of their options
            // rather than the one that would be picked.
            if (item is SegmentItemReferenceSelector)
            {
                SegmentItemReferenceSelector selector = (SegmentItemReferenceSelector)item;
                for (int j = 0; j < selector.items.Length; j++)
                    Add(selector.items[j].itemId, 1);
            }
            else
            {
                Add(item.itemId, 1);
            }
        }
        return this;
    }

    public SegmentItemsStats Add(SegmentItemsStats statsToAdd)
    {
	// A null argument is a no-op, and each entry is added through the id-based Add.
	if (statsToAdd == null) return this;
        foreach (KeyValuePair<string, SegmentItemStats> pair in statsToAdd.itemStats)
            Add(pair.Value.itemId, pair.Value.amount);
        return this;
    }

    public SegmentItemsStats Add(string itemId, int amount)
    {
        // Null or empty ids are ignored. The first amount for an id creates its entry.
        if (string.IsNullOrEmpty(itemId))
            return this;
        SegmentItemStats stats;
        if (!itemStats.TryGetValue(itemId, out stats))
        {
            stats = new SegmentItemStats();
            stats.itemId = itemId;
            itemStats.Add(itemId, stats);
        }
        stats.amount += amount;
        return this;
    }

    public SegmentItemsStats KeepHigher(SegmentItemsStats statsToCompare)
    {
	// Takes the per-key maximum. Keys that are missing here are cloned, so later changes to the
	// source do not reach this instance.
	if (statsToCompare == null) return this;
        SegmentItemStats stats;
        foreach (KeyValuePair<string, SegmentItemStats> pair in statsToCompare.itemStats)
        {
            if (itemStats.TryGetValue(pair.Key, out stats))
                stats.amount = Mathf.Max(pair.Value.amount, stats.amount);
            else
                itemStats.Add(pair.Key, pair.Value.Clone());
        }
        return this;
    }

    public void Clear()
    {
        itemStats.Clear();
    }
}

public class SegmentItemStats
{
    public string itemId;
    public int amount;

    /// <summary>
    /// Copies both fields into a new object.
    /// </summary>
    public SegmentItemStats Clone()
    {
        SegmentItemStats stats = new SegmentItemStats();
        stats.itemId = this.itemId;
        stats.amount = this.amount;
        return stats;
    }
}

/*
 * Holds the serialized segment item references of a set and hands out the items that belong to a
 * given chunk number. Each chunk's array is built on its first request and kept in a dictionary
 * for later calls.
 */
using System.Collections.Generic;
using HuaXue_Data;
using UnityEngine;

public class SegmentItemsSet : IDataSerializable
{
	[DataSerializable( factory = typeof( SegmentItemReferenceFactory ) )]
	public SegmentItemReference[] items;

	/// <summary>
	/// Scratch list shared by all sets, emptied again after every use.
	/// </summary>
	private static List<ItemReference> tempItems = new List<ItemReference>();
	private Dictionary<int, ItemReference[]> itemsByChunkNumber;

	[DataSerializable]
	public bool enableInEditor = true;

	public virtual void Serialize( DataSerializer dataSerializer )
	{
		dataSerializer.Serialize( "enableInEditor", ref this.enableInEditor );
		dataSerializer.Serialize<SegmentItemReference>( "items", ref this.items, SegmentItemReferenceFactory.Instance );
	}

	public ItemReference[] GetItemsForChunk( int chunkNumber )
	{
		if ( this.itemsByChunkNumber == null )
			this.itemsByChunkNumber = new Dictionary<int, ItemReference[]>();

		if ( !this.itemsByChunkNumber.ContainsKey( chunkNumber ) )
		{
			// Walks backwards, so the returned array lists matching items in reverse of their
			// order in items.
			for ( int i = this.items.Length - 1; i >= 0; i-- )
				if ( this.items[ i ].chunkNumber == chunkNumber )
					tempItems.Add( this.items[ i ] );

			this.itemsByChunkNumber[ chunkNumber ] = tempItems.ToArray();
			tempItems.Clear();
		}

		return this.itemsByChunkNumber[ chunkNumber ];
	}
}

/*
 * Keeps a growing list of DataObject instances handed out in order by GetNew.
 * ReturnAllAllocatedObjects clears the handed-out ones and rewinds the index so they are reused,
 * while Clear drops them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataObjectPool
{
	List<DataObject> allocated;
	int allocatedCount;
	int allocatedIndex;
	
	public int AllocatedCount {
		get {
			return allocatedCount;
		}
	}

	public DataObjectPool(int startingSize = 0)
	{
		allocatedCount = startingSize;
		allocated = new List<DataObject>(startingSize);
		for(int i = 0; i < startingSize; i++)
			allocated.Add(new DataObject());
	}
	
	public DataObject GetNew()
	{
		if(allocatedIndex == allocatedCount) {
			allocatedCount++;
			allocated.Add(new DataObject());
		}
		return allocated[allocatedIndex++];
	}
	
	public void ReturnAllAllocatedObjects()
	{
		for(int i = allocatedIndex-1; i >= 0; i--)
			allocated[i].Clear();
		
		allocatedIndex = 0;
	}

	public void Clear()
	{
		allocatedIndex = 0;
		allocatedCount = 0;
		allocated.Clear();
	}
}

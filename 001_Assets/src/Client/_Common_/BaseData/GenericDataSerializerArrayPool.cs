/*
 * Pool of arrays handed out in sequence through an index. GetNew adds one array when all are out,
 * ReturnAllAllocatedObjects rewinds the index, and Clear discards every array.
 */
using System.Collections.Generic;

public class GenericDataSerializerArrayPool<T> where T : new() 
{ 
	List<T[]> allocated; 
	int allocatedCount;
	int allocatedIndex;

	public int AllocatedCount {
		get { return this.allocatedCount; } 
	}

	public GenericDataSerializerArrayPool()
	{
		this.allocated = new List<T[]>(); 
		this.allocatedCount = 0;
	}

	public GenericDataSerializerArrayPool(int startingSize, int arraySize)
	{
		this.allocated = new List<T[]>(startingSize); 
		this.allocatedCount = startingSize;    		
		for (int i = 0 ; i < startingSize ; i++)
			this.allocated.Add(new T[arraySize]);       
	}

	/// <summary>
	/// n only sizes a newly created array. An existing array is returned at its original length and
	/// with its old contents.
	/// </summary>
	public T[] GetNew(int n)
	{
		if (this.allocatedIndex == this.allocatedCount) {
			this.allocatedCount ++;
			this.allocated.Add(new T[n]);
		}
		
		return this.allocated[this.allocatedIndex++];
	}
            
	public void ReturnAllAllocatedObjects()
	{
		this.allocatedIndex = 0;   
	}

	public void Clear()
	{
		this.allocatedIndex = 0;            
		this.allocatedCount = 0;
		this.allocated.Clear();
	}
}

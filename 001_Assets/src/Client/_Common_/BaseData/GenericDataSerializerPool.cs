/*
 * Hands out single T objects in sequence and creates one with new T() when all are out. After
 * ReturnAllAllocatedObjects the objects are reused as they are, with no reset of their state.
 */
using System.Collections.Generic;

// Holds a collection of T items and will automatically enlarge it if all are being used
public class GenericDataSerializerPool<T> where T : new() 
{ 
	List<T> allocated; 
	int allocatedCount;
	int allocatedIndex;
	
	/// <summary>
	/// This counts objects created, not objects currently handed out.
	/// </summary>
	public int AllocatedCount {
		get { return this.allocatedCount; } 
	}

	public GenericDataSerializerPool(int startingSize=0)
	{
		this.allocatedCount = startingSize;    
		this.allocated = new List<T>(startingSize); 
		for (int i = 0 ; i < startingSize ; i++)
			this.allocated.Add(new T());
	}

	public T GetNew()
	{
		if (this.allocatedIndex == this.allocatedCount) {
			this.allocatedCount ++;
			this.allocated.Add(new T());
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

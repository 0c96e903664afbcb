/*
 * Static front end for reusable serializer buffers. Float arrays of length 2, 3 and 4 and int
 * arrays of length 4 come from preallocated pools, while other sizes, string arrays and DataObject
 * arrays are newly allocated on each call. Pooled buffers are handed out in sequence until
 * ReturnAllAllocatedObjects rewinds every pool; after that the same arrays are handed out again
 * with their old contents. EmptyAllPools drops the stored buffers, and LogStats prints how many
 * each pool has created.
 */
using UnityEngine;

public class DataSerializerPool
{
	private static DataObjectPool dataObjectPool = new DataObjectPool(1024);
	private static GenericDataSerializerArrayPool<float> float2Pool = new GenericDataSerializerArrayPool<float>(256, 2);
	private static GenericDataSerializerArrayPool<float> float3Pool = new GenericDataSerializerArrayPool<float>(2048, 3);
	private static GenericDataSerializerArrayPool<float> float4Pool = new GenericDataSerializerArrayPool<float>(1024, 4);
	private static GenericDataSerializerArrayPool<int> int4Pool = new GenericDataSerializerArrayPool<int>(128, 4);
	
	public static DataObject GetDataObject() {
		return dataObjectPool.GetNew();
	}
	
	/// <summary>
	/// For example, size 3 returns the next pooled float[3], while size 5 returns a fresh float[5]
	/// that no pool tracks.
	/// </summary>
	public static float[] GetFloatArray(int size) {
		if (size == 2) {
			return DataSerializerPool.float2Pool.GetNew(2);
		} else if (size == 3) {
			return DataSerializerPool.float3Pool.GetNew(3);
		} else if (size == 4) {
			return DataSerializerPool.float4Pool.GetNew(4);
		}
		else {
				return new float[size];
		}
	}
	
	public static int[] GetIntArray(int size) {
		if (size == 4) {
			return DataSerializerPool.int4Pool.GetNew(4);
		} else {
				return new int[size];
		}
	}

	public static string[] GetStringArray(int size) {
		return new string[size];
	}
	
	public static DataObject[] GetDataObjectArray(int size) {
		return new DataObject[size];
	}		
	
	/// <summary>
	/// Callers must stop using every array obtained so far, because later Get calls return those
	/// arrays again.
	/// </summary>
	public static void ReturnAllAllocatedObjects()
	{
		DataSerializerPool.dataObjectPool.ReturnAllAllocatedObjects();
		DataSerializerPool.float2Pool.ReturnAllAllocatedObjects();
		DataSerializerPool.float3Pool.ReturnAllAllocatedObjects();
		DataSerializerPool.float4Pool.ReturnAllAllocatedObjects();
		DataSerializerPool.int4Pool.ReturnAllAllocatedObjects();
	}
	
	public static void EmptyAllPools()
	{
		DataSerializerPool.dataObjectPool.Clear();
		DataSerializerPool.float2Pool.Clear();
		DataSerializerPool.float3Pool.Clear();
		DataSerializerPool.float4Pool.Clear();
		DataSerializerPool.int4Pool.Clear();
	}
	
	public static void LogStats()
	{
		Debug.Log("Allocated DataObject: " + DataSerializerPool.dataObjectPool.AllocatedCount);
		Debug.Log("Allocated float[2]: " + DataSerializerPool.float2Pool.AllocatedCount);
		Debug.Log("Allocated float[3]: " + DataSerializerPool.float3Pool.AllocatedCount);
		Debug.Log("Allocated float[4]: " + DataSerializerPool.float4Pool.AllocatedCount);
		Debug.Log("Allocated int[4]: " + DataSerializerPool.int4Pool.AllocatedCount);        
	}
}

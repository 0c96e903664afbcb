/*
 * Holds one rail path point, a position and a rotation, and serializes both under fixed keys.
 */
using HuaXue_Data;
using UnityEngine;

public class SegmentItemReferenceRailPoint : IDataSerializable
{
	[DataSerializable]
	public Vector3 position;
	[DataSerializable]
	public Quaternion rotation;

	public void Serialize( DataSerializer dataSerializer )
	{
		dataSerializer.Serialize( "position", ref this.position );
		dataSerializer.Serialize( "rotation", ref this.rotation );
	}
}

/*
 * Holds a named local position, scale and rotation that can be captured from a Transform with
 * CopyFrom, serialized, and applied back with CopyTo.
 */
using UnityEngine;

public class ItemReferenceEditableTransform : IDataSerializable
{
	[DataSerializable]
	public string name;
	[DataSerializable]
	public Vector3 position;
	[DataSerializable]
	public Vector3 scale;
	[DataSerializable]
	public Quaternion rotation;
	
	public void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("name", ref name);
		dataSerializer.Serialize("position", ref position);
		dataSerializer.Serialize("scale", ref scale);
		dataSerializer.Serialize("rotation", ref rotation);
	}
	
	/// <summary>
	/// Works in local space, so the result depends on the target's parent; the stored name is not
	/// applied.
	/// </summary>
	public void CopyTo(Transform transform)
	{
		transform.localPosition = position;
		transform.localScale = scale;
		transform.localRotation = rotation;
	}
	
	public void CopyFrom(Transform transform)
	{
		name = transform.name;
		position = transform.localPosition;
		scale = transform.localScale;
		rotation = transform.localRotation;	
	}
	
	public override string ToString()
	{
		return name;
	}
}

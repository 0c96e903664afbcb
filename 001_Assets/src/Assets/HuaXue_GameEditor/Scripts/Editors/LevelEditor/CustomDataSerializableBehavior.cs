using UnityEngine;

// Serializable objects are of 2 types : "pure" data objects (that have no dependency on the "zone"), and "objects" that
// are stored in a zone (dependency on the "zone" i.e. offset of the Zone transform).
//
// This class is useful for serializable objects that needs a "DataSerializableBehavior".
// Normally, a DataSerializableBehavior interprets the position and rotation given in the IDataSerializable
// as a local position, because it is attached to an object that is stored in a zone.
// But using this class, a serializable object that has no relation to the zone (no offset) can respond to editor
// events and can have a gameObject visible in the editor.
public class CustomDataSerializableBehavior
{
	/// <summary>
	/// The default hooks do nothing, and Update returns data unchanged. Subclasses override only
	/// the hooks they need.
	/// </summary>
	public virtual void Init( DataSerializableBehavior dataBehavior, IDataSerializable data )
	{
	}

	public virtual IDataSerializable Update( DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty )
	{
		return data;
	}

	public virtual void OnGUI( DataSerializableBehavior dataBehavior, IDataSerializable data )
	{
	}

	public virtual void OnDrawGizmos( DataSerializableBehavior dataBehavior, IDataSerializable data )
	{
	}

	public virtual void OnDrawGizmosSelected( DataSerializableBehavior dataBehavior, IDataSerializable data )
	{
	}

	/// <summary>
	/// By default the transform's rotation, position and scale are reported as not used; overrides
	/// return true to opt in.
	/// </summary>
	public virtual bool UseTransformRotation()
	{
		return false;
	}

	public virtual bool UseTransformPosition()
	{
		return false;
	}

	public virtual bool UseTransformScale()
	{
		return false;
	}
}

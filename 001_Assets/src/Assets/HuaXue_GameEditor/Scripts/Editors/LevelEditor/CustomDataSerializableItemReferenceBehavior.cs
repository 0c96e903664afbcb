/*
 * Keeps an item reference's stored track placement and the level editor's scene object in step.
 * Init places the object from the reference. Update writes the object's transform back into the
 * reference, sets dirty when any value changed, and rebuilds the child named __item from the item
 * prefab whenever the item id changes or the child is missing. Placement goes through the
 * enclosing TrackChunk, which turns track distance, offset and rotation into a local position and
 * rotation and back. Positions inside selectors are taken in the space of the outermost selector's
 * parent.
 */
using HuaXue_Common;
using HuaXue_Data;
using HuaXue_GameEditor.Editors.MaterialEditor;
using RaceMaker;
using RaceMaker.TrackEditor;
using UnityEngine;

public class CustomDataSerializableItemReferenceBehavior : CustomDataSerializableBehavior
{
	//检查当前道具数据dirty
	private static ItemReference tempItemReference = new ItemReference();
	/// <summary>
	/// The item instance found or created under the data behavior. Update refreshes it on each
	/// call, so the platform check at the start of Update sees the item from the previous call.
	/// </summary>
	public BaseItem levelItem;

	/// <summary>
	/// Created on first need, and only for prefabs whose handlePrefabInEditor is set.
	/// </summary>
	private PrefabUtilityEditor gameEditor;

	/// <summary>
	/// Red marker material, shared by all instances and built on first use.
	/// </summary>
	private static Material redMaterial;

	public override void Init( DataSerializableBehavior dataBehavior, IDataSerializable data )
	{
		ItemReference itemReference = (ItemReference)data;
		UpdatePositionFromReference( dataBehavior, itemReference );
	}

	public override IDataSerializable Update( DataSerializableBehavior dataBehavior, IDataSerializable data, ref bool dirty )
	{
		ItemReference itemReference = (ItemReference)data;

		//不允许旋转
		if ( this.levelItem is ItemPlatform )
		{
			// For platforms only the rotation around the vertical axis is kept; the x and z Euler
			// angles are forced back to zero.
			Vector3 rate = dataBehavior.transform.localRotation.eulerAngles;
			if ( (rate.x != 0) || (rate.z != 0) )
			{
				rate.x = 0f;
				rate.z = 0f;
				dataBehavior.transform.localRotation = Quaternion.Euler( rate );
			}
		}

		// The transform is written into the reference before the item child is rebuilt, so a moved
		// object is saved even on a call that recreates its item.
		if ( this.UpdateReferenceFromPosition( dataBehavior, itemReference ) )
		{
			dirty = true;
		}

		// The child is looked up by the name __item that creation gives it; this is how each call
		// finds the item made by an earlier one.
		Transform itemTr = dataBehavior.transform.FindChild( "__item" );
		this.levelItem = null;
		if ( itemTr != null )
			this.levelItem = itemTr.GetComponent<BaseItem>();

		if ( string.IsNullOrEmpty( itemReference.itemId ) )
		{
			if ( itemTr != null )
				Object.DestroyImmediate( itemTr.gameObject );
		}
		else
		{
			// A child named __item that has no BaseItem is discarded, so a proper one is created
			// below.
			if ( itemTr != null && this.levelItem == null )
			{
				Object.DestroyImmediate( itemTr.gameObject );
				itemTr = null;
			}

			if ( this.levelItem != null && this.levelItem.itemId != itemReference.itemId )
			{
				Object.DestroyImmediate( this.levelItem.gameObject );
				itemTr = null;
				this.levelItem = null;
			}

			//创建操作
			if ( this.levelItem == null )
			{
				GameObject goPrefabItemContainer = ItemPrefabCenterEditor.GetItemCenter();
				ItemPrefabCenter itemPrefabCenter = goPrefabItemContainer.GetComponent<ItemPrefabCenter>();
				BaseItem prefabItem = itemPrefabCenter.GetPrefabItem( itemReference.itemId );

				if ( prefabItem != null )
				{
					// Prefabs without handlePrefabInEditor are instantiated plainly and are made
					// non-editable below unless they allow edits to their children.
					if ( !prefabItem.handlePrefabInEditor )
						this.levelItem = ((GameObject)Object.Instantiate( prefabItem.gameObject )).GetComponent<BaseItem>();
					else
					{
						if ( this.gameEditor == null )
						{
							this.gameEditor = new PrefabUtilityEditor();
						}
						this.levelItem = ((GameObject)this.gameEditor.InstantiatePrefab( prefabItem.gameObject )).GetComponent<BaseItem>();
					}

					this.levelItem.name = "__item";
					this.levelItem.transform.parent = dataBehavior.transform;

					if ( !this.levelItem.handlePrefabInEditor && !this.levelItem.allowChildsManipulationInEditor )
						this.levelItem.gameObject.hideFlags = HideFlags.NotEditable;
					itemTr = this.levelItem.transform;
				}
				else
				{
					Debug.LogWarning( "Unknown itemId: " + itemReference.itemId );
				}
			}

			//道具颜色
			if ( this.levelItem != null && !this.levelItem.handlePrefabInEditor && !this.levelItem.allowChildsManipulationInEditor )
			{
				if ( (itemReference is SegmentItemReference) )
				{
					var segmentItem = (SegmentItemReference)itemReference;
					Renderer render = this.levelItem.GetComponentInChildren<Renderer>();
					if ( redMaterial == null )
					{
						redMaterial = new Material( Shader.Find( "Diffuse" ) );
						redMaterial.color = Color.red;
						redMaterial.name = "Invalid Item Position Material";
					}
					if ( render != null )
					{
						// A negative chunkNumber swaps the renderer's material for the red one;
						// the red state is later recognized by material name.
						if ( segmentItem.chunkNumber < 0 )
						{
							if ( render.sharedMaterial.name != redMaterial.name )
							{
								render.material = redMaterial;
							}
						}
						else
						{
							if ( render.sharedMaterial.name == redMaterial.name )
							{
								// Once the chunk number is valid again, the red item is destroyed
								// and a fresh one is made from ItemFactory, so it carries the
								// prefab's own materials.
								Object.DestroyImmediate( this.levelItem.gameObject );
								ItemFactory itemFactory = ItemFactory.Instance;
								BaseItem prefabItem1 = itemFactory.GetPrefabItem( itemReference.itemId );
								if ( prefabItem1 != null )
								{
									this.levelItem = ((GameObject)Object.Instantiate( prefabItem1.gameObject )).GetComponent<BaseItem>();
									this.levelItem.name = "__item";
									this.levelItem.transform.parent = dataBehavior.transform;
									itemTr = this.levelItem.transform;
								}
							}
						}
					}


				}
			}

			//解决问题：导入FBX再切换道具编辑器，等开发类型，出现：Get BaseItem
			if ( this.levelItem != null && !this.levelItem.handlePrefabInEditor && !this.levelItem.allowChildsManipulationInEditor )
			{
				DisableEdition( this.levelItem.gameObject );
			}

			if ( itemTr != null )
			{
				// The item sits exactly on the data behavior, so its placement comes from the
				// parent transform only.
				itemTr.localPosition = Vector3.zero;
				itemTr.localRotation = Quaternion.identity;
				itemTr.localScale = Vector3.one;
			}

			if ( this.levelItem != null )
			{
				// When the prefab has editable transforms and the reference holds none or a
				// different count, the reference gets fresh copies of the prefab's transforms and
				// the proxy objects are rebuilt to match. When the counts match, the stored edits
				// are kept.
				if ( this.levelItem.editableTransforms != null && this.levelItem.editableTransforms.Length > 0 && (itemReference.editableTransforms == null || itemReference.editableTransforms.Length != this.levelItem.editableTransforms.Length) )
				{
					itemReference.editableTransforms = new ItemReferenceEditableTransform[this.levelItem.editableTransforms.Length];
					for ( int i = 0; i < this.levelItem.editableTransforms.Length; ++i )
					{
						itemReference.editableTransforms[ i ] = new ItemReferenceEditableTransform();
						itemReference.editableTransforms[ i ].CopyFrom( this.levelItem.editableTransforms[ i ] );
					}
					dirty = true;
					dataBehavior.CreateProxyGameObjects();
				}
				else
				{
					// A prefab without editable transforms clears any that are left in the
					// reference.
					if ( (this.levelItem.editableTransforms == null || this.levelItem.editableTransforms.Length == 0) && itemReference.editableTransforms != null && itemReference.editableTransforms.Length > 0 )
					{
						itemReference.editableTransforms = null;
						dirty = true;
						dataBehavior.CreateProxyGameObjects();
					}
				}
			}
		}
		return data;
	}

	private static void DisableEdition( GameObject go )
	{
		// Recursion stops at an object that already has exactly these flags, so a subtree that is
		// already locked is not walked again.
		if ( go.hideFlags != (HideFlags.NotEditable | HideFlags.HideInInspector) )
		{
			go.hideFlags = HideFlags.NotEditable | HideFlags.HideInInspector;
			if ( go.GetComponent<RedirectSelectionEditorBehavior>() == null )
				go.AddComponent<RedirectSelectionEditorBehavior>();

			Transform tr = go.transform;
			for ( int i = tr.childCount - 1; i >= 0; i-- )
				DisableEdition( tr.GetChild( i ).gameObject );
		}
	}

	protected virtual TrackChunk FindTrackChunk( DataSerializableBehavior dataBehavior )
	{
		// Uses the behavior's own data when it is a TrackChunk, otherwise the chunk found through
		// FindParentDataWithDataOfType. The chunk is initialized on every call that finds it
		// initializable; a null result means placement is skipped.
		TrackChunk trackChunk;
		if ( dataBehavior.GetDataSerializable() is TrackChunk )
			trackChunk = (TrackChunk)dataBehavior.GetDataSerializable();
		else
			trackChunk = dataBehavior.FindParentDataWithDataOfType<TrackChunk>();

		if ( trackChunk != null && trackChunk.CanBeInitialized() )
		{
			trackChunk.Init( 8 );
			return trackChunk;
		}
		return null;
	}

	protected void GetLocalPositionAndRotation( DataSerializableBehavior dataBehavior, out Vector3 localPosition, out Quaternion localRotation )
	{
		DataSerializableBehavior previousDataBehavior = dataBehavior;
		DataSerializableBehavior parentDataBehavior = null;
		// Climbs through selector parents until none is found, which leaves parentDataBehavior at
		// the last one reached, or at dataBehavior itself when it has no selector parent.
		do
		{
			parentDataBehavior = previousDataBehavior;
			previousDataBehavior = parentDataBehavior.FindParentWithDataOfType( typeof( SegmentItemReferenceSelector ) );
		} while ( previousDataBehavior != null );

		// Inside a selector, the world pose is expressed in the space of that selector's parent,
		// so nested items are measured in the same space as items placed beside the selector.
		if ( parentDataBehavior != dataBehavior && parentDataBehavior.transform.parent != null )
		{
			localPosition = parentDataBehavior.transform.parent.InverseTransformPoint( dataBehavior.transform.position );
			localRotation = Quaternion.Inverse( parentDataBehavior.transform.parent.rotation ) * dataBehavior.transform.rotation;
		}
		else
		{
			localPosition = dataBehavior.transform.localPosition;
			localRotation = dataBehavior.transform.localRotation;
		}
	}

	protected void SetLocalPositionAndRotation( DataSerializableBehavior dataBehavior, Vector3 localPosition, Quaternion localRotation )
	{
		DataSerializableBehavior previousDataBehavior = dataBehavior;
		DataSerializableBehavior parentDataBehavior = null;
		do
		{
			parentDataBehavior = previousDataBehavior;
			previousDataBehavior = parentDataBehavior.FindParentWithDataOfType( typeof( SegmentItemReferenceSelector ) );
		} while ( previousDataBehavior != null );

		if ( parentDataBehavior != dataBehavior && parentDataBehavior.transform.parent != null )
		{
			// Reverse of GetLocalPositionAndRotation: the pose goes from the outer selector's
			// parent space to world space, then into the item's own parent space.
			localPosition = parentDataBehavior.transform.parent.TransformPoint( localPosition );
			localRotation = parentDataBehavior.transform.parent.rotation * localRotation;
			localPosition = dataBehavior.transform.parent.InverseTransformPoint( localPosition );
			localRotation = Quaternion.Inverse( dataBehavior.transform.parent.rotation ) * localRotation;
		}
		dataBehavior.transform.localPosition = localPosition;
		dataBehavior.transform.localRotation = localRotation;
	}

	protected virtual void UpdatePositionFromReference( DataSerializableBehavior dataBehavior, ItemReference itemReference )
	{
		TrackChunk trackChunk = this.FindTrackChunk( dataBehavior );
		// A zero offset and an identity rotation leave the chunk's pose unchanged.
		this.UpdatePositionFromReference( dataBehavior, itemReference, trackChunk, Vector3.zero, Quaternion.identity );
	}

	protected void UpdatePositionFromReference( DataSerializableBehavior dataBehavior, ItemReference itemReference, TrackChunk trackChunk, Vector3 offsetPosition, Quaternion offsetRotation )
	{
		if ( trackChunk != null )
		{
			Vector3 localPosition;
			Quaternion localRotation;

			trackChunk.GetPositionAndRotationFromItemReference( itemReference, out localPosition, out localRotation );
			// The chunk pose is first rotated by offsetRotation and then shifted. With
			// offsetRotation at 90 degrees about up and a local position of (1,0,0), the result is
			// offsetPosition plus (0,0,-1).
			this.SetLocalPositionAndRotation( dataBehavior, offsetPosition + offsetRotation * localPosition, offsetRotation * localRotation );
		}
	}

	protected virtual bool UpdateReferenceFromPosition( DataSerializableBehavior dataBehavior, ItemReference itemReference )
	{
		TrackChunk trackChunk = this.FindTrackChunk( dataBehavior );

		Vector3 position;
		Quaternion rotation;
		this.GetLocalPositionAndRotation( dataBehavior, out position, out rotation );
		return this.UpdateReferenceFromPosition( dataBehavior, itemReference, position, rotation, trackChunk );
	}

	protected bool UpdateReferenceFromPosition( DataSerializableBehavior dataBehavior, ItemReference itemReference, Vector3 position, Quaternion rotation, TrackChunk trackChunk )
	{
		bool dirty = false;

		if ( trackChunk != null )
		{
			// The conversion goes into the shared scratch reference, so that each field is copied
			// only when it really changed.
			trackChunk.GetItemReferenceFromPositionAndRotation( position, rotation, tempItemReference );
			// Only the x and y of positionOffset are compared.
			if ( !Approximately( (Vector2)tempItemReference.positionOffset, (Vector2)itemReference.positionOffset ) )
			{
				itemReference.positionOffset = tempItemReference.positionOffset;
				dirty = true;
			}
			if ( !Approximately( tempItemReference.trackDistance, itemReference.trackDistance ) )
			{
				itemReference.trackDistance = tempItemReference.trackDistance;
				dirty = true;
			}
			if ( !Approximately( tempItemReference.trackRotation, itemReference.trackRotation ) )
			{
				itemReference.trackRotation = tempItemReference.trackRotation;
				dirty = true;
			}
		}
		// True when any field changed; always false without a track chunk.
		return dirty;
	}

	/// <summary>
	/// Uses an absolute tolerance of 0.000001, so 1.0000004 and 1.0 count as equal while 1.00001
	/// and 1.0 do not.
	/// </summary>
	private static bool Approximately( float f1, float f2 )
	{
		// Because of different levels of precision in float types, we have to do this test
		// to avoid a dirty state at each update of the selected item.
		return Mathf.Abs( f1 - f2 ) < 0.000001f;
	}

	private static bool Approximately( Vector2 v1, Vector2 v2 )
	{
		return Approximately( v1.x, v2.x ) && Approximately( v1.y, v2.y );
	}

	/// <summary>
	/// Compares the components one by one, so q and -q, which are the same rotation, count as
	/// different.
	/// </summary>
	private static bool Approximately( Quaternion q1, Quaternion q2 )
	{
		return Approximately( q1.x, q2.x ) && Approximately( q1.y, q2.y ) && Approximately( q1.z, q2.z ) && Approximately( q1.w, q2.w );
	}

	/// <summary>
	/// Reports that this behavior uses the transform's position, unlike the base class; rotation
	/// and scale below do the same.
	/// </summary>
	public override bool UseTransformPosition()
	{
		return true;
	}

	public override bool UseTransformRotation()
	{
		return true;
	}

	public override bool UseTransformScale()
	{
		return true;
	}

	public override void OnDrawGizmosSelected( DataSerializableBehavior dataBehavior, IDataSerializable data )
	{
	}
}

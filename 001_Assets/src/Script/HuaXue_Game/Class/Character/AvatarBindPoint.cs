using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// About:
///		Script to define avatar specific offsets from any kind of anchor point.
///		The bind point initializes its primary transform by copying its own local transform.
///		Each entry in positionMap holds an alternative local transform keyed by an accessory id.
/// </summary>
[ExecuteInEditMode]
public class AvatarBindPoint : MonoBehaviour
{
	/// When locked and the primary transform is active, the transform is held at the primary offset.
	public bool 					locked					= true;	
	
	public AvatarBindPointType 			type = AvatarBindPointType.Simple;
	public AvatarAccessoryType		accesoryType = AvatarAccessoryType.Bird;

    public DummyTransform             activeTransform = null;
    public DummyTransform             primaryTransform = null;
	
	public List<KeyValuePair>			positionMap = new List<KeyValuePair>();
	
	
	[System.Serializable]
	public class DummyTransform
	{
	    public Vector3			    	localPosition = Vector3.zero;
		public Quaternion		    	localRotation = Quaternion.identity;
		public Vector3			    	localScale    = Vector3.one;
		public DummyTransform(Transform t)
		{
			localPosition	=	t.localPosition;
			localRotation	=	t.localRotation;
			localScale	    =	t.localScale;
		}
		public DummyTransform(DummyTransform t)
		{
			localPosition	=	t.localPosition;
			localRotation	=	t.localRotation;
			localScale	    =	t.localScale;
		}
		public void Sync(Transform t)
		{
			localPosition	=	t.localPosition;
			localRotation	=	t.localRotation;
			localScale	    =	t.localScale;
		}
	}
	[System.Serializable]
	public class KeyValuePair
	{
	    public	string			accessoryID;
	    public DummyTransform		t;
	}
	
	public enum AvatarBindPointType
	{
		Simple,
		Complex
	};
	
	
	public void Start()
	{
	    if(activeTransform == null)
	        Initialize();
	}

	public void Initialize()
	{
		primaryTransform	= new DummyTransform(transform);
		activeTransform		= primaryTransform;
	}

	public void SetActiveTransform(DummyTransform t)
	{
		transform.localPosition	    =	t.localPosition;
		transform.localRotation	    =	t.localRotation;
		transform.localScale	    =	t.localScale;
		activeTransform		        =	t;
	}
	
	public void Update()
	{
	    if(activeTransform != primaryTransform && positionMap.Count == 0)
	        activeTransform     =   primaryTransform;
		if(locked && activeTransform == primaryTransform)
		{
			transform.localPosition	=	activeTransform.localPosition;
			transform.localRotation	=	activeTransform.localRotation;
			transform.localScale	=	activeTransform.localScale;
		}
		else
		{
			activeTransform.Sync(transform);
		}
	}
	
	public DummyTransform GetTransformByID(string name)
	{
	    foreach(KeyValuePair kvp in positionMap)
	        if(kvp.accessoryID == name)
	            return kvp.t;
	    return primaryTransform;
	}
	
	public string GetIDByTransform(DummyTransform t)
	{
	    foreach(KeyValuePair kvp in positionMap)
	        if(kvp.t == t)
	            return kvp.accessoryID;
	    return "PRIMARY";
	}

#if UNITY_EDITOR
	public void OnDrawGizmos()
	{
		if(positionMap.Count == 0)
		    Gizmos.color	=	Color.green;
		else
		{
		    Gizmos.color	=	Color.cyan;
		    Gizmos.DrawWireSphere(transform.parent.TransformPoint(primaryTransform.localPosition), 0.025f);
		    foreach(KeyValuePair kvp in positionMap)
		    {
		        Gizmos.DrawWireSphere(transform.parent.TransformPoint(kvp.t.localPosition), 0.025f);
		    }
		    Gizmos.color	=	Color.yellow;
		}
		Gizmos.DrawWireSphere(transform.position, 0.05f);
		if(accesoryType == AvatarAccessoryType.Snowboard)
		{
		    Gizmos.DrawRay(transform.position, transform.forward*.25f);
		}
	}
#endif
}

/*
 * Editor placeholder that shows the prefab named by itemId as a locked child instance. Calling
 * UpdateItem again replaces the child only when the id changes, and removes it when no prefab
 * matches.
 */
using UnityEngine;

public class ItemBundleReference : MonoBehaviour
{
	public string itemId;
	public bool optional;
	public bool snapToFloor;

	public void UpdateItem()
	{
		BaseItem baseItem = ItemFactory.Instance.GetPrefabItem(itemId);
		
		if(baseItem)
		{
			BaseItem currentBaseItem = this.GetComponentInChildren<BaseItem>();
			
			// A child whose itemId already matches is left alone, so repeated calls don't rebuild
			// it.
			if(!currentBaseItem || currentBaseItem.itemId != baseItem.itemId)
			{
				DestroyItem();
				
				currentBaseItem = ((GameObject)Object.Instantiate(baseItem.gameObject)).GetComponent<BaseItem>();
				currentBaseItem.transform.parent = transform;
				currentBaseItem.transform.localPosition = Vector3.zero;
				currentBaseItem.transform.localScale = Vector3.one;
				currentBaseItem.transform.localRotation = Quaternion.identity;
				
				// Set first so that the root differs from the flag pair DisableEdition checks for,
				// which makes it walk the whole new hierarchy.
				currentBaseItem.gameObject.hideFlags = HideFlags.NotEditable;
				DisableEdition(currentBaseItem.gameObject);
				gameObject.name = baseItem.name;
			}
		}
		else
		{
			DestroyItem ();
		}
	}
	
	public void DestroyItem()
	{
		BaseItem currentBaseItem = this.GetComponentInChildren<BaseItem>();
		if(currentBaseItem) Object.DestroyImmediate(currentBaseItem.gameObject);
	}
	
	private static void DisableEdition(GameObject go)
	{
		// A subtree whose root already has exactly these flags is skipped, children included.
		if(go.hideFlags != (HideFlags.HideInInspector | HideFlags.NotEditable))
		{
			go.hideFlags = HideFlags.HideInInspector | HideFlags.NotEditable;
			
			if(go.GetComponent<RedirectSelectionEditorBehavior>() == null)
				go.AddComponent<RedirectSelectionEditorBehavior>();
			
			Transform trans = go.transform;
			// Recurses into every child, so the whole instance hierarchy is hidden, locked and
			// redirects selection.
			for(int i=trans.childCount-1; i>=0; i--)
				DisableEdition(trans.GetChild(i).gameObject);
		}
	}
}

/// <summary>
/// Plain serializable record of a reference's id and flags, plus a position, scale and rotation.
/// </summary>
[System.Serializable]
public class ItemBundleReferenceData
{
	public string itemId;
	public bool optional;
	public bool snapToFloor;
	public Vector3 position;
	public Vector3 scale;
	public Quaternion rotation;
}

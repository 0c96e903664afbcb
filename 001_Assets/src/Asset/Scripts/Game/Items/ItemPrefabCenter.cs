/*
 * Looks up item prefabs by itemId, building a dictionary from prefabList on first use and
 * rebuilding it whenever its count differs from the list length.
 */
using UnityEngine;
using System.Collections.Generic; 

public class ItemPrefabCenter : MonoBehaviour
{
	public GameObject[] prefabList;
	
	private Dictionary<string,BaseItem> prefabsItem;
	public BaseItem GetPrefabItem(string itemId)
	{
		BaseItem item;
		if (prefabsItem == null || prefabsItem.Count != prefabList.Length)
		{
			prefabsItem = new Dictionary<string, BaseItem>();
			for (int i=0; i<prefabList.Length; i++)
			{
				item = prefabList[i].GetComponent<BaseItem>();
				// Each itemId must be unique, since Dictionary.Add throws on a repeated key.
				prefabsItem.Add(item.itemId, item);
			}
		}
		
		if (prefabsItem != null && !string.IsNullOrEmpty(itemId) && prefabsItem.TryGetValue(itemId, out item))
		{
			return item;
		}
		return null;
	}
}

/*
 * Counts how many times each item name is added, keeping names, counts and prefab names in three
 * lists that share one index.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelItemInfo : MonoBehaviour
{
	public string roadName = "";
	public List<string> itemList = new List<string>();
	public List<int> countList = new List<int>();
	public List<string> prefabList = new List<string>(); // prefabName
	
	public void ClearItem()
	{
		itemList.Clear();
		countList.Clear();
		prefabList.Clear();
	}
	

	public void AddItemInfo(ItemPrefabCenter center, string roadName, string itemName)
	{
		//先判断是否已经存在
		int i = 0;
		bool exist = false;		
		for(i = 0;i<itemList.Count;i++)
		{
			if(itemList[i].Equals(itemName))
			{
				exist = true;
				countList[i]+=1;
				break;
			}
		}
		
		if(!exist)
		{
			itemList.Add(itemName);
			countList.Add(1);
			// Only new names look up a prefab, so itemName must exist in center.
			prefabList.Add(center.GetPrefabItem(itemName).name);	
		}
	}
}

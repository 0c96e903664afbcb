/*
 * Serializable description of one item to display: its id, its count, and the sprite and atlas
 * names that locate its icon.
 */
using UnityEngine;

[System.Serializable]
public class ItemUI
{
	public int itemId;
	public int count;
	public string spriteName;
	public string atlasName;
	public string tag;
	public ItemUI(int itemid,int count,string _spriteName,string _atlasName)
	{
		itemId = itemid;
		this.count = count;
		spriteName = _spriteName;
		atlasName = _atlasName;
	}

}

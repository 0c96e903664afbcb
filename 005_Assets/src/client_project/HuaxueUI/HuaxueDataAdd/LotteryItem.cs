/*
 * Displays one reward item: it chooses the atlas by name, sets the sprite and the count, and
 * attaches a copy of effect1.
 */
using UnityEngine;
[System.Serializable]
public class LotteryItem : MonoBehaviour {
	public UISprite itemSprite;
	public UINum itemCount;
	public UISprite tsgSprite;
	public GameObject effect1;
	public UIAtlas giftAtlas;
	public UIAtlas menuCommonAtlas;
	public UIAtlas headIconAtlas;
	public void InitItem(ItemUI item )
	{
		itemSprite.atlas = GetAtlas(item.atlasName);
		itemSprite.spriteName = item.spriteName;
		itemCount.SetValue(item.count);

		// Spawns the effect at this item's position, then parents it to the item and resets it to
		// unit scale.
		GameObject ef = Instantiate(effect1, transform.position, Quaternion.identity) as GameObject;
		ef.transform.parent = transform;
		ef.transform.localScale = Vector3.one;

	}
	/// <summary>
	/// Maps an atlasName to one of the three assigned atlases; any other name gives null.
	/// </summary>
	UIAtlas GetAtlas(string _atlasName)
	{
		switch (_atlasName) 
		{
		case "MenuCommon":return this.menuCommonAtlas;
		case "headIcon":return this.headIconAtlas;
		case "menuGiftAltas":return this.giftAtlas;
		default: return null;
		}
	}
}

/*
 * Serializable holder that pairs a UISprite with a UILabel.
 */
using UnityEngine;
[System.Serializable]
public class ReWardSpriteAndLable  
{
	public UISprite sprite;
	public UILabel lable;
}

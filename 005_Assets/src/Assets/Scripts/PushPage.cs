/*
 * Holds inspector-set page art and a skill sprite for one pushed item id.
 */
using System;
using UnityEngine;

[Serializable]
public class PushPage
{
	public int itemId;

	public Texture world;

	public Texture itemSprite;

	public string skillSpriteName;
}

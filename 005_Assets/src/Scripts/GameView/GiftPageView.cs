/*
 * Tweened gift popup with a static instance set in Awake, title, price and item sprites, plus a
 * serializable GiftItem pairing a sprite with a count.
 */
using UnityEngine;

public class GiftPageView : BaseTweenView
{
    public static GiftPageView instance = null;

    public UISprite title;
    public UINum Price;
    public UISprite[] Items;

    void Awake() 
	{	
		instance = this;
	}

    public void OnGetGiftClick()
    {
        
    }

    public void OnGetDoubleGiftClick()
    {

    }
}

[System.Serializable]
public class GiftItem
{
    public UISprite itemSprite;
    public UINum itemCount;

    public void RefreshGiftItem(int itemId, int count)
    {

    }
}

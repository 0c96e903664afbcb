/*
 * One gift icon cell: SetGiftItem sets its sprite and its "×count" label, then activates giftSelf;
 * a count of 3 shows "×3".
 */
using UnityEngine;

public class GiftViewItem : MonoBehaviour
{

    public GameObject giftSelf;

	public UISprite giftSprite;

    public UILabel giftCountLable;

	public void SetGiftItem(string _spriteName, int count)
    {
        giftSprite.spriteName = _spriteName;
        giftCountLable.text = "×" + count;
        ShowGiftItem();
    }



    public void ShowGiftItem()
    {	
		giftSelf.SetActive (true);

    }

    public void HideGiftItem()
    {
        giftSelf.SetActive(false);
    }

}

/*
 * Holds one gift slot: SetGiftItem writes "×" and the count to the label and shows the slot, and
 * HideGiftItem hides it.
 */
using UnityEngine;

public class DailyViewItem : MonoBehaviour
{
    public GameObject giftSelf;
    public UISprite giftSprite;
    public UILabel giftCountLable;
    public void SetGiftItem(int count)
    {
        giftCountLable.text = "×" + count;
        ShowGiftItem();
    }

    public void ShowGiftItem()
    {
        giftSelf.SetActive(true);
    }

    public void HideGiftItem()
    {
        giftSelf.SetActive(false);
    }
}

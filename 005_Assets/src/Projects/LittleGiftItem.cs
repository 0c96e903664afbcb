/*
 * One gift slot: SetGiftItem writes the count into the label and activates itemSelf, and
 * HideGiftItem deactivates it.
 */
using UnityEngine;

public class LittleGiftItem : MonoBehaviour {

    public GameObject itemSelf;
    public UISprite itemSprite;
    public UILabel itemLable;

    public void SetGiftItem(int _count) {
        itemLable.text = "" + _count;
        ShowGiftItem();
    }

    public void ShowGiftItem() {
        itemSelf.SetActive(true);
    }
    public void HideGiftItem() {
        itemSelf.SetActive(false);
    }

}

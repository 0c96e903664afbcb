/*
 * Runs an end-of-level card reward panel in which the player picks one card and may then buy the
 * remaining ones. OpenOneCard disables every card, starts the picked card's rotation tween, then
 * rolls and grants a reward with GetMustItem. ChangeFrontBackGround turns each card face-up at the
 * 90-degree mark and handles what follows once a card has turned back. The first such return opens
 * a one-time confirmation bar, and closing that bar calls TurnAllCard, which rolls rewards for the
 * other cards and flips them. GetAllCard starts a purchase, and OnPayResult grants those rolled
 * rewards, slides the cards away and hides the panel. Shared state such as oneItem, oneCard,
 * allItems and the flags ties these steps together.
 */
using UnityEngine;

public class EndShowRewardCard : MonoBehaviour {
    public float openDuation = 1;
    public float showDuation = 0.5f;
    /// <summary>
    /// Set once by TurnAllCard; it switches ChangeFrontBackGround from showing the picked card's
    /// reward to showing each other card's rolled reward by index.
    /// </summary>
    bool isTurnAllCard = false;
    public float hideTime=1f;
    public float hidePositionDuation = 1f;

    /// <summary>
    /// OnPayResult appends one "name×count" line per granted item, and the alert appears only if
    /// the text grew past this header.
    /// </summary>
    public string getAllCardShowTab = "恭喜你获得\n";

    /// <summary>
    /// Blocks a second purchase request until OnPayResult has run.
    /// </summary>
    bool isButtonCanPress = true;

    /// <summary>
    /// Keeps the confirmation bar to a single showing per panel.
    /// </summary>
    bool isFirstOpen = true;
    //获取数据
    void TurnAllCard()
    {
        if (isTurnAllCard)
            return;
        else
            isTurnAllCard = true;
        //获取奖励数据

        DataLevelVO data = DataCenter.GetDataLevel(GameDataManager.getVali(G_DataType.LevelSys), LevelGameType.LevelMode);
        // allItems[i] is shown on card[i], so the picked card must already sit in the last slot,
        // which ChangeFrontBackGround arranges.
        DataCardPropItem[] items = GetChooseItem(data.levelId);
        allItems = items;

        //升起其余的牌
        for (int i = 0; i < card.Length; i++)
        {
            // The picked card is already face-up and keeps its own reward.
            if (oneCard == card[i])
                continue;
            card[i].GetComponent<TweenRotation>().duration = showDuation;
            card[i].GetComponent<TweenRotation>().ResetToBeginning();
            card[i].GetComponent<TweenRotation>().PlayForward();
        }
    }
    DataCardPropItem[] allItems;
    DataCardPropItem[] allItemsCopy;
    DataCardPropItem oneItem;

    /// <summary>
    /// 显示一个卡牌
    /// </summary>
    /// <param name="_obj"></param>
    public void OpenOneCard(GameObject _obj,GameObject frontGround,GameObject backGround,GameObject gainSprite,GameObject lableSprite)
    {
        for (int index = 0; index < card.Length; index++)
        {
            // Collider off on every card, so nothing else can be picked while the flip runs.
            card[index].GetComponent<BoxCollider>().enabled = false;
            lightCardParticle[index].SetActive(false);
        }

        _obj.GetComponent<TweenRotation>().duration = openDuation;

        //使显示卡牌的深度发生变化
        frontGround.GetComponent<UISprite>().depth = 21;
        backGround.GetComponent<UISprite>().depth = 22;
        gainSprite.GetComponent<UISprite>().depth = 21;
		lableSprite.GetComponent<UISprite>().depth = 21;

        // The rotation is reset to zero so the tween always starts from face-down.
        _obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _obj.GetComponent<TweenRotation>().ResetToBeginning();
        _obj.GetComponent<TweenRotation>().PlayForward();

        DataLevelVO data = DataCenter.GetDataLevel(GameDataManager.getVali(G_DataType.LevelSys), LevelGameType.LevelMode);
        // The reward is rolled and added to the inventory right away, before the card face is
        // shown.
        oneItem = GetMustItem(data.levelId);

        Debug.Log(oneItem.itemId+" _____"+ oneItem.count);

        // Fragment items are also recorded as a new fragment before their count is added.
        if (DataItemCenter.CheckItemTag(oneItem.itemId, "fragment"))
        {
            UILocalData.SetNewFragment(oneItem.itemId, oneItem.count);
        }
        DataItemCenter.AddItemCount(oneItem.itemId, oneItem.count);
        // Remembered so TurnAllCard skips this card.
        oneCard = _obj;//存储停止翻转的那张卡片

        GameObject obj = (GameObject)Instantiate(particleTouch);
        obj.transform.position = _obj.transform.position;
    }

    UIAtlas GetAtlas(string _atlasName)
    {
        // Maps the atlas name from item data to an inspector atlas; any other name gives a null
        // atlas.
        switch (_atlasName)
        {
            case "MenuCommon":
                return menuCommonAtlas;
            case "headIcon":
                return headIconAtlas;
            case "menuGiftAltas":
                return giftAtlas;
            default:
                return null;
        }
    }


    void ShowIcon(UISprite itemSprite,UISprite valSprite, int count, UIAtlas _uiAtlas,string _atlasName , string _spriteName,string _numSpriteName)
    {
        // _uiAtlas goes to the count sprite, and the atlas resolved from _atlasName goes to the
        // item sprite.
        ShowIconFunc(itemSprite, valSprite,GetAtlas(_atlasName),_uiAtlas,_spriteName,_numSpriteName);
        valSprite.transform.parent.GetComponent<UINum>().SetValue("P", count,"");
        return;
    }

    void ShowIconFunc(UISprite itemSprite, UISprite numSprite, UIAtlas itemAtlas, UIAtlas numAtlas, string itemSpriteName, string numSpriteName)
    {
        itemSprite.atlas = itemAtlas;
        numSprite.atlas = numAtlas;

        itemSprite.spriteName = itemSpriteName;
        itemSprite.MakePixelPerfect();
        numSprite.spriteName = numSpriteName;
        numSprite.MakePixelPerfect();
    }

    /// <summary>
    /// 改变前后背景
    /// </summary>
    public void ChangeFrontBackGround(GameObject _obj, GameObject frontGround, GameObject backGround, GameObject gainSprite, GameObject lableSprite)
    {
        // A y angle within 0.1 of 90 means the card is edge-on, so it is reversed back toward 0
        // with the depths swapped. A card at 90.0 takes this branch, and one back at 0 takes the
        // else branch.
        if (_obj.transform.localRotation.eulerAngles.y > 89.9 && _obj.transform.localRotation.eulerAngles.y < 90.1)
        {
            _obj.GetComponent<TweenRotation>().PlayReverse();

            //使显示卡牌的深度发生变化
            frontGround.GetComponent<UISprite>().depth = 22;
            backGround.GetComponent<UISprite>().depth = 21;
            gainSprite.GetComponent<UISprite>().depth = 23;
            lableSprite.GetComponent<UISprite>().depth = 23;


            // Before TurnAllCard runs, the only card turned face-up is the player's pick, which
            // shows oneItem.
            if (!isTurnAllCard)
            {
                ShowIcon(gainSprite.GetComponent<UISprite>(), lableSprite.GetComponent<UISprite>(), oneItem.count, numberAtlas, oneItem.atlasName, oneItem.spriteName, "Common-Num-0");

                for (int index = 0; index < card.Length; index++)
                {
                    if (card[index] == _obj)//比较相同的卡  替换到最后一个  最后一个也没有翻
                    {
                        // Moves the picked card to the last slot, so indices 0 to Length-2 match
                        // allItems, which holds at most card.Length-1 entries.
                        card[index] = card[card.Length - 1];
                        card[card.Length - 1] = _obj;
                    }
                }
            }
            else
            {
                allItemsCopy = allItems;
                
                // Looping up to allItemsCopy.Length leaves out the last slot, which holds the
                // picked card.
                for (int index = 0; index < allItemsCopy.Length; index++)
                {
                    if (_obj == card[index])
                    {
                        DataCardPropItem item = allItemsCopy[index];
                        ShowIcon(gainSprite.GetComponent<UISprite>(), lableSprite.GetComponent<UISprite>(), item.count, numberAtlas, item.atlasName, item.spriteName, "Common-Num-0");
                        break;
                    }
                }
            }

        }
        else
        {
            // After the swap card[0] is one of the other cards, so this runs once they have been
            // flipped by TurnAllCard.
            if (_obj == card[0])//比较相同的卡  翻完之后显示领取按钮
            {
                getAllAndCloseBtn.SetActive(true);

                // Fills the label sprite for the get-all button with the button's price.
                UILocalData.SetPayButton(ButtonType.全部领取, null, getAllButtonLableSprite);

                costSprite.SetActive(true);
            }
            // The first card to come back is the player's pick, so the bar opens right after the
            // first reveal.
            StartToShowSureBar();//看是否要显示提示框
        }
    }

    DataCardPropItem GetMustItem(int roundNum)
    {
        Debug.Log(roundNum+" = roundNum");
        DataCardPropVO list = DataCenter.GetCardPropList(roundNum);
        int _retItem = 0;
        int temPercent = 0;
        int a = 0;
        // If item 1150's count equals the round, and the first-time reward is a nonzero item the
        // player doesn't own, that reward is returned in place of a roll.
        int levelMax = DataItemCenter.GetItemCount(1150);
        if (roundNum == levelMax)
        {
            Debug.LogError("roundNum = " + roundNum);
            Debug.LogError("levelMax = " + DataItemCenter.GetItemCount(1150));
            Debug.LogError(list.firstGetItem[0].itemId);
            if (list.firstGetItem[0].itemId != 0 && DataItemCenter.GetItemCount(list.firstGetItem[0].itemId) <= 0)
            {
                Debug.LogError("gameLevel = " + list.gameLevel);
                return list.firstGetItem[0];
            }
        }
        // Weighted pick: each entry scores a random 1 to 100 times its percent, and the highest
        // score wins. With percents 50 and 20 and rolls 30 and 90, the scores are 1500 and 1800,
        // so the second entry wins. Ties keep the earlier entry.
        for (int i = 0; i < list.mustGetItem.Length; i++)
        {
            int ran = Random.Range(1, 101);
            if (ran * list.mustGetItem[i].percent > temPercent)
            {
                _retItem = list.mustGetItem[i].itemId;
                a = i;
                temPercent = ran * list.mustGetItem[i].percent;
            }
        }
        return list.mustGetItem[a];
    }

    /// <summary>
    /// 为其余卡牌随机出奖励
    /// </summary>
    /// <param name="roundNum"></param>
    /// <returns></returns>
    DataCardPropItem[] GetChooseItem(int roundNum)
    {
        DataCardPropVO list = DataCenter.GetCardPropList(roundNum);
        // Only card.Length-1 cards can receive choices, so 4 cards and 6 choices give 3 rewards.
        DataCardPropItem[] retItems = new DataCardPropItem[Mathf.Min(card.Length-1, list.choseGetItem.Length)];
        int[] ranItem = new int[card.Length];
        int[] itemNum = new int[card.Length];
        int[] itemPolo = new int[card.Length];

        // Keeps the highest scores in descending order across the first card.Length-1 slots. A
        // better score shifts the lower ones down one place and drops the lowest. An entry that
        // beats no kept score is discarded.
        for (int i = 0; i < list.choseGetItem.Length; i++)
        {
            int ran = Random.Range(1, 101);
            for (int j = 0; j < ranItem.Length-1; j++)
            {
                if (ran * list.choseGetItem[i].percent > itemNum[j])
                {
                    for (int index = ranItem.Length-2; index >= j; index--)
                    {
                        ranItem[index + 1] = ranItem[index];
                        itemNum[index + 1] = itemNum[index];
                        itemPolo[index + 1] = itemPolo[index];
                    }
                    ranItem[j] = list.choseGetItem[i].itemId;
                    itemNum[j] = ran * list.choseGetItem[i].percent;
                    itemPolo[j] = i;
                    break;
                }
            }
        }

        for (int i = 0; i < retItems.Length; i++)
        {
            // Each kept slot is checked against its source entry; on a mismatch the method logs
            // and returns null.
            if (ranItem[i] == list.choseGetItem[itemPolo[i]].itemId)
            {
                retItems[i] = list.choseGetItem[itemPolo[i]];
            }
            else
            {
                Debug.Log("ranItem[i] = " + ranItem[i] + "____ itemId = " + list.choseGetItem[itemPolo[i]].itemId + " _____ itemNum[i] = " + itemPolo[i] + " ____  i = "+i);
                return null;
            }
        }
        return retItems;
    }

    void Start()
    {
        isTurnAllCard = false;
        // Initial sizes; TurnAllCard later replaces allItems with the rolled array.
        allItems = new DataCardPropItem[card.Length - 1];
        allItemsCopy = new DataCardPropItem[allItems.Length];
		oneItem = new DataCardPropItem ();
    }

    /// <summary>
    /// 全翻
    /// </summary>
    public void GetAllCard()
    {
        if (!isButtonCanPress) return;
        isButtonCanPress = false;

        // The price is taken from the first buy entry of item 1200, and the result comes back
        // through OnPayResult.
        DataPropBuyVO[] array = DataCenter.GetPropBuyLevelList(1200);//1200是全部翻牌的目标道具
        SDKBuy.instance.ItemBuy(1200, 1, array[0].price, OnPayResult,PayPos.翻牌);
    }

    public void OnPayResult(bool _isSucceed)
    {
        if (_isSucceed) //获取
        {
            for (int i = 0; i < allItems.Length; i++)
            {
                getAllCardShowTab += DataItemCenter.GetItem(allItems[i].itemId).name + "×" + allItems[i].count + "\n";
                if (DataItemCenter.CheckItemTag(allItems[i].itemId, "fragment"))
                {
                    UILocalData.SetNewFragment(allItems[i].itemId, allItems[i].count);
                }
                DataItemCenter.AddItemCount(allItems[i].itemId, allItems[i].count);
            }
            getAllButton.SetActive(false);
            costSprite.SetActive(false);
            for (int i = 0; i < card.Length;i++ )
            {
                // Each card slides from where it is now to cardMovePoint over hidePositionDuation
                // seconds.
                card[i].GetComponent<TweenPosition>().from = card[i].transform.localPosition;
                card[i].GetComponent<TweenPosition>().to = cardMovePoint.localPosition;
                card[i].GetComponent<TweenPosition>().duration = hidePositionDuation;
                card[i].GetComponent<TweenPosition>().ResetToBeginning();
                card[i].GetComponent<TweenPosition>().PlayForward();
            }
            //全翻后提示框
            if(getAllCardShowTab!= "恭喜你获得\n")
                UIManager.instance.ShowAlertTip(getAllCardShowTab);
            // The panel is hidden after hideTime seconds, giving the slide time to play.
            Invoke("HidePanel", hideTime);
        }
        // Resets on both success and failure, so a failed purchase can be tried again.
        isButtonCanPress = true;
    }
    

    public UnityEngine.GameObject[] card;
    public UISprite[] rewardSprite;

    public UIAtlas menuCommonAtlas;
    public UIAtlas headIconAtlas;
    public UIAtlas numberAtlas;
    public UIAtlas nameAtlas;
    public UnityEngine.GameObject oneCard;
    public UnityEngine.GameObject getAllAndCloseBtn;

    public GameObject particleTouch;

    public UnityEngine.GameObject costSprite;
    public GameObject[] lightCardParticle;

    public UIAtlas giftAtlas;

    public UISprite getAllButtonLableSprite;
    public UnityEngine.GameObject getAllButton;

    public Transform cardMovePoint;
    public UnityEngine.GameObject cardPanel;

    //关闭按钮
    public void CloseView()
    {
        HidePanel();
    }

    public void HidePanel()
    {
        // Control goes back to the victory view before the card panel is deactivated.
        EndVictoryView.instance.ShowPush();//显示胜利界面
        cardPanel.SetActive(false);
    }

    public UnityEngine.GameObject cardSureBar;
    /// <summary>
    /// 显示领取卡  显示下提示框
    /// </summary>
    void ShowCardSureBar()
    {
        cardSureBar.SetActive(true);
    }
    void CloseCardSureBar()
    {
        cardSureBar.SetActive(false);
    }

    public UISprite itemSprite;
    public UISprite countNum;
    public UIAtlas cardNumAtlas;

    DataCardPropItem GetItem()
    {
        return oneItem;
    }
    //设置提示框中的内容
    void SetItem()
    {
        // The bar shows the picked card's reward using cardNumAtlas and the "0" number sprite.
        ShowIcon(itemSprite, countNum, GetItem().count, cardNumAtlas, GetItem().atlasName, GetItem().spriteName, "0");
    }
    void StartToShowSureBar()
    {
        if (!isFirstOpen) return;
        isFirstOpen = false;
        ShowCardSureBar();
        SetItem();
    }

    public void OnClickButtonSureBar()
    {
        CloseCardSureBar();
        // Closing the bar is what triggers the flip of the remaining cards.
        TurnAllCard();
    }
}

/*
 * Shows the result of a lottery spin. Refresh treats a list of more than one item as a super spin,
 * toggles the matching retry button, spawns reward visuals and adds every item to the player's
 * inventory at once. A single reward scales up in place; a list is revealed one item at a time in
 * a five-column grid by a coroutine. Retry stays blocked by isClick until the reveal ends, then
 * closes this view and calls LotteryView's spin handler again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LotteryRewardView : BaseTweenView {

    public const string Name = "LotteryRewardView";

	public GameObject[] rewardObject;
	public static LotteryRewardView instance;
	public List<ItemUI> rewardItems;
	public GameObject itemPrefab;
    private bool isSuper;
	
	public Transform rewardParent;

	private List<LotteryItem> rewardContainer;

	public UIAtlas common;
	public UIAtlas head;

	public  GameObject superButton;
	public  GameObject normalButton;
	public float VertixGap = 100;
	public float HorizonGap = 100;
	public float acce = 0.01f;

	private Vector3 itemPosition;
	private Vector3 itemScale;

    /// <summary>
    /// Starts true, so retries are blocked until the first reveal finishes.
    /// </summary>
    private bool isClick = true;

    public float TimeStartGap = 0.3f;
    private void Awake()
    {
        instance = this;
    }

    public void Refresh(List<ItemUI> reward)
    {
        rewardContainer = new List<LotteryItem>();
        rewardItems = reward;
        if (rewardItems.Count > 1)
        {
            isSuper = true;
        }
        else
        { 
            isSuper = false;
        }

        superButton.SetActive(isSuper);
        normalButton.SetActive(!isSuper);

        ShowReward();
        // Items are granted here regardless of the animation, so closing early still keeps them.
        AddReward(rewardItems);
    }

	private void AddReward(List<ItemUI> rewards)
	{
        string addedRewardText = "";
        for (int i = 0; i < rewards.Count; i++)
        {
        	Item item = DataItemCenter.GetItem (rewards[i].itemId);
            // Fragment items are also recorded as new fragments.
            if (DataItemCenter.CheckItemTag(item.itemId, "fragment"))//**碎片判断
            {
                UILocalData.SetNewFragment(item.itemId, rewards[i].count);
            }
            ItemManager.instance.AddItem(rewards[i].itemId, rewards[i].count);
            addedRewardText += item.name + "+" + rewards[i].count + "\n";
        }
	}

    private void ShowReward() {
        if (!isSuper)
        {
            GameObject obj = GameObject.Instantiate(itemPrefab, rewardParent.position, Quaternion.identity) as GameObject;
            obj.transform.parent = rewardParent;
            obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            obj.name = "reward";
            LotteryItem item = obj.GetComponent<LotteryItem>();
            rewardContainer.Add(item);
            item.InitItem(rewardItems[0]);
            // Grows from 0.1 to 2.5 over half a second; ShowClick unlocks retry after the same 0.5
            // s.
            TweenScale.Begin(obj, 0.5f, new Vector3(2.5f, 2.5f, 2.5f));
            // Started by name, so the string must match the coroutine method.
            StartCoroutine("ShowClick");
        }else{
        StartCoroutine("ShowRewardList");
        }
        LotteryView.instance.Refresh();
    }

    private IEnumerator ShowClick()
    {
        yield return new WaitForSeconds(0.5f);
        isClick = false;
    }

    private IEnumerator ShowRewardList()
    {

        for (int i = 0; i < rewardItems.Count; i++)
        {
            ShowRewardItem(rewardItems[i], i);
            // Gaps shrink by acce per item: with 0.3 and 0.01, item 0 waits 0.3 s and item 9 waits
            // 0.21 s.
            yield return new WaitForSeconds(TimeStartGap - (acce * i));
        }
        isClick = false;
    }
    void ShowRewardItem(ItemUI item, int i)
    {
        if (isSuper)
        {
            // Five columns centred on zero, with rows half a gap above and below: with gaps of
            // 100, i = 7 lands at x = 0, y = -50, and i = 2 at x = 0, y = 50.
            itemPosition = new Vector3((i % 5 - 2) * HorizonGap, (0.5f - i / 5) * VertixGap, 0);
            itemScale = Vector3.one;
        }else{
        itemPosition = Vector3.zero;
        itemScale = new Vector3(2, 2, 2);
        }
        GameObject obj = GameObject.Instantiate(itemPrefab, rewardParent.position, Quaternion.identity) as GameObject;
        obj.transform.parent = rewardParent;
        obj.transform.localPosition = itemPosition;
        obj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        obj.name = "reward";
        LotteryItem item1 = obj.GetComponent<LotteryItem>();
        rewardContainer.Add(item1);
        item1.InitItem(item);
        TweenScale.Begin(obj, 0.5f, itemScale);
    }

    public void OnClose() {
        // Refreshes the wheel badges after AddReward's grants.
        LotteryView.instance.Refresh();
		UIManager.CloseView (Name);
	}

    /// <summary>
    /// 重试，
    /// </summary>
    public void Retry()
    {
        if (isClick) { return; }
        isClick = true;
		HideReward ();
		OnClose ();
        // The spin handler may open this view again through its purchase result.
        if (isSuper)
        {
            LotteryView.instance.OnSuperClick();
        }
        else
        {
            LotteryView.instance.OnNormalClick();
        }
	}

    /// <summary>
    /// 针对超级转盘的重试
    /// </summary>
    public void RetrySuper()
    {
        if (isClick) { return; }
        isClick = true;
        HideReward();
        OnClose();
        LotteryView.instance.OnSuperClick();
    }

    private void HideReward()
    {
        for (int i = 0; i < rewardContainer.Count; i++)
        {
            Destroy(rewardContainer[i]);
        }
        // Refresh creates a new list for the next result.
        rewardContainer = null;
    }
	protected override void OnBack() {
		OnClose();
	}
}

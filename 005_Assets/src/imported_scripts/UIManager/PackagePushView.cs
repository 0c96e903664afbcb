/*
 * Shows a prompt for one PackagePushType with a fixed message and, on confirm, runs the matching
 * action. Show stores the type and item id that OnConfirmClick and OnClose later read, so it must
 * run first. Energy and time prompts start an SDK purchase and report to the game through
 * PortMgr.portGame.LevelEndBuy, and role prompts grant the stored item and equip it. Every confirm
 * path except a successful energy or time buy ends in OnClose, which does type-specific exit work
 * before closing the view.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PackagePushView : BaseTweenView
{
    public const string Name = "PackagePushView";
    public static PackagePushView instance;
    /// <summary>
    /// Blocks repeated confirms; only DealEnergyResult clears it, because the other actions close
    /// the view.
    /// </summary>
    private bool isClick;
    private PackagePushType m_pushType;
    public UISprite content;
    public UILabel tipContent;
    public string physicSpriteName;
    public string roleSpriteName;
    public string skateBoardSpriteName;
    private int m_itemId;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Forwards to the static instance, which is not necessarily this object.
    /// </summary>
    public void Refresh(PackagePushType pushType, int itemid = 0)
    {
        instance.Show(pushType, itemid);
    }

    public void Show(PackagePushType pushType, int itemid)
    {   
        m_pushType = pushType;
        this.m_itemId = itemid;
        switch (pushType)
        {
            case PackagePushType.star:
                this.tipContent.text = "星星数量不足，是否立即解锁";
                break;

            case PackagePushType.role:
                this.tipContent.text = "还未拥有角色，是否立即获取？";
                break;

            case PackagePushType.skateBoard:
                this.tipContent.text = "本关建议使用B级滑板是否立即获取";
                break;

            case PackagePushType.physic:
                this.tipContent.text = "体力不足，是否立即补充？";
                break;
            case PackagePushType.time:
                {
                    this.tipContent.text = "就快获得三星了，立刻补满时间继续前进吧！";
                    break;
                }
            case PackagePushType.energy:
                {
                    this.tipContent.text = "就快获得三星了，立刻补满能量继续前进吧！";
                    break;
                }

            default:
                Debug.LogError("type is out of range");
                break;
        }
    }

    /// <summary>
    /// Role prompts close the level view with the Start type; energy and time prompts report
    /// LevelEndBuy(false, 0) as a declined buy.
    /// </summary>
    public void OnClose()
    {
        if (m_pushType == PackagePushType.role)
        {
            LevelView.instance.CloseView(LevelViewClickType.Start);
        }
        else if (this.m_pushType == PackagePushType.energy || this.m_pushType == PackagePushType.time)
        {
            PortMgr.portGame.LevelEndBuy(false, 0);
        }
        UIManager.CloseView("PackagePushView");
    }

    public void OnConfirmClick()
    {
        if (this.isClick)
        {
            return;
        }
        this.isClick = true;
        Debug.Log("confirm Click");
        switch (this.m_pushType)
        {
            case PackagePushType.star:
                DealStar();
                break;

            case PackagePushType.role:
                DealRole();
                break;

            case PackagePushType.skateBoard:
                DealSkateBoard();
                break;

            case PackagePushType.physic:
                DealPhysic();
                break;

            case PackagePushType.energy:
            case PackagePushType.time:
                DealEnergy();
                break;

            default:
                Debug.LogError("type is out of range");
                break;
        }
    }

    /// <summary>
    /// Energy buys item 820 in a pack of 20 and time buys 808 in a pack of 10. The price is taken
    /// from the first prop buy entry whose count matches, or stays 0 if none does.
    /// </summary>
    private void DealEnergy()
    {
        int count;
        int id;
        if (m_pushType == PackagePushType.energy)
        {
            id = 820;
            count = 20;
        }
        else
        {
            id = 808;
            count = 10;
        }
        DataPropBuyVO[] propBuyLevelList = DataCenter.GetPropBuyLevelList(id);
        int price = 0;
        int length = propBuyLevelList.Length;
        for (int i = 0; i < length; i++)
        {
            if (propBuyLevelList[i].count == count)
            {
                price = propBuyLevelList[i].price;
                break;
            }
        }
        
        SDKBuy.instance.ItemBuy(id, count, price, new SDKBuyHandle(DealEnergyResult), PayPos.PosInBuyTimeEnergyUI);
    }

    /// <summary>
    /// On failure only the click gate reopens and the prompt stays up for a retry; success adds one
    /// GAME_STAR, reports LevelEndBuy(true, 999) and closes the view.
    /// </summary>
    private void DealEnergyResult(bool isSuccess)
    {
        this.isClick = false;
        if (isSuccess)
        {
            GameDataManager.addVal(G_DataType.GAME_STAR, 1);
            PortMgr.portGame.LevelEndBuy(true, 999);
            UIManager.CloseView("PackagePushView");
            return;
        }
    }

    private void DealStar()
    {
        this.HideTween();
        this.OnClose();
    }

    /// <summary>
    /// Grants one of the stored item and, by tag, makes it the current role or snowboard; an id
    /// with neither tag is granted but not equipped.
    /// </summary>
    private void DealRole()
    {
        int id = this.m_itemId;
        ItemManager.instance.AddItem(id, 1);
        if (DataItemCenter.CheckItemTag(id, "avatar"))
        {
            GameDataManager.setVal(G_DataType.CURRENT_ROLE, (float)id);
        }
        else if (DataItemCenter.CheckItemTag(id, "snowboard"))
        {
            GameDataManager.setVal(G_DataType.CURRENT_SNOWBOARD, (float)id);
        }
        this.OnClose();
    }

    /// <summary>
    /// Closes the prompt first, then leaves the level for the menu.
    /// </summary>
    private void DealSkateBoard()
    {
        this.OnClose();
        Loader.GotoMenu();
    }

    private void DealPhysic()
    {
        this.HideTween();
        this.OnClose();
    }

    protected override void OnBack()
    {
        this.OnClose();
    }
}

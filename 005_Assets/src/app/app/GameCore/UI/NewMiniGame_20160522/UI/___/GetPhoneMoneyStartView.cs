/*
 * Pre-level screen. Start zeroes item 815, the count that GetPhoneMoneyEndView displays. Its
 * buttons start the level, open the wheel panel, open OneKeyView for a suggested upgrade, or go
 * back. CheckClickType admits only the first click until ResetClickType is called. Starting the
 * level resolves any pending random picks for player, snowboard and weapon, then sets the first
 * activity level as current before loading the game.
 */
using MiniGame;
using UnityEngine;

/// <summary>
/// Holds the button pressed first; NONE means no action has been taken yet.
/// </summary>
public enum GetPhoneMoneyStartClickType
{
    NONE,
    ZHUAN_PAN,
    SHENG_JI,
    INGAME,
    BACK
}

public class GetPhoneMoneyStartView : BaseTweenView
{

    public static GetPhoneMoneyStartView instance;

    public Transform selfTrans;

    public GameObject upLevelButton;

    int pushId;

    public bool isEvoLution = false;

    public GetPhoneMoneyStartClickType clickType = GetPhoneMoneyStartClickType.NONE;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        DataItemCenter.SetItemCount(815, 0);
    }

    public void HideView()
    {
        selfTrans.gameObject.SetActive(false);
    }

    public void ShowView()
    {

        GetPushButtonMessage();
        if (pushId == 0)
        {
            // upLevelButton is only ever deactivated in this class, so once hidden it stays
            // hidden.
            upLevelButton.SetActive(false);
        }

        selfTrans.gameObject.SetActive(true);
    }


    public void OnClickLevelInPhoneMoneyGame()
    {
        if (CheckClickType( GetPhoneMoneyStartClickType.INGAME) == false)
            return;

        PortMgr.portSound.PlayGui(SndIdMenu.GUI_GAME_START);
        // Each random flag is cleared before its Select call, so each pick happens once.
        if (UILocalData.randomRole)
        {
            UILocalData.randomRole = false;
            PortMgr.portGame.SelectPlayer(true);
        }
        if (UILocalData.randomSnowboard)
        {
            UILocalData.randomSnowboard = false;
            PortMgr.portGame.SelectSnowboard(true);
        }
        if (UILocalData.randomWeapon)
        {
            UILocalData.randomWeapon = false;
            PortMgr.portGame.SelectWeapon(true);
        }

        // Reads the first entry of dataLevelActivityList, which must be non-empty.
        PortMgr.portGame.SetCurrLevel(LevelGameType.LevelGameTypeEvent, DataCenter.dataLevelActivityList[0].levelId);
        Loader.GotoGame();


    }

    /// <summary>
    /// Calls the Select method matching the item's tag; a result of 0 (no matching tag) does
    /// nothing.
    /// </summary>
    void CheckItem(int _itemId)
    {
        switch (CheckItemFunc(_itemId))
        {
            case 1:
                PortMgr.portGame.SelectPlayer(true);

                break;

            case 2:
                PortMgr.portGame.SelectSnowboard(true);

                break;

            case 3:
                PortMgr.portGame.SelectWeapon(true);

                break;
        }
    }

    /// <summary>
    /// Tags are tested in the order avatar, snowboard, weapon, so an item with several tags takes
    /// the first match.
    /// </summary>
    int CheckItemFunc(int _itemId)
    {
        if (DataItemCenter.CheckItemTag(_itemId, "avatar"))
        {
            return 1;
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
        {
            return 2;
        }
        else if (DataItemCenter.CheckItemTag(_itemId, "weapon"))
        {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// If ActiveEnterView exists, its click latch is reset and it is shown. Otherwise, if LevelView
    /// exists, only its latch is reset. This view closes in every case, including when neither
    /// exists.
    /// </summary>
    public void OnClickEnd()
    {
        if (CheckClickType(GetPhoneMoneyStartClickType.BACK) == false)
            return;


        if (ActiveEnterView.instance != null)
        {
            ActiveEnterView.instance.clickType = ActiveEnterViewClickType.NONE;
            ActiveEnterView.instance.ShowView();
        }
        else if (LevelView.instance != null)
        {
            LevelView.instance.clickType = LevelViewClickType.None;

        }

        UIManager.CloseView("GetPhoneMoneyStartView");
    }

    public void OnClick_ZhuanPan()
    {
        if (CheckClickType(GetPhoneMoneyStartClickType.ZHUAN_PAN) == false)
            return;

        HideView();

        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.HuaFeiSai, 100);
    }

    /// <summary>
    /// Same selection as in GetPhoneMoneyEndView: the first owned item below level 5 among avatar,
    /// snowboard and weapon, then a weapon below class level 2 for evolution, otherwise 0.
    /// </summary>
    void GetPushButtonMessage()
    {
        int avatar = GameDataManager.getVali(G_DataType.LEVEL_MAIN_PLAYER, false);
        int snowboard = GameDataManager.getVali(G_DataType.LEVEL_MAIN_SNOWBOARD, false);
        isEvoLution = false;


        Item avatarItem = DataItemCenter.GetItem(avatar);
        if (avatarItem.Level < 5 && DataItemCenter.GetItemCount(avatar) > 0)
        {
            pushId = avatar;
        }
        else
        {
            Item snowboardItem = DataItemCenter.GetItem(snowboard);
            if (snowboardItem.Level < 5 && DataItemCenter.GetItemCount(snowboard) > 0)
            {
                pushId = snowboard;
            }
            else
            {
                int _weaponId = GameDataManager.getVali(G_DataType.LEVEL_MAIN_MAIN_WEAPON_NEW, false);

                if (_weaponId == 0 || DataItemCenter.GetItemCount(_weaponId) <= 0)
                {
                    pushId = 0;
                }
                else
                {
                    Item weaponItem = DataItemCenter.GetItem(_weaponId);
                    if (weaponItem.Level < 5 && DataItemCenter.GetItemCount(_weaponId) > 0)
                    {
                        pushId = _weaponId;
                    }
                    else if (DataCenter.GetDataWeapon(_weaponId).classLevel < 2 && DataItemCenter.GetItemCount(_weaponId) > 0)
                    {
                        pushId = _weaponId;
                        isEvoLution = true;
                    }
                    else
                        pushId = 0;
                }
            }
        }
    }

    public void OnClickUpLevel()
    {
        if (CheckClickType(GetPhoneMoneyStartClickType.SHENG_JI) == false)
            return;

        // OneKeyView is initialised right after it is opened, and this view is hidden rather than
        // closed.
        UIManager.OpenView("OneKeyView", "None");
        OneKeyView.instance.isActiveView = true;
        OneKeyView.instance.initView(pushId, true);
        HideView();
    }

    /// <summary>
    /// Recomputes the suggestion whenever the view is enabled, so the upgrade button's state
    /// follows the current equipment.
    /// </summary>
    void OnEnable()
    {
        GetPushButtonMessage();
        if (pushId == 0)
        {
            upLevelButton.SetActive(false);
        }
    }

    /// <summary>
    /// The first caller claims the slot and gets true; later calls, including other buttons, get
    /// false until ResetClickType.
    /// </summary>
    public bool CheckClickType(GetPhoneMoneyStartClickType _clickType)
    {
        if (clickType == GetPhoneMoneyStartClickType.NONE)
        {
            clickType = _clickType;
            return true;
        }
        return false;
    }

    public void ResetClickType()
    {
        clickType = GetPhoneMoneyStartClickType.NONE;
    }
}

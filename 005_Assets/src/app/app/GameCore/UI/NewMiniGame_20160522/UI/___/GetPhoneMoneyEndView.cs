/*
 * Post-level screen. On Start it shows the count of item 815 through a format string, starts the
 * chest tween, and saves the level score and stars to game data before sending a play log. Its
 * buttons go to the menu, open the wheel panel, or open OneKeyView for a suggested upgrade item.
 * Each button passes through CheckClickType, so only the first click acts until ResetClickType is
 * called. GetPushButtonMessage picks the suggested item on enable and in ShowView; a pushId of 0
 * hides the upgrade button.
 */
using HuaXue.UI;
using MiniGame;
using UnityEngine;

/// <summary>
/// Holds the button pressed first; NONE means no action has been taken yet.
/// </summary>
public enum GetPhoneMoneyEndClickType
{
    NONE,
    ZHUAN_PAN,
    SHENG_JI,
    GO_TO_MENU
}

public class GetPhoneMoneyEndView : BaseTweenView
{

    public static GetPhoneMoneyEndView instance;

    public Transform selfTrans;

    public UILabel phoneMoneyLable;
    public string phoneMoneyLableTxt;

    public GameObject upLevelButton;


    int pushId;
    /// <summary>
    /// Cached by SetPhoneMoneyNumber and reused by the popup label and the alert text.
    /// </summary>
    int phoneMoneyCount = 0;

    public GameObject chestZHE_ZHAO;

    public GameObject chest;
    public TweenPosition chestTWP;
    public EndVChestItem chestItem;

    public GameObject phoneMoneyObj;
    public UILabel phoneMoneyObjLable;

    /// <summary>
    /// True only when pushId is a weapon chosen for its class level rather than its item level.
    /// </summary>
    public bool isEvoLution = false;

    public GetPhoneMoneyEndClickType clickType = GetPhoneMoneyEndClickType.NONE;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RefeshPanel();

        ChestStart();


        GameDataManager.setVal(G_DataType.LEVEL_WIN_SCORE, PortMgr.portGame.LevelGetScore());
        GameDataManager.setVal(G_DataType.LEVEL_WIN_STARS, PortMgr.portGame.GetLevelFlags().starCount);
        AldeniaManager.instance.logSender.sendPlayLog(true);
    }

    public void HideView()
    {
        selfTrans.gameObject.SetActive(false);
    }

    public void ShowView()
    {
        GetPushButtonMessage();
        // upLevelButton is only ever deactivated in this class, so once hidden it stays hidden for
        // this instance.
        if (pushId == 0)
        {
            upLevelButton.SetActive(false);
        }

        selfTrans.gameObject.SetActive(true);
    }

    public void RefeshPanel()
    {
        int getPhoneMoney = DataItemCenter.GetItemCount(815);
        SetPhoneMoneyNumber(getPhoneMoney);
    }

    void SetPhoneMoneyNumber(int _count)
    {
        phoneMoneyCount = _count;

        // The count fills the {0} placeholder of phoneMoneyLableTxt.
        string phHe = string.Format(phoneMoneyLableTxt, _count);

        phoneMoneyLable.text = phHe;
    }

    public void OnClickEnd()
    {
        if (CheckClickType(GetPhoneMoneyEndClickType.GO_TO_MENU) == false)
            return;

        Loader.GotoMenu();
    }

    public void OnClick_ZhuanPan()
    {
        if (CheckClickType(GetPhoneMoneyEndClickType.ZHUAN_PAN) == false)
            return;

        HideView();

        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.HuaFeiSai, 100);
    }

    /// <summary>
    /// Picks the first owned item still below level 5, checking the equipped avatar, then the
    /// snowboard, then the weapon. Failing that, an owned weapon below class level 2 is picked and
    /// marked for evolution; otherwise 0. For example, a level-5 avatar and an owned level-3
    /// snowboard give the snowboard.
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

                // An id of 0 or an unowned weapon ends the search before the weapon's item or
                // weapon data is looked up.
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
        if (CheckClickType(GetPhoneMoneyEndClickType.SHENG_JI) == false)
            return;

        // OneKeyView is initialised right after it is opened, and this view is hidden rather than
        // closed.
        UIManager.OpenView("OneKeyView", "None");
        OneKeyView.instance.isActiveView = true;
        OneKeyView.instance.initView(pushId, true);
        HideView();
    }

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
    public bool CheckClickType(GetPhoneMoneyEndClickType _clickType)
    {
        if (clickType == GetPhoneMoneyEndClickType.NONE)
        {
            clickType = _clickType;
            return true;
        }
        return false;
    }

    public void ResetClickType()
    {
        clickType = GetPhoneMoneyEndClickType.NONE;
    }

    #region 关卡结束宝箱奖励

    /// <summary>
    /// Shows the mask if one is assigned, shows the chest, then replays its position tween from the
    /// start.
    /// </summary>
    public void ChestStart()
    {
        if (chestZHE_ZHAO != null)
            chestZHE_ZHAO.SetActive(true);

        ShowChest();
        ChestMove();
    }

    void ShowChest()
    {
        chest.SetActive(true);
    }

    void ChestMove()
    {
        chestTWP.ResetToBeginning();
        chestTWP.PlayForward();
    }



    public void ChestDown()
    {
        chestItem.SetChestDown();
    }

    public void OpenChest()
    {
        chestItem.PlayOpenChest();
    }

    void HideChest()
    {
        chest.SetActive(false);
    }

    #endregion


    #region 话费得到界面

    public void ShowPhoneMoneyObj()
    {
        phoneMoneyObjLable.text = phoneMoneyCount + "";
        phoneMoneyObj.SetActive(true);
    }

    void HidePhoneMoneyObj()
    {
        phoneMoneyObj.SetActive(false);
    }

    /// <summary>
    /// Shows the amount as an alert, hides the popup and shows the main panel again.
    /// </summary>
    public void OnClickGetPhoneMoney()
    {
        string phoneMoneySpriteStr = "恭喜获得话费×" + phoneMoneyCount ;

        UIManager.ShowAlert(phoneMoneySpriteStr);

        HidePhoneMoneyObj();

        selfTrans.gameObject.SetActive(true);
    }

    #endregion
}

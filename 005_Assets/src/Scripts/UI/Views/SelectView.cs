/*
 * Drives the character-select screen, where the player browses and equips a role, a snowboard and
 * a weapon on three tabs (panelIndex 1, 2 and 3). Each choice is mirrored on the 3D model through
 * PortMgr.portGame and saved in GameDataManager. Switching tabs clears and rebuilds the item list
 * from DataCenter, centres the chosen item with tweens and positions the page dots; arrow buttons
 * and horizontal swipes step through items by their order field. A shared clickType lock lets only
 * one purchase, upgrade, shop or navigation action start at a time, and the purchase callbacks
 * release it. A timer in Update offers a one-key bundle of the two items linked to the current
 * one, and a successful bundle purchase flies icons to the other tabs and marks them with tips
 * through UILocalData.
 */
using System.Collections.Generic;
using UnityEngine;
using HuaXue.Common;
using System;
using Howin;
using HuaXue.UI;
using GameUtil;
using HuaXue.Utils;

public class SelectView : BaseTweenView {
    /// <summary>
    /// The static EquipChooseItem methods act on this instance, so only one SelectView can be live
    /// at a time.
    /// </summary>
    public static SelectView instance;

    /// <summary>
    /// Single-action lock. Each click handler returns while this is not None and sets its own value
    /// before acting. onBuy and OnBuyOneKeyBuy set it back to None, and Update skips swipes and the
    /// one-key timer while it is set.
    /// </summary>
    public SelectViewClickType clickType = SelectViewClickType.None;

    /// <summary>
    /// Index i is the highlighted look of tab i, counted from zero (tab = panelIndex - 1);
    /// SetSelectTab shows only the chosen one.
    /// </summary>
    public GameObject[] selectTabSelectList;

    /// <summary>
    /// Clickable button of each tab, counted from zero; SetSelectTab shows every tab's button
    /// except the chosen one.
    /// </summary>
    public GameObject[] selectTabBtnList;
    /// <summary>
    /// The two icons on the one-key bundle button: [0] is drawn left and [1] right. GetAllKeySprite
    /// clones their parents to fly to the other tabs, so this array must not be longer than the
    /// number of other tabs.
    /// </summary>
    public UISprite[] oneKeyActiveSprite;

    public Vector3[] oneKeyActiveLocalPoses;

    public GameObject scrollView;

    public float itemHeight = 160;

    /// <summary>
    /// Horizontal distance between item slots. New items start at x = itemWidth * order, and
    /// ShowInMiddle moves them to a slot relative to the centred item.
    /// </summary>
    public float itemWidth = 110;

    public GameObject selectItemHeroPrefab;

    public GameObject selectItemBoardPrefab;

    public GameObject selectItemWeaponPrefab;

    /// <summary>
    /// Item objects of the shown tab only, each named by its data order. ClearListItem empties it
    /// on every tab switch so that the show methods create the prefab type of the new tab;
    /// afterwards they reuse entries by list position.
    /// </summary>
    public List<GameObject> itemList = new List<GameObject>();

    public UINum money;

    public UINum diamond;

    public string[] levelRoleWord;

    public string[] levelSkiBoardWord;

    public float scaleBig;

    /// <summary>
    /// 1 is role, 2 snowboard, 3 weapon; personalId and the GetToBuyView type in OnClickStart use
    /// the same numbering.
    /// </summary>
    [HideInInspector]
    public int panelIndex = 1;
    /// <summary>
    /// Tab shown before the latest OnClickSelectTab, used to pick the model transition; it is 0 on
    /// the first switch made in Start.
    /// </summary>
    private int prepanelIndex = 0;
    [HideInInspector]
    public int preInd = -1;
    [HideInInspector]
    public int prePanel = -1;

    /// <summary>
    /// Id of the item chosen on the shown tab. For weapons a stored 0 means none, and several
    /// methods replace it with 1100 before lookups.
    /// </summary>
    public int m_indexID;

    public int chooseSnowBoardId = 0;

    /// <summary>
    /// One dot per data entry, laid out by ChooseButtonArray. Element 0 is the template cloned when
    /// more dots are needed, so the list must never become empty.
    /// </summary>
    public List<GameObject> m_choosePointBackgoundList;

    public GameObject m_choosePoint;

    /// <summary>
    /// Target position of the selected-dot marker, set in ShowChooseButton and reapplied every
    /// frame in OnUpdate.
    /// </summary>
    private Vector3 m_choosePointPosition;

    public SelectShowItem selectShowItem;

    /// <summary>
    /// Number of visible slots. ShowInMiddle uses showNum / 2 in integer division as the centre
    /// slot, so 5 gives slot 2.
    /// </summary>
    public int showNum = 5;

    /// <summary>
    /// Scale tweened onto every item that is not centred; bigCoefficient is the scale of the
    /// centred one.
    /// </summary>
    public float smallCoefficient = 0.6f;

    public float bigCoefficient = 0.8f;

    public float duration = 0.3f;

    /// <summary>
    /// Extra x offset that pushes the two direct neighbours of the centred item outward: minus this
    /// on the left, plus this on the right.
    /// </summary>
    public float adustCoefficient = 10;
    /// <summary>
    /// Length of the bar that DoShowStick divides into equal parts with separator lines.
    /// </summary>
    public float barMaxLength = 1;
    [HideInInspector]
    public List<GameObject> separateLineList = new List<GameObject>();


    public UISprite m_GradeNum;
    public UISprite m_BuyGrade;
    public UISprite m_CoinAndDiamond;
    public UINum m_CoinAndDiamondNum;
    public UISprite fragmentSprite;

    public UILabel fragmentLable;
    public UILabel rmbLable;
    public UILabel buyRmbLable;

    /// <summary>
    /// Arguments of the last GreenButtonDataRefresh call, kept on the view.
    /// </summary>
    int greenButtonLevel;
    PayConfigItem greenButtonPcf;
    int greenItemCount;

    /// <summary>
    /// Swipe state. mouse is the touch start point and stays zero while no finger is down; mouseUp
    /// is the reference axis; angleValue is the dot-product limit that keeps a swipe roughly
    /// horizontal; length is the minimum x travel in pixels; active blocks further swipes until
    /// every finger lifts.
    /// </summary>
    Vector2 mouse = Vector2.zero;
    Vector2 mouseUp = Vector2.up;
    float angleValue = 0.6f;
    float length = 20;
    bool active = true;

    /// <summary>
    /// When true, OnClickStart and OnClickLevelActivity skip the ownership check on the current
    /// role, snowboard and weapon.
    /// </summary>
    public bool isForceInGame = false;

    private float maxMove;
    public float minMove;
    public int startButtonIndex = 0;
    /// <summary>
    /// Claims the lock as Diamond and hides the one-key particle before opening the shop on top of
    /// this view.
    /// </summary>
    public void OnClickOpenShop() {
        if (clickType != SelectViewClickType.None)
            return;
        clickType = SelectViewClickType.Diamond;
        OneKeyBuyParticle.SetActive(false);
        UIManager.OpenView("ShopView", "SelectView");
    }
    public SpringPanel m_springPanel;

    private upgradeItem curUpgradeItem;

    public GameObject separateLinePrefab;

    public GameObject startGameButton;

    public GameObject allPeoplePlayButton;

    /// <summary>
    /// Publishes the singleton and keeps the currency labels in step with item count changes.
    /// OnDestroy removes the same listener so the dispatcher stops calling a destroyed view.
    /// </summary>
    void Awake() {
        instance = this;
        GameEventDispatcher.addListener("ItemCountChangeEvent", sync_coinAndDiamond);
    }

    void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", sync_coinAndDiamond);
    }


    /// <summary>
    /// Returns the saved current id for a tab number (1 role, 2 snowboard, 3 weapon), or -1 for any
    /// other number. For a weapon stored as 0, it scans dataWeaponList from the start while entries
    /// have weaponBase 1100 and keeps the last owned id; the scan stops at the first other base,
    /// and if nothing was owned the result is 1100.
    /// </summary>
    public int GetCurId(int type) {
        switch (type) {
            case 1:
                return GameDataManager.getVali(G_DataType.CUR_ROLE);
            case 2:
                return GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD);
            case 3:
                int newCur = GameDataManager.getVali(G_DataType.CUR_WEAPON);
                // For example, if the first three entries share base 1100 and only the second is
                // owned, the second entry's id is returned.
                if (newCur == 0) {
                    var weaponarray = DataCenter.dataWeaponList.ToArray();
                    for (int i = 0; i < weaponarray.Length; i++) {
                        if (weaponarray[i].weaponBase == 1100) {
                            if (DataItemCenter.GetItemCount(weaponarray[i].id) > 0) {
                                newCur = weaponarray[i].id;
                            }
                        } else {
                            break;
                        }
                    }
                    if (newCur == 0)
                        newCur = 1100;
                }
                return newCur;
            default:
                return -1;
        }
    }

    /// <summary>
    /// The back key takes the same lock-checked path as the back button.
    /// </summary>
    protected override void OnBack() {
        OnClickBack();
    }

    /// <summary>
    /// Level of the saved current item for a tab, with a stored weapon of 0 read as 1100. An
    /// unknown tab pauses the editor through Debug.Break and returns -1.
    /// </summary>
    public int GetCurLevel(int type) {
        switch (type) {
            case 1:
                return DataItemCenter.GetItemLevel(GameDataManager.getVali(G_DataType.CUR_ROLE));
            case 2:
                return DataItemCenter.GetItemLevel(GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD));
            case 3:
                int cur = GameDataManager.getVali(G_DataType.CUR_WEAPON);
                if (cur == 0)
                    cur = 1100;
                return DataItemCenter.GetItemLevel(cur);
            default:
                Debug.Break();
                return -1;
        }

    }

    /// <summary>
    /// Owned count of the saved current item for a tab; onClickupdate uses it to choose between
    /// buying (count 0) and upgrading. A stored weapon of 0 is read as 1100, and an unknown tab
    /// gives -1.
    /// </summary>
    public int GetCurCount(int type) {
        switch (type) {
            case 1:
                return DataItemCenter.GetItemCount(GameDataManager.getVali(G_DataType.CUR_ROLE));
            case 2:
                return DataItemCenter.GetItemCount(GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD));
            case 3:
                int cur = GameDataManager.getVali(G_DataType.CUR_WEAPON);
                if (cur == 0)
                    cur = 1100;
                return DataItemCenter.GetItemCount(cur);
            default:
                return -1;
        }
    }



    /// <summary>
    /// The tab is restored from UILocalData.lastSelectPanel unless MenuGetAutoTab returns 1 to 3,
    /// which overrides it; 0 or any other value keeps the saved tab. InitRedPoint first opens tips
    /// for every marked tab, and OnClickSelectTab then clears the marker and tip of the tab it
    /// opens.
    /// </summary>
    void Start() {
        ShowTweenInvoke();
        panelIndex = UILocalData.lastSelectPanel;
        // Clears the random-pick flags each time the screen opens.
        UILocalData.randomRole = false;
        UILocalData.randomSnowboard = false;
        UILocalData.randomWeapon = false;

        switch (PortMgr.portGame.MenuGetAutoTab()) {
            case 0:
                break;
            case 1:
                panelIndex = 1;
                break;
            case 2:
                panelIndex = 2;
                break;
            case 3:
                panelIndex = 3;
                break;
        }

        InitRedPoint();

        m_indexID = GetCurId(panelIndex);
        // Resumes an unfinished try session by showing its view over this screen.
        if (TrySystem.instance.ContinueTry()) {
            UIManager.OpenView("TryAdvanceView");
        }
        // Lets each tab button show its fragment marker; the buttons are indexed by tab counted
        // from zero.
        for (int i = 0; i < chooseButton.Length; i++) {
            chooseButton[i].OpenFragment(i);
        }

        OnClickSelectTab(panelIndex);
        CheckAllPeoplePlayButton();

        sync_coinAndDiamond();
    }



    /// <summary>
    /// Shows the owned count of item 2 in money and of item 1 in diamond. The optional parameters
    /// let the method also serve as the ItemCountChangeEvent handler.
    /// </summary>
    public void sync_coinAndDiamond(object sender = null, GameEvent evt = null) {
        money.SetValue(DataItemCenter.GetItemCount(2));
        diamond.SetValue(DataItemCenter.GetItemCount(1));
    }


    /// <summary>
    /// Maps quality 0 to 4 to the sprite names for D, C, B, A and S; any other value gives an empty
    /// name.
    /// </summary>
    public static string qualityToString(int i) {
        switch (i) {
            case 0:
                return "sj-D";
            case 1:
                return "sj-C";
            case 2:
                return "sj-B";
            case 3:
                return "sj-A";
            case 4:
                return "sj-S";
            default:
                return "";
        }
    }

    /// <summary>
    /// Reapplies the dot marker position every frame, so moving the marker only needs
    /// m_choosePointPosition changed. Currency is also refreshed every frame, on top of the event
    /// handler.
    /// </summary>
    protected override void OnUpdate() {
        base.OnUpdate();

        m_choosePoint.transform.localPosition = m_choosePointPosition;

        sync_coinAndDiamond();

    }

    protected override void ShowTweenStart() {
        base.ShowTweenStart();
    }

    protected override void ShowTweenEnd() {
        base.ShowTweenEnd();
    }

    /// <summary>
    /// Locks as Back and tells the scene to return to the menu, then starts the hide tween and
    /// closes the view at once.
    /// </summary>
    public void OnClickBack() {
        if (clickType != SelectViewClickType.None)
            return;
        clickType = SelectViewClickType.Back;
        PortMgr.portGame.BackMenu();

        HideTween();
        UIManager.CloseView("SelectView");
    }

    /// <summary>
    /// Locks as Start and sets startButtonIndex to 0; OnClickLevelActivity uses 1. It then checks
    /// that the current role, snowboard and, when one is stored, weapon are owned before opening
    /// LevelView.
    /// </summary>
    public void OnClickStart() {
        if (clickType != SelectViewClickType.None)
            return;
        clickType = SelectViewClickType.Start;

        startButtonIndex = 0;

        // Array position plus one is the type passed to GetToBuyView: 1 role, 2 snowboard, 3
        // weapon. With no stored weapon the array has only two entries, so no weapon is checked.
        int[] checkReiezed;
        int isT = GameDataManager.getVali(G_DataType.CUR_WEAPON);
        if (isT != 0) {
            checkReiezed = new int[] { GameDataManager.getVali(G_DataType.CUR_ROLE),
                    GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD), isT };
        } else {
            checkReiezed = new int[] { GameDataManager.getVali(G_DataType.CUR_ROLE),
                    GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD) };
        }
        if (isForceInGame == false) {
            for (int i = 0; i < checkReiezed.Length; i++) {
                int checkCount = DataItemCenter.GetItemCount(checkReiezed[i]);
                // During a try session an unowned item passes only if it is the try item. In every
                // other case the first unowned item opens GetToBuyView and the start is abandoned.
                if (TrySystem.instance.ContinueTry()) {
                    if (checkCount == 0) {
                        if (TrySystem.instance.GetTryItem() != checkReiezed[i]) {
                            UIManager.OpenView("GetToBuyView", "SelectView");
                            GetToBuyView.instance.init(i + 1, checkReiezed[i]);
                            return;
                        }
                    }
                } else {
                    if (checkCount == 0) {
                        UIManager.OpenView("GetToBuyView", "SelectView");
                        GetToBuyView.instance.init(i + 1, checkReiezed[i]);
                        return;
                    }
                }
            }
        }

        // Reached when all checks passed or were skipped: opens the level picker and hides this
        // view.
        UIManager.OpenView("LevelView", "SelectView");
        HideTween();
    }

    /// <summary>
    /// Same ownership gate as OnClickStart. It claims the lock through IsNoneClick as InActive,
    /// sets startButtonIndex to 1, and opens ActiveEnterView without hiding this view.
    /// </summary>
    public void OnClickLevelActivity() {
        if (IsNoneClick(SelectViewClickType.InActive)) return;
        startButtonIndex = 1;
        int[] checkReiezed;
        int isT = GameDataManager.getVali(G_DataType.CUR_WEAPON);
        if (isT != 0) {
            checkReiezed = new int[] { GameDataManager.getVali(G_DataType.CUR_ROLE),
                    GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD), isT };
        } else {
            checkReiezed = new int[] { GameDataManager.getVali(G_DataType.CUR_ROLE),
                    GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD) };
        }
        if (isForceInGame == false) {
            for (int i = 0; i < checkReiezed.Length; i++) {
                int checkCount = DataItemCenter.GetItemCount(checkReiezed[i]);
                if (TrySystem.instance.ContinueTry()) {
                    if (checkCount == 0) {
                        if (TrySystem.instance.GetTryItem() != checkReiezed[i]) {
                            UIManager.OpenView("GetToBuyView", "SelectView");
                            GetToBuyView.instance.init(i + 1, checkReiezed[i]);
                            return;
                        }
                    }
                } else {
                    if (checkCount == 0) {
                        UIManager.OpenView("GetToBuyView", "SelectView");
                        GetToBuyView.instance.init(i + 1, checkReiezed[i]);
                        return;
                    }
                }
            }
        }
        OneKeyBuyParticle.SetActive(false);
        UIManager.OpenView("ActiveEnterView", "SelectView");
    }

    /// <summary>
    /// Switches tabs. It records the old tab, resets the model's extras, plays a transition chosen
    /// from the old and new tab, clears the pending tip of the new tab, rebuilds the item list and
    /// centres the current item. The call is ignored while isChangeClickable is false. An ind
    /// outside 1 to 3 returns after the model calls without saving lastSelectPanel, leaving
    /// m_indexID at -1.
    /// </summary>
    public void OnClickSelectTab(int ind) {
        print(isChangeClickable);
        if (!isChangeClickable) return;
        prepanelIndex = panelIndex;
        panelIndex = ind;

        m_indexID = GetCurId(ind);

        // The model is reset before the per-tab branch: the extra piece is hidden, the weapon
        // destroyed and the tab number passed on for animations.
        PortMgr.portGame.ShowPlayerDuiZhang(false);
        PortMgr.portGame.DestroyWeapon();
        PortMgr.portGame.SetPlayAnimPanelIndex(panelIndex);
        switch (ind) {
            case 1:
                // Coming from the snowboard tab, the model moves forward. Coming from the weapon
                // tab, it plays RecycleWeapon and the role's action.
                if (prepanelIndex == 2) PortMgr.portGame.MoveFront();
                else if (prepanelIndex == 3) {
                    PortMgr.portGame.SetPlayerAnim("RecycleWeapon");
                    PortMgr.portGame.SetPlayerAction(m_indexID);
                }
                if (UILocalData.curSelectViewPanel[0] != -1) {
                    chooseButton[0].CloseTip();
                    UILocalData.curSelectViewPanel[0] = -1;
                }
                chooseButton[0].CloseFragment();
                SetSelectTab(ind - 1);
                // ClearListItem must run before the show call. With itemList empty, the show
                // method instantiates this tab's prefab; items left from another tab would lack
                // this tab's component.
                ClearListItem();
                ShowLiteRole();
                // Centring uses the data order, which is also each item's name. EquipChooseItem
                // returns at once when the looked-up id equals m_indexID, and in that case only
                // the ShowChooseButton call at the end places the dot.
                ShowInMiddle(((DataEquipVO)DataCenter.GetDataRole(m_indexID)).order);
                EquipChooseItem(((DataEquipVO)DataCenter.GetDataRole(m_indexID)).id);
                // Restarts the one-key bundle countdown for the new tab.
                CheckOneKeyBuy();
                break;
            case 2:
                // Snowboard tab: clears the role action and moves the model back.
                PortMgr.portGame.SetPlayerAction(0);

                PortMgr.portGame.MoveBack();
                if (UILocalData.curSelectViewPanel[1] != -1) {
                    chooseButton[1].CloseTip();
                    UILocalData.curSelectViewPanel[1] = -1;
                }
                chooseButton[1].CloseFragment();
                SetSelectTab(ind - 1);
                ClearListItem();
                showLiteBoard();
                ShowInMiddle(((DataEquipVO)DataCenter.GetDataSnowboard(m_indexID)).order);
                EquipChooseItem(((DataEquipVO)DataCenter.GetDataSnowboard(m_indexID)).id);
                CheckOneKeyBuy();
                break;
            case 3:
                if (m_indexID == 0) {
                    var weaponarray = DataCenter.dataWeaponList.ToArray();
                    for (int i = 0; i < weaponarray.Length; i++) {
                        if (weaponarray[i].weaponBase == 1100) {
                            if (DataItemCenter.GetItemCount(weaponarray[i].id) > 0) {
                                m_indexID = weaponarray[i].id;
                            }
                        } else {
                            break;
                        }
                    }
                    if (m_indexID == 0)
                        m_indexID = 1100;
                }


                // Coming from the snowboard tab, the model moves forward; otherwise it plays
                // DigWeapon.
                if (prepanelIndex == 2) PortMgr.portGame.MoveFront();
                else PortMgr.portGame.SetPlayerAnim("DigWeapon");
                if (UILocalData.curSelectViewPanel[2] != -1) {
                    chooseButton[2].CloseTip();
                    UILocalData.curSelectViewPanel[2] = -1;
                }
                chooseButton[2].CloseFragment();
                SetSelectTab(ind - 1);
                ClearListItem();
                showLiteWeapon();
                ShowInMiddle(((DataEquipVO)DataCenter.GetDataWeapon(m_indexID)).order);
                EquipChooseItem(((DataEquipVO)DataCenter.GetDataWeapon(m_indexID)).id);
                // Puts the chosen weapon back on the model, because DestroyWeapon above removed
                // it.
                PortMgr.portGame.ResetWeapon(m_indexID);
                CheckOneKeyBuy();
                break;
            default:
                return;
        }
        // Saved so that Start reopens this tab next time.
        UILocalData.lastSelectPanel = ind;
        ShowChooseButton();
    }

    /// <summary>
    /// Creates the role items on the first call after ClearListItem, when itemList is empty, and
    /// later refreshes the existing ones by list position, which assumes dataRoleList keeps its
    /// creation order. A new item is parented to the scroll view at x = itemWidth * order with the
    /// small scale and named by its order; order 3 with itemWidth 110 gives x 330 and the name "3".
    /// </summary>
    void ShowLiteRole() {
        List<DataRoleVO> data = DataCenter.dataRoleList;
        bool isCreate = itemList.Count <= 0;
        for (int i = 0; i < data.Count; i++) {
            DataRoleVO item = data[i];
            bool isChoose = data[i].id == m_indexID;
            SelectViewItemHero go = null;
            int order = item.order;

            if (isCreate) {
                go = (Instantiate(selectItemHeroPrefab) as GameObject).GetComponent<SelectViewItemHero>();
                go.gameObject.SetActive(true);
                go.name = order.ToString();
                itemList.Add(go.gameObject);
                go.transform.parent = scrollView.transform;
                go.transform.localPosition = new Vector3(itemWidth * order, 0, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one * smallCoefficient;
            } else {
                go = itemList[i].GetComponent<SelectViewItemHero>();
            }
            // A role marked by the last one-key purchase gets its tip opened.
            if (UILocalData.curSelectViewIndex[0] != -1) {
                if (item.id == UILocalData.curSelectViewIndex[0]) {
                    go.OpenTip();
                }
            }
            go.initItem(item);
            // Shows the fragment marker if any of the role's fragments has a new count above zero;
            // OpenFragment can run once for each such fragment.
            for (int j = 0; j < item.GetFragments().Length; j++) {
                if (UILocalData.GetNewFragment(item.GetFragments()[j]) > 0) {
                    go.OpenFragment();
                }
            }
            // Highlights only the item whose id matches m_indexID.
            go.ChooseItem(isChoose);
        }
    }

    /// <summary>
    /// Snowboard counterpart of ShowLiteRole, with the same create-or-reuse rule, slot placement,
    /// tip marker from curSelectViewIndex[1] and fragment check.
    /// </summary>
    void showLiteBoard() {
        List<DataSnowboardVO> data = DataCenter.dataSnowboardList;
        bool isCreate = itemList.Count <= 0;
        for (int i = 0; i < data.Count; i++) {
            DataSnowboardVO item = data[i];
            bool isChoose = data[i].id == m_indexID;
            SelectViewItemBoard go = null;
            int order = item.order;

            if (isCreate) {
                go = (Instantiate(selectItemBoardPrefab) as GameObject).GetComponent<SelectViewItemBoard>();
                go.gameObject.SetActive(true);
                go.name = order.ToString();
                itemList.Add(go.gameObject);
                go.transform.parent = scrollView.transform;
                go.transform.localPosition = new Vector3(itemWidth * order, 0, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one * smallCoefficient;
            } else {
                go = itemList[i].GetComponent<SelectViewItemBoard>();
            }
            if (UILocalData.curSelectViewIndex[1] != -1) {
                if (item.id == UILocalData.curSelectViewIndex[1]) {
                    go.OpenTip();
                }
            }
            go.initItem(item);

            for (int j = 0; j < item.GetFragments().Length; j++) {
                if (UILocalData.GetNewFragment(item.GetFragments()[j]) > 0) {
                    go.OpenFragment();
                }
            }
            go.ChooseItem(isChoose);
        }
    }

    /// <summary>
    /// Lists weapons after SequenceWeapon has collapsed each run of same-base entries into one. If
    /// no weapon is stored, a random entry of the collapsed list is saved as current and chosen.
    /// When items are reused, itemList is indexed by k, which advances together with i.
    /// </summary>
    void showLiteWeapon() {
        int k = 0;
        List<DataWeaponVO> listWeaponSeqneunce = SequenceWeapon(DataCenter.dataWeaponList);
        if (GameDataManager.getVali(G_DataType.CUR_WEAPON) == 0) {
            int random = UnityEngine.Random.Range(0, listWeaponSeqneunce.Count);
            GameDataManager.setVal(G_DataType.CUR_WEAPON, listWeaponSeqneunce[random].id);
            m_indexID = listWeaponSeqneunce[random].id;
        }
        bool isCreate = itemList.Count <= 0;
        for (int i = 0; i < listWeaponSeqneunce.Count; i++) {
            DataWeaponVO item = listWeaponSeqneunce[i];
            int order = item.order;
            bool isChoose = listWeaponSeqneunce[i].id == m_indexID;
            SelectViewItemWeapon go = null;
            if (isCreate) {
                go = (Instantiate(selectItemWeaponPrefab) as GameObject).GetComponent<SelectViewItemWeapon>();
                go.gameObject.SetActive(true);
                go.name = order.ToString();
                itemList.Add(go.gameObject);
                go.transform.parent = scrollView.transform;
                go.transform.localPosition = new Vector3(itemWidth * order, 0, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one * smallCoefficient;
            } else {
                go = itemList[k].GetComponent<SelectViewItemWeapon>();
            }
            if (UILocalData.curSelectViewIndex[2] != -1) {
                if (item.id == UILocalData.curSelectViewIndex[2]) {
                    go.OpenTip();
                }
            }

            go.initItem(item);
            for (int j = 0; j < item.GetFragments().Length; j++) {
                if (UILocalData.GetNewFragment(item.GetFragments()[j]) > 0) {
                    go.OpenFragment();
                }
            }
            go.ChooseItem(isChoose);
            k++;
        }

    }

    /// <summary>
    /// Collapses consecutive entries that share weaponBase into one. A later entry replaces the
    /// kept one only if it is owned and its classLevel is at least the kept one's, and it takes
    /// over the kept entry's order so the slot does not move. Only neighbours are compared, so one
    /// base split by another base gives two entries. Returns null for an empty list.
    /// </summary>
    List<DataWeaponVO> SequenceWeapon(List<DataWeaponVO> _weaponList) {
        if (_weaponList.Count <= 0) return null;
        List<DataWeaponVO> tempWeaponList = new List<DataWeaponVO>();
        tempWeaponList.Add(_weaponList[0]);
        // For example, [a: base X, class 1, order 0; b: base X, class 2, owned, order 1; c: base
        // Y, order 2] gives [b with order 0, c with order 2].
        for (int i = 1; i < _weaponList.Count; i++) {
            if (_weaponList[i].weaponBase == tempWeaponList[tempWeaponList.Count - 1].weaponBase) {
                if (DataItemCenter.GetItemCount(_weaponList[i].id) > 0) {
                    if (_weaponList[i].classLevel >= tempWeaponList[tempWeaponList.Count - 1].classLevel) {
                        int tempOrder = tempWeaponList[tempWeaponList.Count - 1].order;
                        tempWeaponList.RemoveAt(tempWeaponList.Count - 1);
                        tempWeaponList.Add(_weaponList[i]);
                        // This writes order onto the data object itself, so the new order is seen
                        // by everything holding that object, including dataWeaponList.
                        tempWeaponList[tempWeaponList.Count - 1].order = tempOrder;
                    }
                }
            } else {
                tempWeaponList.Add(_weaponList[i]);
            }
        }
        return tempWeaponList;
    }

    /// <summary>
    /// Grows or shrinks the dot list to _count, cloning element 0 under the same parent or
    /// destroying dots from the end. It then centres the row on x = 0 with x = i * spacing - (count
    /// - 1) * spacing / 2; 4 dots with spacing 60 sit at -90, -30, 30 and 90.
    /// </summary>
    void ChooseButtonArray(int _count, float _spaceCount) {
        while (m_choosePointBackgoundList.Count > _count) {
            int i = m_choosePointBackgoundList.Count - 1;
            Destroy(m_choosePointBackgoundList[i]);
            m_choosePointBackgoundList.RemoveAt(i);
        }
        while (m_choosePointBackgoundList.Count < _count) {
            GameObject go = (Instantiate(m_choosePointBackgoundList[0]) as GameObject);
            go.transform.parent = m_choosePointBackgoundList[0].transform.parent;
            go.transform.localScale = Vector3.one;
            m_choosePointBackgoundList.Add(go);
        }
        for (int i = 0; i < _count; i++) {
            m_choosePointBackgoundList[i].transform.localPosition = new Vector3(i * _spaceCount - (_count - 1) * (_spaceCount / 2), 0, 0);
        }
    }

    /// <summary>
    /// Rebuilds the dots of the shown tab with spacing 60 and moves the marker target to the dot at
    /// the chosen item's order, so that order must be below the dot count. Weapons use the full
    /// dataWeaponList count, not the collapsed list.
    /// </summary>
    void ShowChooseButton() {
        switch (panelIndex) {
            case 1:
                ChooseButtonArray(DataCenter.dataRoleList.Count, 60);
                DataRoleVO dataRole = DataCenter.GetDataRole(m_indexID);
                m_choosePointPosition = m_choosePointBackgoundList[dataRole.order].transform.localPosition;
                break;
            case 2:
                ChooseButtonArray(DataCenter.dataSnowboardList.Count, 60);
                DataSnowboardVO dataSnowboardVO = DataCenter.GetDataSnowboard(m_indexID);
                m_choosePointPosition = m_choosePointBackgoundList[dataSnowboardVO.order].transform.localPosition;
                break;
            case 3:
                if (m_indexID == 0)
                    m_indexID = 1100;
                ChooseButtonArray(DataCenter.dataWeaponList.Count, 60);
                DataWeaponVO dataWeaponVO = DataCenter.GetDataWeapon(m_indexID);
                m_choosePointPosition = m_choosePointBackgoundList[dataWeaponVO.order].transform.localPosition;
                break;
            default:
                break;
        }
    }

    int getCoinAndDiamondNumj() {
        return 100;
    }

    /// <summary>
    /// Entry point for item views: forces a refresh to id only when panel is the tab now shown, and
    /// otherwise does nothing.
    /// </summary>
    public static void EquipChooseItemWhichChooseById(int panel, int id) {
        if (panel == instance.panelIndex) {
            EquipChooseItem(id, true);
        }
    }

    /// <summary>
    /// Acts on instance so that item views can call it directly. Unless forced, choosing the id
    /// already in m_indexID does nothing. For each tab it swaps the model, updates m_indexID,
    /// refreshes highlights and saves the id as the current role, snowboard or weapon; the dot
    /// marker is moved last.
    /// </summary>
    public static void EquipChooseItem(int id, bool isForceRefresh = false) {
        if (!isForceRefresh && instance.m_indexID == id) {
            return;
        }
        switch (instance.panelIndex) {
            case 1:
                PortMgr.portGame.MenuChangePlayer(id);
                instance.m_indexID = id;
                instance.ShowLiteRole();
                GameDataManager.setVal(G_DataType.CUR_ROLE, id);
                break;
            case 2:
                instance.chooseSnowBoardId = id;
                PortMgr.portGame.MenuChangeSnowboard(id);
                instance.m_indexID = id;
                instance.showLiteBoard();
                GameDataManager.setVal(G_DataType.SNOWBOARD_CUR_SNOWBOARD, id);
                break;
            case 3:
                PortMgr.portGame.ResetWeapon(id);
                instance.m_indexID = id;
                instance.showLiteWeapon();
                GameDataManager.setVal(G_DataType.CUR_WEAPON, id);
                break;
            default:
                break;
        }
        instance.ShowChooseButton();
    }

    /// <summary>
    /// Sets up the buy/upgrade button for the shown item. With a count of 0 it shows a purchase
    /// button whose layout depends on the real-money price. A money-priced item shows the price
    /// label, with the button at x 2. Otherwise the button moves to x 80, and when a fragment price
    /// is set a caption shows the price of charge item 28.
    /// </summary>
    public void GreenButtonDataRefresh(int _level, PayConfigItem pcf, int _itemCount) {
        greenButtonLevel = _level;
        greenButtonPcf = pcf;
        greenItemCount = _itemCount;
        if (_itemCount == 0) {
            if (pcf.priceInMoney == 0) {
                m_BuyGrade.transform.localPosition = new Vector3(80f, 5f, 0);
                if (pcf.priceInFragment > 0) {
                    UILocalData.SetButtonAdvanceTxt(buyRmbLable, PaymentManager.instance.getChargeItem(28).money, "购买当前碎片需要{0}元", true);
                } else {
                    UILocalData.SetButtonAdvanceTxt(buyRmbLable, 0, null, false);
                }
                UILocalData.ShowPayKind(pcf, m_CoinAndDiamond, m_CoinAndDiamondNum);
            } else {
                m_BuyGrade.transform.localPosition = new Vector3(2f, 5f, 0);
                UILocalData.ShowPayKind(pcf, m_CoinAndDiamond, rmbLable, UILocalData.rmbDscTxt, m_CoinAndDiamondNum);
                UILocalData.SetButtonAdvanceTxt(buyRmbLable, 0, null, false);
            }
            UILocalData.SetPayButton(ButtonType.购买, null, m_BuyGrade);
            m_GradeNum.gameObject.SetActive(false);
        } else {
            // For owned items, _level becomes the steps remaining to 5 and is shown as sprite
            // updateNum-N when above zero. The switch on 5 - _level recovers the original level.
            // For example, level 2 shows updateNum-3 and an upgrade button, while level 5 hides
            // the number and shows the max-level button.
            _level = 5 - _level;
            if (_level > 0) {
                m_GradeNum.gameObject.SetActive(true);
                m_GradeNum.spriteName = "updateNum-" + _level;
            } else {
                m_GradeNum.gameObject.SetActive(false);
            }

            switch (5 - _level) {
                case 1:
                case 2:
                case 3:
                case 4:
                    // Both price branches set the same layout: button at x 2, with the currency
                    // icon and number hidden.
                    if (pcf.priceInMoney == 0) {
                        m_BuyGrade.transform.localPosition = new Vector3(2f, 5f, 0);
                        m_CoinAndDiamond.gameObject.SetActive(false);
                        m_CoinAndDiamondNum.gameObject.SetActive(false);
                    } else {
                        m_BuyGrade.transform.localPosition = new Vector3(2f, 5f, 0);
                        m_CoinAndDiamond.gameObject.SetActive(false);
                        m_CoinAndDiamondNum.gameObject.SetActive(false);
                    }
                    UILocalData.ClosePayKind(m_CoinAndDiamond, m_CoinAndDiamondNum, null, rmbLable, null, null, null, null, buyRmbLable, null);

                    UILocalData.SetPayButton(ButtonType.升级, null, m_BuyGrade);
                    UILocalData.SetButtonAdvanceTxt(buyRmbLable, 0, null, false);
                    break;
                // Every other original level, 5 included, gets the max-level button with all price
                // widgets hidden.
                default:
                    UILocalData.ClosePayKind(m_CoinAndDiamond, m_CoinAndDiamondNum, null, rmbLable, null, null, null, null, buyRmbLable, null);
                    UILocalData.SetPayButton(ButtonType.已满级, null, m_BuyGrade);
                    UILocalData.SetButtonAdvanceTxt(buyRmbLable, 0, null, false);
                    m_BuyGrade.transform.localPosition = new Vector3(2f, 5f, 0);
                    m_CoinAndDiamond.gameObject.SetActive(false);
                    m_CoinAndDiamondNum.gameObject.SetActive(false);
                    break;
            }
        }

    }

    /// <summary>
    /// SDKBuy callback for the single-item purchase started in onClickupdate. On success it grants
    /// the item saved as current for this tab by setting its count to 1, force-refreshes the equip
    /// and the bundle countdown, plays the upgrade particle, and closes TryAdvanceView if it was
    /// showing this item. The lock is released on success or failure.
    /// </summary>
    public void onBuy(bool isSuccess) {
        if (isSuccess) {
            DataItemCenter.SetItemCount(GetCurId(panelIndex), 1);
            if (panelIndex == 3 && m_indexID == 0)
                m_indexID = 1100;
            // A snowboard purchase blocks tab switching through isChangeClickable.
            if (panelIndex == 2)
                isChangeClickable = false;
            EquipChooseItem(m_indexID, true);
            CheckOneKeyBuy();
            sync_coinAndDiamond();
            UpgradeParticle.instance.ShowParticle();
            if (TryAdvanceView.instance != null && m_indexID == TryAdvanceView.instance.itemId) {
                TryAdvanceView.instance.ClosePanel();
            }
        }
        clickType = SelectViewClickType.None;
    }

    /// <summary>
    /// Buy-or-upgrade button. An unowned current item (count 0) is bought through SDKBuy at the
    /// price of its current level entry, locking as Gold until onBuy runs. An owned item opens
    /// UpgradeView for the tab and id, locking as Energy, and hides this view. A weapon id of 0 is
    /// read as 1100 in both paths.
    /// </summary>
    public void onClickupdate() {
        int curPanel = panelIndex;
        // Ownership is read from the saved selection through GetCurCount, while the price and
        // UpgradeView use m_indexID.
        if (GetCurCount(panelIndex) == 0) {
            if (IsNoneClick(SelectViewClickType.Gold)) return;
            int price = 0;
            switch (panelIndex) {
                case 1:
                    int lvl = DataItemCenter.GetItemLevel(m_indexID);
                    DataRoleLevelVO levelvo = UpgradeView.GetRoleLevel(m_indexID, lvl);
                    price = levelvo.price;
                    break;
                case 2:
                    int lvl2 = DataItemCenter.GetItemLevel(m_indexID);
                    DataSnowboardLevelVO levelvo2 = UpgradeView.GetSnowLevel(m_indexID, lvl2);
                    price = levelvo2.price;
                    break;
                case 3:
                    if (m_indexID == 0)
                        m_indexID = 1100;
                    int lvl4 = DataItemCenter.GetItemLevel(m_indexID);
                    DataWeaponLevelVO levelvo4 = UpgradeView.GetWeaponLevel(m_indexID, lvl4);
                    price = levelvo4.price;
                    break;
            }
            SDKBuy.instance.ItemBuy(m_indexID, 1, price, onBuy);
        } else {
            if (clickType != SelectViewClickType.None)
                return;
            clickType = SelectViewClickType.Energy;
            switch (curPanel) {
                case 1:
                    UIManager.OpenView("UpgradeView", "SelectView");
                    CloseMenu();
                    UpgradeView.instance.initPanel(panelIndex, m_indexID);
                    break;
                case 2:
                    UIManager.OpenView("UpgradeView", "SelectView");
                    UpgradeView.instance.initPanel(panelIndex, m_indexID);
                    CloseMenu();
                    break;
                case 3:
                    if (m_indexID == 0)
                        m_indexID = 1100;
                    UIManager.OpenView("UpgradeView", "SelectView");
                    UpgradeView.instance.initPanel(panelIndex, m_indexID);
                    CloseMenu();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Re-applies the saved selection of the shown tab to the model; the argument is not read.
    /// </summary>
    public void EquipItem(int ind) {
        if (panelIndex == 1) {
            PortMgr.portGame.MenuChangePlayer(GetCurId(1));
        } else if (panelIndex == 2) {
            PortMgr.portGame.MenuChangeSnowboard(GetCurId(2));
        } else if (panelIndex == 3) {
            PortMgr.portGame.ResetWeapon(GetCurId(3));
        }
    }

    /// <summary>
    /// Takes a tab counted from zero: only that tab's selected look stays active, and the buttons
    /// of all other tabs are shown.
    /// </summary>
    void SetSelectTab(int ind) {
        int i;

        int trueId = 0;

        for (i = 0; i < selectTabSelectList.Length; i++) {
            selectTabSelectList[i].SetActive(i == ind);
        }

        for (i = 0; i < selectTabBtnList.Length; i++) {
            selectTabBtnList[i].SetActive(i != ind);
        }
    }

    /// <summary>
    /// Destroys from the end and removes each entry at once, so itemList.Count is 0 on return even
    /// though Unity destroys the objects at the end of the frame.
    /// </summary>
    void ClearListItem() {
        for (int i = itemList.Count - 1; i >= 0; i--) {
            Destroy(itemList[i]);
            itemList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Closes TryAdvanceView first so it does not outlive this view, then plays the hide tween;
    /// HideTweenEnd closes SelectView when the tween finishes.
    /// </summary>
    protected override void HideTween() {
        if (TryAdvanceView.instance != null) {
            UIManager.CloseView("TryAdvanceView");
        }
        base.HideTween();
    }
    protected override void HideTweenEnd() {
        base.HideTweenEnd();
        UIManager.CloseView("SelectView");
    }

    /// <summary>
    /// Returns true when another action holds the lock, telling the caller to stop. Otherwise it
    /// claims the lock as type and returns false.
    /// </summary>
    private bool IsNoneClick(SelectViewClickType type) {
        if (clickType != SelectViewClickType.None) {
            return true;
        } else {
            clickType = type;
            return false;
        }
    }


    /// <summary>
    /// Refreshes the info panel, then tweens every item. The item named num scales to
    /// bigCoefficient and the others to smallCoefficient. Each item moves to slot (order - num +
    /// showNum / 2) times itemWidth, with the two neighbours nudged outward by adustCoefficient.
    /// With num 3, showNum 5, itemWidth 110 and adustCoefficient 10, order 3 goes to 220, order 2
    /// to 100 and order 4 to 340.
    /// </summary>
    public void ShowInMiddle(int num) {
        RefreshSelectShowItem();
        for (int i = 0; i < itemList.Count; i++) {
            if (itemList[i].name == num.ToString())
                TweenScale.Begin(itemList[i], duration, Vector3.one * bigCoefficient);
            else
                TweenScale.Begin(itemList[i], duration, Vector3.one * smallCoefficient);
            // Item names must parse as integers; int.Parse throws a FormatException otherwise.
            int pianyi = int.Parse(itemList[i].name) - num + showNum / 2;
            float posAdust = 0;
            int result = int.Parse(itemList[i].name) - num;
            if (result == -1) posAdust = -adustCoefficient;
            else if (result == 1) posAdust = adustCoefficient;
            TweenPosition.Begin(itemList[i], duration, new Vector3(pianyi * itemWidth + posAdust, 0, 0));
        }
    }
    public void ShowDontView() {
        UIManager.OpenView("DontOpenView", "SelectView");
    }


    /// <summary>
    /// Used when UpgradeView opens. It hides through the tween path, so TryAdvanceView also closes.
    /// </summary>
    public void CloseMenu() {
        HideTween();
    }

    /// <summary>
    /// Adds separateCount - 1 separator lines as children of parentTrans, at equal fractions of
    /// barMaxLength. With separateCount 4 and barMaxLength 1 they sit at x 0.25, 0.5 and 0.75. Each
    /// new line is appended to separateLineList.
    /// </summary>
    void DoShowStick(Transform parentTrans) {
        for (int i = 1; i < UpgradeItemMgr.instance.separateCount; i++) {
            Transform t = (Instantiate(separateLinePrefab, Vector3.zero, Quaternion.identity) as GameObject).transform;
            t.parent = parentTrans;
            t.localPosition = Vector3.zero + new Vector3(barMaxLength / UpgradeItemMgr.instance.separateCount, 0, 0) * i;
            t.localScale = Vector3.one;
            separateLineList.Add(t.gameObject);
        }
    }

    /// <summary>
    /// Steps to the previous order, wrapping around, and fires that item's own choose click, so the
    /// selection goes through the same path as a tap. With 4 items, order 0 wraps to 3. The
    /// snowboard case first blocks tab switching through isChangeClickable.
    /// </summary>
    public void OnClickLeftButton() {
        switch (panelIndex) {
            case 1:
                int curIndex1 = DataCenter.GetDataRole(m_indexID).order;
                curIndex1--;
                if (curIndex1 < 0) curIndex1 = itemList.Count - 1;
                for (int i = 0; i < itemList.Count; i++) {
                    if (itemList[i].GetComponent<SelectViewItemHero>().isOrder(curIndex1)) {
                        itemList[i].GetComponent<SelectViewItemHero>().OnClickChoose();
                        break;
                    }
                }
                break;
            case 2:
                isChangeClickable = false;
                int curIndex2 = DataCenter.GetDataSnowboard(m_indexID).order;
                curIndex2--;
                if (curIndex2 < 0) curIndex2 = itemList.Count - 1;
                for (int i = 0; i < itemList.Count; i++) {
                    if (itemList[i].GetComponent<SelectViewItemBoard>().isOrder(curIndex2)) {
                        itemList[i].GetComponent<SelectViewItemBoard>().OnClickChoose();
                        break;
                    }
                }
                break;
            case 3:
                int curIndex3 = DataCenter.GetDataWeapon(m_indexID).order;
                curIndex3--;
                if (curIndex3 < 0) curIndex3 = itemList.Count - 1;
                for (int i = 0; i < itemList.Count; i++) {
                    if (itemList[i].GetComponent<SelectViewItemWeapon>().isOrder(curIndex3)) {
                        itemList[i].GetComponent<SelectViewItemWeapon>().OnClickChoose();
                        break;
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Steps to the next order, wrapping past the last item back to 0, so with 4 items order 3 goes
    /// to 0. A stored weapon id of 0 is read as 1100 before the lookup.
    /// </summary>
    public void OnClickRightButton() {
        switch (panelIndex) {
            case 1:
                int curIndex1 = DataCenter.GetDataRole(m_indexID).order;
                curIndex1++;
                if (curIndex1 > itemList.Count - 1) curIndex1 = 0;
                for (int i = 0; i < itemList.Count; i++) {
                    if (itemList[i].GetComponent<SelectViewItemHero>().isOrder(curIndex1)) {
                        itemList[i].GetComponent<SelectViewItemHero>().OnClickChoose();
                        break;
                    }
                }
                break;
            case 2:
                isChangeClickable = false;
                int curIndex2 = DataCenter.GetDataSnowboard(m_indexID).order;
                curIndex2++;
                if (curIndex2 > itemList.Count - 1) curIndex2 = 0;
                for (int i = 0; i < itemList.Count; i++) {
                    if (itemList[i].GetComponent<SelectViewItemBoard>().isOrder(curIndex2)) {
                        itemList[i].GetComponent<SelectViewItemBoard>().OnClickChoose();
                        break;
                    }
                }
                break;
            case 3:
                if (m_indexID == 0)
                    m_indexID = 1100;
                int curIndex3 = DataCenter.GetDataWeapon(m_indexID).order;
                curIndex3++;
                if (curIndex3 > itemList.Count - 1) curIndex3 = 0;
                for (int i = 0; i < itemList.Count; i++) {
                    if (itemList[i].GetComponent<SelectViewItemWeapon>().isOrder(curIndex3)) {
                        itemList[i].GetComponent<SelectViewItemWeapon>().OnClickChoose();
                        break;
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Does nothing while any action holds the lock. Otherwise it advances the one-key timer and
    /// detects one-finger horizontal swipes.
    /// </summary>
    void Update() {
        if (clickType != SelectViewClickType.None) return;
        // Checks the time from before this frame's delta. Once the time reaches
        // timeToShowOneKeyBuy, the check runs every frame, but hasBeenShowOneKeyBuyButton allows
        // one attempt per countdown.
        CheckTimeToShowOneKeyBuy(oneKeyCurTime);
        oneKeyCurTime += Time.deltaTime;

        int count = Input.touchCount;
        // With no finger down, the start point is reset and swipes are allowed again.
        if (count == 0) {
            mouse = Vector2.zero;
            active = true;
        } else {
            if (count == 1 && active) {
                Touch touch = Input.GetTouch(0);

                // The reference point is set on Began and also on Ended or Canceled, so travel is
                // measured only in the frames between them.
                if (
                    touch.phase == TouchPhase.Began ||
                    touch.phase == TouchPhase.Ended ||
                    touch.phase == TouchPhase.Canceled
                    )
                    mouse = touch.position;

                if (mouse != Vector2.zero) {
                    var mouse1 = touch.position;
                    // The dot product with the up vector is the y part of the unit drag direction.
                    // Keeping it inside ±angleValue (0.6 by default) limits a swipe to about 37
                    // degrees from horizontal.
                    float result = Vector2.Dot(mouseUp, (mouse1 - mouse).normalized);
                    if (result > -angleValue && result < angleValue) {
                        // A finger moving left by at least length pixels shows the next item, and
                        // moving right shows the previous one. active then blocks further swipes
                        // until the finger lifts.
                        if (mouse.x - mouse1.x >= length) {
                            Debug.Log("left!!!!!" + (mouse.x - mouse1.x));
                            OnClickRightButton();
                            active = false;
                        } else if (mouse1.x - mouse.x >= length) {
                            Debug.Log("right!!!!!" + (mouse1.x - mouse.x));
                            OnClickLeftButton();
                            active = false;
                        }
                    }
                } else {
                    mouse = touch.position;
                }
            }
        }
    }

    /// <summary>
    /// Values follow the panelIndex numbering: 1 role, 2 snowboard, 3 weapon.
    /// </summary>
    enum personalId {
        NONE = 0,
        ROLE = 1,
        SNOWBOARD = 2,
        WEAPON = 3
    }

    /// <summary>
    /// Snowboard id linked in the data of the saved current role or weapon, with a stored weapon of
    /// 0 read as 1100. Any other type gives -1.
    /// </summary>
    int FindPersonalSnowBoard(personalId _type) {
        int result = -1;
        switch (_type) {
            case personalId.ROLE:
                result = DataCenter.GetDataRole(GameDataManager.getVali(G_DataType.CUR_ROLE)).snowboard;
                return result;
            case personalId.WEAPON:
                int weaponId = GameDataManager.getVali(G_DataType.CUR_WEAPON);
                if (weaponId == 0)
                    weaponId = 1100;
                result = DataCenter.GetDataWeapon(weaponId).snowboard;
                return result;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Weapon id linked in the data of the saved current role or snowboard; any other type gives
    /// -1.
    /// </summary>
    int FindPersonalWeapon(personalId _type) {
        int result = -1;
        switch (_type) {
            case personalId.ROLE:
                result = DataCenter.GetDataRole(GameDataManager.getVali(G_DataType.CUR_ROLE)).weapon;
                return result;
            case personalId.SNOWBOARD:
                result = DataCenter.GetDataSnowboard(GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD)).weapon;
                return result;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Role id linked in the data of the saved current weapon (roleId holds the weapon id, with 0
    /// read as 1100) or snowboard; any other type gives -1.
    /// </summary>
    int FindPersonalRole(personalId _type) {
        int result = -1;
        switch (_type) {
            case personalId.WEAPON:
                int roleId = GameDataManager.getVali(G_DataType.CUR_WEAPON);
                if (roleId == 0)
                    roleId = 1100;
                result = DataCenter.GetDataWeapon(roleId).role;
                return result;
            case personalId.SNOWBOARD:
                result = DataCenter.GetDataSnowboard(GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD)).role;
                return result;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Static gate for OnClickSelectTab, shared by every instance. In this view the snowboard
    /// arrows and a snowboard purchase set it to false.
    /// </summary>
    public static bool isChangeClickable = true;

    /// <summary>
    /// Seconds after the last countdown reset before the bundle offer is tried. oneKeyCurTime
    /// counts up in Update, and the three ids hold the bundle chosen at that moment, or -1 when
    /// there is none.
    /// </summary>
    public float timeToShowOneKeyBuy = 0;
    float oneKeyCurTime = 0;
    bool hasBeenShowOneKeyBuyButton = false;
    int oneKeyBuyRoleId = -1;
    int oneKeyBuyWeaponId = -1;
    int oneKeyBuySnowBoardId = -1;
    string giftTag = "";

    void CheckTimeToShowOneKeyBuy(float _curTime) {
        if (_curTime >= timeToShowOneKeyBuy) {
            CheckOneKeyBuy(true);
        }
    }

    /// <summary>
    /// Set while a bundle purchase is in flight, so repeated taps do nothing.
    /// </summary>
    private bool isPressOneKeyBuy = false;

    /// <summary>
    /// Without the flag, it hides the bundle button and restarts the countdown; tab switches and
    /// purchases call it this way. With the flag, meaning the countdown has elapsed, it runs once
    /// per countdown. For the shown tab it looks up the two items linked to the current one and
    /// stops if a link is 0 or all three items are owned. Otherwise it fills the two icons, stores
    /// the three ids and slides the button in with a price caption chosen by the role's gift tag.
    /// </summary>
    public void CheckOneKeyBuy(bool _isTimeToShow = false) {
        if (!_isTimeToShow) {
            oneKeyActiveButton.SetActive(false);
            oneKeyCurTime = 0f;
            hasBeenShowOneKeyBuyButton = false;
        } else {
            if (!oneKeyActiveButton.activeSelf && !hasBeenShowOneKeyBuyButton) {
                // Marked before the early returns, so a failed check is not retried until the next
                // reset.
                hasBeenShowOneKeyBuyButton = true;
                UISprite _leftSprite = oneKeyActiveSprite[0];
                UISprite _rightSprite = oneKeyActiveSprite[1];
                switch (panelIndex) {
                    case 1:
                        int boardId = FindPersonalSnowBoard(personalId.ROLE);
                        // A linked id of 0 hides the button and ends the check.
                        if (!CheckOneKeyActiveButtonAtive(boardId)) {
                            return;
                        }
                        int weaponId = FindPersonalWeapon(personalId.ROLE);
                        // A linked weapon of 0 is read as 1100.
                        if (weaponId == 0)
                            weaponId = 1100;
                        if (CheckIsBuyAll(boardId, weaponId, GameDataManager.getVali(G_DataType.CUR_ROLE))) {
                            return;
                        }
                        // The left icon is the linked snowboard and the right the linked weapon,
                        // matching the snowboard and weapon tabs that SetAllKeySpriteMove flies
                        // them to.
                        _leftSprite.spriteName = DataCenter.GetDataSnowboard(boardId).icon;
                        _leftSprite.transform.localPosition = new Vector3(-23.3f, 5, 0);
                        _leftSprite.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        _rightSprite.spriteName = DataCenter.GetDataWeapon(weaponId).icon;
                        _leftSprite.MakePixelPerfect();
                        _rightSprite.MakePixelPerfect();
                        oneKeyBuyRoleId = GameDataManager.getVali(G_DataType.CUR_ROLE);
                        oneKeyBuySnowBoardId = boardId;
                        oneKeyBuyWeaponId = weaponId;
                        break;
                    case 2:
                        int roleId = FindPersonalRole(personalId.SNOWBOARD);
                        if (!CheckOneKeyActiveButtonAtive(roleId)) {
                            return;
                        }
                        weaponId = FindPersonalWeapon(personalId.SNOWBOARD);
                        if (weaponId == 0)
                            weaponId = 1100;
                        if (CheckIsBuyAll(roleId, weaponId, GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD))) {
                            return;
                        }
                        // The left icon is the linked role and the right the linked weapon,
                        // matching the role and weapon tabs in SetAllKeySpriteMove.
                        _leftSprite.spriteName = DataCenter.GetDataRole(roleId).icon;
                        _leftSprite.transform.localPosition = new Vector3(-26, 6, 0);
                        _leftSprite.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        _rightSprite.spriteName = DataCenter.GetDataWeapon(weaponId).icon;
                        _leftSprite.MakePixelPerfect();
                        _rightSprite.MakePixelPerfect();
                        oneKeyBuySnowBoardId = GameDataManager.getVali(G_DataType.SNOWBOARD_CUR_SNOWBOARD);
                        oneKeyBuyRoleId = roleId;
                        oneKeyBuyWeaponId = weaponId;
                        break;
                    case 3:
                        roleId = FindPersonalRole(personalId.WEAPON);
                        if (!CheckOneKeyActiveButtonAtive(roleId)) {
                            return;
                        }
                        boardId = FindPersonalSnowBoard(personalId.WEAPON);
                        if (CheckIsBuyAll(roleId, boardId, GameDataManager.getVali(G_DataType.CUR_WEAPON))) {
                            return;
                        }
                        // The left icon is the linked role and the right the linked snowboard,
                        // matching the role and snowboard tabs. The later position and scale lines
                        // for the left icon are the ones that take effect.
                        _leftSprite.spriteName = DataCenter.GetDataRole(roleId).icon;
                        _leftSprite.transform.localPosition = new Vector3(-26f, 6f, 0f);
                        _leftSprite.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        _rightSprite.spriteName = DataCenter.GetDataSnowboard(boardId).icon;
                        _leftSprite.transform.localPosition = new Vector3(-23.3f, 5, 0);
                        _leftSprite.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        _leftSprite.MakePixelPerfect();
                        _rightSprite.MakePixelPerfect();
                        oneKeyBuyWeaponId = GameDataManager.getVali(G_DataType.CUR_WEAPON);
                        oneKeyBuyRoleId = roleId;
                        oneKeyBuySnowBoardId = boardId;
                        break;
                    default:
                        break;
                }
                // The button stays hidden while GetToBuyView or ShopView is open, but its slide
                // tween is still restarted.
                if (GetToBuyView.instance == null && ShopView.instance == null)
                    oneKeyActiveButton.SetActive(true);
                else
                    oneKeyActiveButton.SetActive(false);
                oneKeyActiveButton.GetComponent<TweenPosition>().ResetToBeginning();
                oneKeyActiveButton.GetComponent<TweenPosition>().PlayForward();
                // The caption's price comes from a charge item chosen by the role's gift tag; an
                // unknown tag leaves the caption as it was.
                giftTag = DataCenter.GetDataRole(oneKeyBuyRoleId).gift;
                switch (giftTag) {
                    case "队长套装":
                        UILocalData.SetButtonAdvanceTxt(oneKeyBuyLable, PaymentManager.instance.getChargeItem(22).money, "购买需要{0}元", true);
                        break;
                    case "小偷套装":
                        UILocalData.SetButtonAdvanceTxt(oneKeyBuyLable, PaymentManager.instance.getChargeItem(24).money, "购买需要{0}元", true);
                        break;
                    case "夏威夷套装":
                        UILocalData.SetButtonAdvanceTxt(oneKeyBuyLable, PaymentManager.instance.getChargeItem(23).money, "购买需要{0}元", true);
                        break;
                    case "斯巴达套装":
                        UILocalData.SetButtonAdvanceTxt(oneKeyBuyLable, PaymentManager.instance.getChargeItem(25).money, "购买需要{0}元", true);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns false and hides the button when the linked id is 0.
    /// </summary>
    bool CheckOneKeyActiveButtonAtive(int _id) {
        if (_id == 0) {
            oneKeyActiveButton.SetActive(false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only when all three ids have a count above zero, meaning nothing in the bundle is left
    /// to buy.
    /// </summary>
    bool CheckIsBuyAll(int _id1, int _id2, int _id3) {
        if (DataItemCenter.GetItemCount(_id1) > 0 && DataItemCenter.GetItemCount(_id2) > 0 &&
            DataItemCenter.GetItemCount(_id3) > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Buys the bundle stored by CheckOneKeyBuy. Guarded by isPressOneKeyBuy and the Gold lock, it
    /// starts the SDK purchase of the big gift that matches the stored role's gift tag, with
    /// OnBuyOneKeyBuy as the callback. An unknown tag clears isPressOneKeyBuy and starts no
    /// purchase.
    /// </summary>
    public void BuyOneKeyBuy() {
        if (isPressOneKeyBuy) return;
        if (IsNoneClick(SelectViewClickType.Gold)) return;
        isPressOneKeyBuy = true;
        giftTag = DataCenter.GetDataRole(oneKeyBuyRoleId).gift;
        switch (giftTag) {
            case "队长套装":
                SDKBuy.instance.ItemBuy(BigGift.BIG_GIFT_DUI_ZHANG, OnBuyOneKeyBuy);
                break;
            case "小偷套装":
                SDKBuy.instance.ItemBuy(BigGift.BIG_GIFT_XIAO_TOU, OnBuyOneKeyBuy);
                break;
            case "夏威夷套装":
                SDKBuy.instance.ItemBuy(BigGift.BIG_GIFT_XIA_WEI_YI, OnBuyOneKeyBuy);
                break;
            case "斯巴达套装":
                SDKBuy.instance.ItemBuy(BigGift.BIG_GIFT_SI_BA_DA, OnBuyOneKeyBuy);
                break;
            default:
                isPressOneKeyBuy = false;
                break;
        }
    }

    /// <summary>
    /// On success it grants one of each stored item, shows a summary alert, refreshes the shown
    /// list, hides the button, plays the particle and flies the icons to the other tabs. The stored
    /// ids are cleared only after GetAllKeySprite, which reads them to mark the tips. Both locks
    /// are released on success or failure.
    /// </summary>
    public void OnBuyOneKeyBuy(bool _isSucceed) {
        if (_isSucceed) {
            DataItemCenter.SetItemCount(oneKeyBuyRoleId, 1);
            DataItemCenter.SetItemCount(oneKeyBuySnowBoardId, 1);
            DataItemCenter.SetItemCount(oneKeyBuyWeaponId, 1);
            string _topText = "恭喜你获得\n" + DataItemCenter.GetItem(oneKeyBuyRoleId).name + "×" + 1 + "\n" + DataItemCenter.GetItem(oneKeyBuySnowBoardId).name + "×" + 1 + "\n" + DataItemCenter.GetItem(oneKeyBuyWeaponId).name + "×" + 1 + "\n";
            Item _item = DataItemCenter.GetItem(oneKeyBuyWeaponId);
            UIManager.instance.ShowAlertTip(_topText);
            switch (panelIndex) {
                case 1:
                    ShowLiteRole();
                    break;
                case 2:
                    showLiteBoard();
                    break;
                case 3:
                    showLiteWeapon();
                    break;
                default:
                    break;
            }
            oneKeyActiveButton.SetActive(false);
            sync_coinAndDiamond();
            UpgradeParticle.instance.ShowParticle();
            GetAllKeySprite();
            oneKeyBuyWeaponId = -1;
            oneKeyBuySnowBoardId = -1;
            oneKeyBuyRoleId = -1;
        }
        isPressOneKeyBuy = false;
        clickType = SelectViewClickType.None;
    }

    public int showAllPeopleButtonLevel = 3;

    /// <summary>
    /// Shows the all-people button only when the owned count of item 1150 reaches
    /// showAllPeopleButtonLevel, 3 by default.
    /// </summary>
    void CheckAllPeoplePlayButton() {
        if (DataItemCenter.GetItemCount(1150) < showAllPeopleButtonLevel)
            allPeoplePlayButton.gameObject.SetActive(false);
        else
            allPeoplePlayButton.gameObject.SetActive(true);
    }

    #region 一键购买motion
    /// <summary>
    /// Bundle offer button, shown by CheckOneKeyBuy and hidden on purchase or countdown reset.
    /// </summary>
    public GameObject oneKeyActiveButton;
    public GameObject OneKeyBuyParticle;
    public UILabel oneKeyBuyLable;
    public Transform allKeyInstantiateParent;
    /// <summary>
    /// One end position per tab, indexed by panelIndex - 1; its length also bounds the marker loop
    /// in GetOneKeyBuyItemId.
    /// </summary>
    public Vector3[] allKeySpriteEndPosition;
    /// <summary>
    /// Clones the parent of each bundle icon and zeroes its local position under the icon's parent,
    /// then reparents it to allKeyInstantiateParent. Unity keeps the world position when parent is
    /// assigned, so each clone starts where its icon is. The clones are then animated and the tip
    /// markers are written.
    /// </summary>
    void GetAllKeySprite() {
        List<GameObject> tempList = new List<GameObject>();
        for (int i = 0; i < oneKeyActiveSprite.Length; i++) {
            GameObject _sprite = (GameObject)Instantiate(oneKeyActiveSprite[i].transform.parent.gameObject);
            _sprite.transform.parent = oneKeyActiveSprite[i].transform.parent;
            _sprite.transform.localScale = Vector3.one;
            _sprite.transform.localPosition = Vector3.zero;
            tempList.Add(_sprite);
            _sprite.transform.parent = allKeyInstantiateParent;
        }
        SetAllKeySpriteMove(tempList);
        GetOneKeyBuyItemId();
    }
    /// <summary>
    /// Clears every tab's markers, then for each tab other than the shown one stores its tab number
    /// and the bought id of that type. InitRedPoint and the show methods read these markers to open
    /// tips, and OnClickSelectTab clears a tab's marker when it opens that tab.
    /// allKeySpriteEndPosition must not be longer than curSelectViewPanel or curSelectViewIndex.
    /// </summary>
    void GetOneKeyBuyItemId() {
        for (int i = 0; i < UILocalData.curSelectViewPanel.Length; i++) {
            UILocalData.curSelectViewPanel[i] = -1;
            UILocalData.curSelectViewIndex[i] = -1;
        }
        for (int i = 0; i < allKeySpriteEndPosition.Length; i++) {
            if ((panelIndex - 1) == i) continue;
            switch (i) {
                case 0:
                    UILocalData.curSelectViewPanel[0] = 1;
                    UILocalData.curSelectViewIndex[0] = oneKeyBuyRoleId;
                    break;
                case 1:
                    UILocalData.curSelectViewPanel[1] = 2;
                    UILocalData.curSelectViewIndex[1] = oneKeyBuySnowBoardId;
                    break;
                case 2:
                    UILocalData.curSelectViewPanel[2] = 3;
                    UILocalData.curSelectViewIndex[2] = oneKeyBuyWeaponId;
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Opens the tip on each tab button whose marker is not -1; the button index equals the marker
    /// index.
    /// </summary>
    public void InitRedPoint() {
        for (int i = 0; i < UILocalData.curSelectViewPanel.Length; i++) {
            if (UILocalData.curSelectViewPanel[i] == -1) continue;
            chooseButton[i].OpenTip();
        }
    }

    /// <summary>
    /// Tab buttons indexed by tab counted from zero, used for tips and fragment markers.
    /// </summary>
    [SerializeField]
    public IndexData[] chooseButton;
    public AnimationCurve animationCurve;
    public float moveDuation;
    /// <summary>
    /// Closes every tab tip, then pairs the i-th clone with the i-th tab other than the shown one.
    /// Each tween ends by opening that tab's tip and destroying the clone. With panelIndex 2, clone
    /// 0 flies to allKeySpriteEndPosition[0] and clone 1 to [2]. There must be at least as many
    /// other tabs as clones.
    /// </summary>
    void SetAllKeySpriteMove(List<GameObject> _obj) {
        List<Vector3> _endPositionList = new List<Vector3>();
        List<IndexData> chooseButtonList = new List<IndexData>();
        int _endPositionCount = 0;
        for (int i = 0; i < allKeySpriteEndPosition.Length; i++) {
            chooseButton[i].CloseTip();
            if ((panelIndex - 1) == i) continue;
            _endPositionList.Add(allKeySpriteEndPosition[i]);
            chooseButtonList.Add(chooseButton[i]);
            _endPositionCount++;
        }
        for (int i = 0; i < _obj.Count; i++) {
            TweenPosition _tweenPosition = _obj[i].AddComponent<TweenPosition>();
            _tweenPosition.from = _obj[i].transform.localPosition;
            _tweenPosition.to = _endPositionList[i];
            _tweenPosition.animationCurve = animationCurve;
            _tweenPosition.duration = moveDuation;


            // EventDelegate looks methods up by name, so OpenTip and SetMoveSpriteHide must keep
            // their names and take the parameter set here.
            EventDelegate MoveFinish = new EventDelegate(chooseButtonList[i], "OpenTip");
            EventDelegate SpriteHide = new EventDelegate(instance, "SetMoveSpriteHide");

            SpriteHide.parameters[0] = new EventDelegate.Parameter();
            SpriteHide.parameters[0].obj = _obj[i];



            _tweenPosition.AddOnFinished(MoveFinish);
            _tweenPosition.AddOnFinished(SpriteHide);
            _tweenPosition.PlayForward();
        }
    }

    /// <summary>
    /// Finish handler that removes each flying clone.
    /// </summary>
    public void SetMoveSpriteHide(GameObject _sprite) {
        Destroy(_sprite);
    }
    #endregion

    /// <summary>
    /// Feeds the info panel with the chosen item's record plus its level data at the current level
    /// and at level 1. On the weapon tab, an m_indexID of 0 is replaced by 1100 and stored back.
    /// </summary>
    void RefreshSelectShowItem() {
        DataRoleVO dataRole;
        int lvl;
        switch (panelIndex) {
            case 1:
                dataRole = DataCenter.GetDataRole(m_indexID);
                lvl = DataItemCenter.GetItemLevel(m_indexID);
                DataRoleLevelVO levelvo = UpgradeView.GetRoleLevel(m_indexID, lvl);
                DataRoleLevelVO _levelvo = UpgradeView.GetRoleLevel(m_indexID, 1);
                selectShowItem.RoleRefresh(dataRole, levelvo, _levelvo);
                break;
            case 2:
                DataSnowboardVO dataSnowboardVO = DataCenter.GetDataSnowboard(m_indexID);
                lvl = DataItemCenter.GetItemLevel(m_indexID);
                DataSnowboardLevelVO levelvo2 = UpgradeView.GetSnowLevel(m_indexID, lvl);
                DataSnowboardLevelVO _levelvo2 = UpgradeView.GetSnowLevel(m_indexID, 1);
                selectShowItem.boardRefresh(dataSnowboardVO, levelvo2, _levelvo2);
                break;
            case 3:
                DataWeaponVO dataWeaponVO;
                if (m_indexID == 0)
                    dataWeaponVO = DataCenter.GetDataWeapon(m_indexID = 1100);
                else
                    dataWeaponVO = DataCenter.GetDataWeapon(m_indexID);
                lvl = DataItemCenter.GetItemLevel(m_indexID);
                DataWeaponLevelVO levelvo3 = UpgradeView.GetWeaponLevel(m_indexID, lvl);
                DataWeaponLevelVO _levelvo3 = UpgradeView.GetWeaponLevel(m_indexID, 1);
                selectShowItem.weaponRefresh(dataWeaponVO, levelvo3, _levelvo3);
                break;
            default:
                break;
        }
    }


}

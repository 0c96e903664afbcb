/*
 * Shows a big-win reward popup for one wheel config entry. Show opens the view and fills it with
 * that entry's reward item. The OK button notifies the main wheel panel before closing the popup.
 */
using System;
using UnityEngine;

public class UIBigWheelBigWinPanel : BaseTweenView{

    public UISprite rewardItemSprite;

    public UILabel rewardItemName;

    public UILabel HintLabel;

    public static UIBigWheelBigWinPanel instance;

    UIBigWheelMainPanel m_UIBigWheelMainPanel;

    UIBigWheelManager m_UIBigWheelMgr;

    int configId = 0;

    void Awake()
    {
        instance = this;
        m_UIBigWheelMainPanel = UIBigWheelMainPanel.SharedBigWheelMain();
        m_UIBigWheelMgr = UIBigWheelManager.SharedUIBigWheelManager();
    }

    void OnEnable()
    {

    }

    public void OnBigWinOKClick()
    {
        m_UIBigWheelMainPanel.doBigWinOK();
        HideThisPanel();
    }

    /// <summary>
    /// Calls RefreshPage through the static instance, which Awake assigns, so the panel must have
    /// woken before this runs.
    /// </summary>
    public static void Show(int configId)
    {
        UIManager.OpenView(UIPanelName.UIBigWheelBigWinPanel);
        instance.RefreshPage(configId);
    }

    void RefreshPage(int configid)
    {
        configId = configid;
        rewardItemSprite.spriteName = ItemManager.instance.GetItem((ItemID)m_UIBigWheelMgr.bigWheelConfigDict[configId].rewarditem_id).spriteName;
        rewardItemName.text = ItemManager.instance.GetItem((ItemID)m_UIBigWheelMgr.bigWheelConfigDict[configId].rewarditem_id).name;
        // Hidden first so a reused panel does not keep the hint from an earlier config; it
        // reappears only when fromserver equals "Y".
        HintLabel.gameObject.SetActive(false);
        if(m_UIBigWheelMgr.bigWheelConfigDict[configId].fromserver.Equals("Y"))
        {
            HintLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closes without calling doBigWinOK, unlike the OK button.
    /// </summary>
    void OnClose()
    {
        HideThisPanel();
    }

    void HideThisPanel()
    {
        UIManager.CloseView(UIPanelName.UIBigWheelBigWinPanel);
    }

}

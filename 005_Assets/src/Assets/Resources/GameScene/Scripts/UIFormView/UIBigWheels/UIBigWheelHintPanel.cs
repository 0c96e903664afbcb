/*
 * Popup announcing a free item. Show opens it and puts the same item name and sprite into several
 * widgets, along with the count. Both OK and closing notify the main wheel panel through doHintOK
 * and then hide the popup.
 */
using UnityEngine;

public class UIBigWheelHintPanel : BaseTweenView
{
    public static UIBigWheelHintPanel instance;

    UIBigWheelMainPanel m_UIBigWheelMainPanel;

    public UILabel FreeItemName1;

    public UILabel FreeItemName2;

    public UILabel FreeItemNum;

    public UISprite FreeItemSprite1;

    public UISprite FreeItemSprite2;

    public UISprite FreeItemSprite3;

    private int itemId = 0;

    private int itemNum = 0;


    void Awake()
    {
        instance = this;
        m_UIBigWheelMainPanel = UIBigWheelMainPanel.SharedBigWheelMain();
    }


    /// <summary>
    /// Relies on instance, which Awake sets, being ready once OpenView returns.
    /// </summary>
    public static void Show(int itemId,int itemNum)
    {
        UIManager.OpenView(UIPanelName.UIBigWheelHintPanel);
        instance.RefreshPage(itemId,itemNum);
    }

    void RefreshPage(int itemid,int itemnum)
    {
        itemId = itemid;
        itemNum = itemnum;
        // Item data is looked up by casting the id to ItemID.
        string ItemSprite = ItemManager.instance.GetItem((ItemID)itemId).spriteName;
        string ItemName = ItemManager.instance.GetItem((ItemID)itemId).name;
        FreeItemName1.text = ItemName;
        
        FreeItemName2.text = ItemName;
       
        FreeItemNum.text = itemNum.ToString();
       
        FreeItemSprite1.spriteName = ItemSprite;

        FreeItemSprite2.spriteName = ItemSprite;

        FreeItemSprite3.spriteName = ItemSprite;
      

    }
	
	
    void OnEnable()
    {

    }

    /// <summary>
    /// Closing counts as OK, so the main panel is told through doHintOK either way.
    /// </summary>
    void OnClose()
    {
        OnHintOKClick();
    }

    public void OnHintOKClick()
    {
        m_UIBigWheelMainPanel.doHintOK();
        HideThisPanel();
    }

    void HideThisPanel()
    {
        UIManager.CloseView(UIPanelName.UIBigWheelHintPanel);
    }
}

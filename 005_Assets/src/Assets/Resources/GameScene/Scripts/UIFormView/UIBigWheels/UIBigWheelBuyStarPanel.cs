/*
 * Popup for buying wheel stars with diamonds. Show opens it with the current level and a pay
 * config id. RefreshPage shows the price, rebuilds one star for each entry in the main panel's
 * chance list, and lights the stars below the level. The OK button starts an SDK purchase; on
 * success its callback tells the main panel and closes the popup, and on failure the popup stays
 * open.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIBigWheelBuyStarPanel : BaseTweenView  {

    public GameObject BuyStarFiveStars;

    

    public FivestarsDir fivestarsDir;

    public static UIBigWheelBuyStarPanel instance;

    UIBigWheelMainPanel m_UIBigWheelMainPanel;

    int curLevel = 0;
    int payconfigId = 0;

    public UILabel priceNum;
    public UISprite buyButtonLableSprite;
    void Awake()
    {

        instance = this;
        m_UIBigWheelMainPanel = UIBigWheelMainPanel.SharedBigWheelMain();
    }

    public static void Show(int curLevel,int payid)
    {
        
       
        UIManager.OpenView(UIPanelName.UIBigWheelBuyStarPanel);
        instance.RefreshPage(curLevel,payid);
    }

    void RefreshPage(int cLevel,int payid)
    {
        curLevel = cLevel;
        
        payconfigId = payid;
        PayConfigItem paycfg = PayConfigManager.getPayConfig(payconfigId);
        priceNum.text = paycfg.priceInDiamond + "";
        // The star count follows bigWheelChanceIdList, and RefreshBuyStarPanel then finds the
        // rebuilt stars by name, so it must run after this call.
        CreateBuyStarPanelFiveStars(m_UIBigWheelMainPanel.bigWheelChanceIdList.Count, fivestarsDir);
        RefreshBuyStarPanel();
    }

    void OnEnable()
    {
        UILocalData.SetPayButton(ButtonType.享受特权,null,buyButtonLableSprite);
    }

    void RefreshBuyStarPanel()
    {
        
        for (int i = 0; i < m_UIBigWheelMainPanel.bigWheelChanceIdList.Count; i++)
        {
            Transform star = BuyStarFiveStars.transform.FindChild("FiveStar_" + i);
            GameObject YellowFiveStar = star.FindChild("YellowFiveStar").gameObject;
            GameObject BlackFiveStar = star.FindChild("BlackFiveStar").gameObject;
            
            // Stars with an index below curLevel are yellow; with curLevel 2 and five stars, stars
            // 0 and 1 light up.
            if (i < curLevel)
            {
                YellowFiveStar.SetActive(true);
                
            }
            else
            {
                YellowFiveStar.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the container, then places fCount star prefabs 45 units apart, centred on zero along
    /// the chosen axis, and names each one FiveStar_i so it can be found later.
    /// </summary>
    void CreateBuyStarPanelFiveStars(int fCount, FivestarsDir dir)
    {
        foreach (Transform child in BuyStarFiveStars.transform)
        {
            Destroy(child.gameObject);
        }

        float itemspace = 45.0f;
        // Example: fCount 5 gives startPos -112.5 + 22.5 = -90, so the stars sit at -90, -45, 0,
        // 45 and 90.
        if (dir == FivestarsDir.Horizontally)
        {
            //计算起始点
            float startPos = -(fCount * itemspace / 2) + itemspace / 2;
            for (int i = 0; i < fCount; i++)
            {
                GameObject item = (GameObject)Instantiate(Resources.Load(m_UIBigWheelMainPanel.starpath + "FiveStar", typeof(GameObject)));
                item.transform.parent = BuyStarFiveStars.transform;
                item.name = "FiveStar_" + i;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(startPos + itemspace * i, 0, 0);
            }
        }
        else
        {
            //计算起始点
            float startPos = -(fCount * itemspace / 2) + itemspace / 2;
            for (int i = 0; i < fCount; i++)
            {
                GameObject item = (GameObject)Instantiate(Resources.Load(m_UIBigWheelMainPanel.starpath + "FiveStar", typeof(GameObject)));
                item.transform.parent = BuyStarFiveStars.transform;
                item.name = "FiveStar_" + i;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(0, startPos + itemspace * i, 0);
            }
        }
    }

    public void OnBuyStarCancelClick()
    {
       
        HideThisPanel();
    }

    /// <summary>
    /// Closing the view counts as a cancel and only hides the popup.
    /// </summary>
    void OnClose()
    {
        OnBuyStarCancelClick();
    }

    void HideThisPanel()
    {
        UIManager.CloseView(UIPanelName.UIBigWheelBuyStarPanel);
    }

    public void OnBuyStarOKClick()
    {   
        PayConfigItem paycfg = PayConfigManager.getPayConfig(payconfigId);
        dealPay(paycfg);
    }

    //购买
    public bool dealPay(PayConfigItem paycfg)
    {
        // The outcome arrives later through OnPayStarResult, so the false returned below does not
        // tell whether the purchase succeeded.
        SDKBuy.instance.ItemBuy(m_UIBigWheelMainPanel.BigWheelId, 1, paycfg.id, new SDKBuyHandle(OnPayStarResult), PayPos.BigWheel);
        return false;
    }

    /// <summary>
    /// Only a true result reports success to the main panel and closes the popup; otherwise nothing
    /// changes.
    /// </summary>
    private void OnPayStarResult(bool result)
    {
        if (result == true)
        {
            m_UIBigWheelMainPanel.doBuyStarSucess();
            HideThisPanel();
        }
        else
        {

        }
    }
}

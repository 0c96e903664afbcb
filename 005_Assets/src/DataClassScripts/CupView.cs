/*
 * Shows the cup panel for one level. InitCupView fetches the level's cup record and its three
 * cup-level records, and Initialization hands one record to each CupItem. Initialization also sets
 * the title sprite, the formatted level-range subtitle and the star counts. MoveCorrectPosition is
 * the shared path for both arrows and the reward check: it stores the current panel in dicType,
 * springs the scroll panel to one of three positions, toggles the arrows and sets the get button
 * from that item's state.
 */
using UnityEngine;

public class CupView : BaseTweenView
{
    public static CupView instance;
    public Transform self;
    public CupItem[] cupItemList;
    DataCupVO cupVO;
    /// <summary>
    /// Always three entries, from cupVO.cup1, cup2 and cup3 in that order; index i pairs with
    /// cupItemList[i] and with Diction value i.
    /// </summary>
    DataCupLevelVO[] cupLevelList;
    public int curStarCount;
    public UISprite titleSprite;
    public UILabel titleSecond;
    public string secondTitleText;

    public UIButton getButton;
    public UISprite getButtonSprite;
    public string getButtonSpriteOpenSpriteName;
    public string getButtonSpriteCloseSpriteName;
    public UISprite getButtonLableSprite;
    public UILabel getButtonLable;

	public string getButtonLableForCanBuy;
	public string getButtonLableForCanNotBuy;

    public UINum cupStarNum;
    public UINum curStarNum;

    public Vector3 firstPanelPosition;
    public Vector3 secondPanelPosition;
    public Vector3 thirdPanelPosition;

    public GameObject leftButton;
    public GameObject rightButton;
    private int levelId = -1;

    public SpringPanel springScript;

    void Awake()
    {
        instance = this;
    }

    public void Initialization(int _levelId)
    {
        InitCupView(_levelId);
        // cupItemList needs at least three items, since this loop runs over the three cup-level
        // records and indexes the item list with the same i.
        for (int i = 0; i < cupLevelList.Length; i++)
        {
            cupItemList[i].Initialization(cupLevelList[i], i);
        }
        // Scrolls to the first item whose check returns false and reports true for it; the button
        // is then set again here from that result, after MoveCorrectPosition has already set it.
        bool _isOpen = CheckAllRewardHaveBeenGot();
        ChangeGetButton(_isOpen);
        SetTitleText(cupVO.name);
        SetSecondTitle(CheckSecondTitle(cupVO.startLevel,cupVO.endLevel));
        ShowStarCount();
    }


    public void InitCupView(int _levelId)
    {
        levelId = _levelId;
        cupVO = DataCenter.GetDataCupOfLevel(_levelId);
        cupLevelList = new DataCupLevelVO[] { DataCenter.GetDataCupLevel(cupVO.cup1), DataCenter.GetDataCupLevel(cupVO.cup2), DataCenter.GetDataCupLevel(cupVO.cup3) };
    }

    /// <summary>
    /// Sums stars over levelId and the four levels before it, e.g. levelId 10 adds levels 10, 9, 8,
    /// 7 and 6.
    /// </summary>
    public int GetCurStarCount()
    {
        int _starCount = 0;
        for (int i = levelId; i > levelId - 5; i--)
        {
            _starCount += DataItemCenter.GetLevelStar(i);
        }
        return _starCount;
    }

    [HideInInspector]
    public bool isButtonCanPress = true;

    public void OnClickReturn()
    {
        if (!isButtonCanPress) return;
        HideTween();
    }
    protected override void HideTweenEnd()
    {
        base.HideTweenEnd();
		// Hands control back to LevelView before closing: clears its click type, or ends the
		// hand-touch step when cups can still be touched.
		if(!LevelView.instance.isCupCanTouch)
			LevelView.instance.clickType = LevelViewClickType.None;
		else
            LevelView.instance.EndHandTouchCup();
        UIManager.CloseView("CupView");
    }

    public void SetTitleText(string _str)
    {
        titleSprite.spriteName = _str;
    }

    public void SetSecondTitle(string _str)
    {
        titleSecond.text = _str;
    }

    /// <summary>
    /// secondTitleText is a format string with {0} for the start level and {1} for the end level,
    /// so a pattern "{0}-{1}" with 1 and 5 gives "1-5".
    /// </summary>
    public string CheckSecondTitle(int _startLevel, int _endLevel)
    {
        string _str = string.Format(secondTitleText, _startLevel, _endLevel);
        return _str;
    }

    public void GetEveryItem()
    {
        // Collects the reward for the panel shown now (dicType), then reruns the check, which may
        // scroll to another item still to collect.
        cupItemList[(int)dicType].GetItem();
		bool _isOpen = CheckAllRewardHaveBeenGot();
		ChangeGetButton(_isOpen);
    }



    public void ChangeGetButton(bool _isOpen)
    {
        // When a label sprite is assigned the label is swapped by sprite name; otherwise the text
        // label gets the same string.
        if (_isOpen)
        {
            getButton.enabled = true;

            // 水晶杯界面修改"Lingqu"键为"Goumai"键
			if(getButtonLableSprite != null)
			    getButtonLableSprite.spriteName = getButtonLableForCanBuy;
			else
				getButtonLable.text = getButtonLableForCanBuy;
			
            getButtonSprite.spriteName = getButtonSpriteOpenSpriteName;
        }
        else
        {
            getButton.enabled = false;
			
			// 水晶杯界面修改"Lingqu"键为"Goumai"键
			if(getButtonLableSprite != null)
				getButtonLableSprite.spriteName = getButtonLableForCanNotBuy;
			else
            	getButtonLable.text = getButtonLableForCanNotBuy;
			
            getButtonSprite.spriteName = getButtonSpriteCloseSpriteName;
			
        }
    }

    //点击的时候检测
    public bool CheckAllRewardHaveBeenGot()
    {
        // Returns true at the first item whose check returns false, after scrolling to it; returns
        // false, with no scroll, when every item's check returns true.
        for (int i = 0; i < cupItemList.Length; i++)
        {
            if (!cupItemList[i].CheckButtonLableForEveryItem())
            {
                MoveCorrectPosition((Diction)i);
                return true;
            }
        }
        return false;
    }

    private enum Diction { NONE = -1,左 = 0, 中 = 1, 右 = 2 };
    Diction dicType = Diction.NONE;

    void ShowStarCount()
    {
        // The target shown is the star count of the last cup level, the third record.
        int _starCount = cupLevelList[cupLevelList.Length-1].starCount;
        cupStarNum.SetValue(_starCount);

        int _curStarCount = GetCurStarCount();
        curStarNum.SetValue(_curStarCount);
    }

    public void TouchLeftButton()
    {
        // Steps one panel left, e.g. from 中 (1) to 左 (0); MoveCorrectPosition hides the arrow on
        // the edge panel.
        MoveCorrectPosition((Diction)dicType - 1);
    }

    public void TouchRightButton()
    {
        MoveCorrectPosition((Diction)dicType + 1);
    }

    public float strength = 10f; 

    /// <summary>
    /// Sets dicType and moves to one of three panel positions: 左 hides the left arrow, 右 hides the
    /// right arrow, 中 shows both.
    /// </summary>
    private void MoveCorrectPosition(Diction _dicType)
    {
        dicType = _dicType;
        switch (_dicType)
        {
            case Diction.左:
                UseSpringScript(firstPanelPosition);
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(true);
                break;
            case Diction.中:
                UseSpringScript(secondPanelPosition);
                leftButton.gameObject.SetActive(true);
                rightButton.gameObject.SetActive(true);
                break;
            case Diction.右:
                UseSpringScript(thirdPanelPosition);
                leftButton.gameObject.SetActive(true);
                rightButton.gameObject.SetActive(false);
                break;
        }
        // The get button is enabled when this item's check returns false.
        bool _isOpen = !cupItemList[(int)_dicType].CheckButtonLableForEveryItem();
        ChangeGetButton(_isOpen);
    }

    /// <summary>
    /// Enabling the SpringPanel starts it moving the panel toward target at the given strength.
    /// </summary>
    public void UseSpringScript(Vector3 _pos)
    {
        springScript.target = _pos;
        springScript.strength = strength;
        springScript.enabled = true;
    }
}

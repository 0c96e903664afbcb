/*
 * Drives the level-failed result screen. Awake loads the data record of the level just played.
 * Once the show tween ends, the end-score entry whose type matches the level's star type picks one
 * result panel, its value and a mission label, and the score is shown. Start stores the score,
 * resets two game values, adds the earned gold and picks one equipped item to suggest upgrading or
 * evolving. Closing equips any try item and returns to the menu, and the first accepted click
 * blocks later ones through clickType.
 */
using UnityEngine;

public class EndFailView : BaseTweenView
{
    public static EndFailView instance;

    /// <summary>
    /// Holds the first click accepted by IsNoneClick; later clicks are dropped while it is not
    /// NONE.
    /// </summary>
    EndViewClickType clickType = EndViewClickType.NONE;

    public int showStarDelayTime = 0;
    public GameObject[] stars;
    public UILabel missionInfo;
    public string missionText;
    public GameObject shiJianSai, jingSuSai, shouJiSai, nengLiangSai;
    public UINum[] gameTime;
    public UINum rank;
    public UINum distance;
    public UINum shouJiCount;
    public UINum score;
    public UINum time;

	public int curRank = 123;
	
	public int partNum = 1;
	
    public DataLevelVO dataLevelVO;

    public GameObject logo;
    public GameObject logoParticle;
    public TweenPosition[] lastTween;

    public GameObject missionSpritelab;
    public GameObject missionTxtLab;
    public Transform missionParent;
    public GameObject[] missionLab;
    private int curSpriteTypeIndex;

	void Awake()
	{
		instance = this;
		dataLevelVO = DataCenter.GetDataLevel(GameDataManager.getVali(G_DataType.LEVEL_ID_GAMING), PortMgr.portGame.LevelGetLevelGameType());
		// SetItemId runs here as well as in Start because OnEnable, which reads the role and board
		// ids, is called after Awake and before Start.
		SetItemId();
	}
    /// <summary>
    /// Turns on one result panel by star type and sets its number: both time types show a time, the
    /// four collection types show a count with no mission label, and rank and flyTime show rank and
    /// distance. Score is set for every type, including types the switch does not list.
    /// </summary>
    void GuanKaSprite(LevelStarType _type, int count)
    {
        int _missionNum = GameDataManager.getVali(G_DataType.LEVEL_ID_GAMING);
        switch (_type)
        {
            case LevelStarType.overAllTime:
            case LevelStarType.overTimes:
                shiJianSai.SetActive(true);
                time.SetValue(count);
				ShowMissionLab(_missionNum);
                break;
            case LevelStarType.smashTreeTimes:
            case LevelStarType.smashManhole:
            case LevelStarType.flyThroughRoad:
            case LevelStarType.smashBarrier:
                shouJiSai.SetActive(true);
				shouJiCount.SetValue(count);
                break;
            case LevelStarType.rank:
                jingSuSai.SetActive(true);
				ShowMissionLab(_missionNum);
                rank.SetValue(count);
                break;
            case LevelStarType.flyTime:
                nengLiangSai.SetActive(true);
				ShowMissionLab(_missionNum);
                distance.SetValue(count);
                break;
        }
		
		score.SetValue(PortMgr.portGame.LevelGetScore());
	}
    /// <summary>
    /// Splits a count of seconds into six digits, two each for hours, minutes and seconds; 3725
    /// gives hour 1 (0,1), then the 125 left gives minute 2 (0,2), then 5 seconds (0,5).
    /// </summary>
    public void calcTime(int count)
    {
        int _hour = count / 3600;
        gameTime[0].SetValue(_hour / 10);
        gameTime[1].SetValue(_hour % 10);
        count -= _hour * 3600;
        int _minute = count / 60;
        gameTime[2].SetValue(_minute / 10);
        gameTime[3].SetValue(_minute % 10);
        count -= _minute * 60;
        int _second = count;
        gameTime[4].SetValue(_second / 10);
        gameTime[5].SetValue(_second % 10);
    }

    void Start()
    {
        ShowTweenInvoke();
        SetItemId();
        GetPushButtonMessage();
        RefreshPushButton();
        // The run's score is stored as the last hop distance, and the two other game values are
        // zeroed.
        GameDataManager.setVal(G_DataType.HOP_DISTANCE_LAST_TIME, PortMgr.portGame.LevelGetScore());
		GameDataManager.setVal(G_DataType.PROPORTION, 0);
		GameDataManager.setVal(G_DataType.DAMAGE, 0);
		
		AldeniaManager.instance.logSender.sendPlayLog(false);
		
        InitGold();
        PushStart();
    }

    void OnEnable()
    {
        GetPushButtonMessage();
        RefreshPushButton();
    }

    void InitGold()
    {
        int count = PortMgr.portGame.LevelGetGold();
        // Gold from the run goes to item 2 scaled by GetCoinMul; the int cast truncates the float
        // product, so with multiplier 1 the count is unchanged.
        DataItemCenter.AddItemCount(2, (int)(count*GetCoinMul()));
    }

    float GetCoinMul()
    {
        return 1f;
    }

    protected override void ShowTweenEnd()
    {
        base.ShowTweenEnd();

        // Invoke waits showStarDelayTime seconds before filling in the mission prefix text.
        Invoke("ShowStarTween", showStarDelayTime);

        DataLevelVO dataLevelVO = this.dataLevelVO;

        // count stays 0 when no end-score entry has the level's star type; the first matching
        // entry wins.
        int count = 0;
        for (int i = 0; i < PortMgr.portGame.LevelEndScore().Length; i++)
        {
            if (PortMgr.portGame.LevelEndScore()[i].type == dataLevelVO.starType)
            {
                count = PortMgr.portGame.LevelEndScore()[i].curr;
                break;
            }
        }
        GuanKaSprite(dataLevelVO.starType, count);
    }

    void ShowStarTween()
    {
        missionInfo.text = "任务目标: ";
    }

    public void OnEndOffGmaeClick()
    {
        if (!isShowEnd || isHideStart) return;
    }

    private bool IsNoneClick(EndViewClickType type)
    {
        // Returns true when a click has already been recorded; otherwise records this one and
        // returns false, so only the first click goes through.
        if (clickType != EndViewClickType.NONE)
        {
            return true;
        }
        else
        {
            clickType = type;
            return false;
        }
    }

    public void OnGoOnClick()
    {
        // Clicks are ignored unless isShowEnd is set and isHideStart is not.
        if (!isShowEnd || isHideStart) return;

        if (IsNoneClick(EndViewClickType.GO_ON))
        {
            return;
        }
        else
            HideTween();
    }

    protected override void OnBack()
    {
        // The back key takes the same path as the continue button, so it is bound by the same
        // one-click rule.
        OnGoOnClick();
    }
    protected override void HideTweenEnd()
    {
        base.HideTweenEnd();
        UIManager.CloseView("EndFailView");
        UIManager.CloseView("GameView");
        int _missionNum = BackBomUIInterface.instance.LevelId;
		
        int _propId = GameDataManager.getVali(G_DataType.WEAPON);
        // A weapon id of 0, or one with no copies left, clears the weapon slot before any try item
        // is applied.
        if (_propId == 0 || DataItemCenter.GetItemCount(_propId) <= 0)
        {
            GameDataManager.setVal(G_DataType.WEAPON, 0);
        }
        // When a try continues, its item id is equipped by tag; an id of 0 means there is no try
        // item.
        if(TrySystem.instance.ContinueTry())
        {
            int ItemId = TrySystem.instance.GetTryItem();
            if (ItemId != 0)
            {
                CheckItem(ItemId);
            }
        }
        Loader.GotoMenu();
    }

    void CheckItem(int _itemId)
    {
        // Each tag is tested on its own, so an item carrying several tags is written to every
        // matching slot.
        if (DataItemCenter.CheckItemTag(_itemId, "avatar"))
        {
            GameDataManager.setVal(G_DataType.AVATAR, _itemId);
        }
        if (DataItemCenter.CheckItemTag(_itemId, "snowboard"))
        {
            GameDataManager.setVal(G_DataType.SNOWBOARD, _itemId);
        }
        if (DataItemCenter.CheckItemTag(_itemId, "weapon"))
        {
            GameDataManager.setVal(G_DataType.WEAPON, _itemId);
        }
    }

    public void ShowLogo()
    {
        logo.SetActive(true);
        // Starting the tween from the current scale makes it play from wherever the logo is now.
        logo.GetComponent<TweenScale>().SetStartToCurrentValue();
    }

    public void ShowLogoParticle()
    {
        logoParticle.SetActive(true);
        logoParticle.particleSystem.Play();
        ShowLastTween();
    }

    public void ShowLastTween()
    {
        for (int i = 0; i < lastTween.Length; i++)
        {
            lastTween[i].enabled = true;
        }
    }

    public void ShowMissionLabMyScore(int _num,int count)
    {
        _num = Mathf.Max(_num, 0);
        // Builds the mission label at slot 1 showing the given count; a negative _num is raised to
        // 0 first.
        CalcMissionLabMyScore(_num, 0, 1,count);
    }
    public void ShowMissionLab(int _num)
    {
        _num = Mathf.Max(_num, 0);
        // Builds the mission label at slot 0 from the level's first star value.
        CalcMissionLab(_num, 0, 0);
    }

    public void CalcMissionLabMyScore(int _num, int starNum, int position, int count)
    {
        DataLevelVO dataLevelVO = this.dataLevelVO;

        bool _isFindSpriteExit = false;
        // Looks up the level's star type in spriteStarType; the index, kept in curSpriteTypeIndex,
        // selects the sprite name from spriteTypeName.
        for (int i = 0; i < LevelStarTypeVO.instance.spriteStarType.Length; i++)
        {
            if (dataLevelVO.starType == LevelStarTypeVO.instance.spriteStarType[i])
            {
                curSpriteTypeIndex = i;
                _isFindSpriteExit = true;
                break;
            }
        }

        if (_isFindSpriteExit)
        {
			// Spawned at the world position of missionLab[position]; setting the parent afterwards
			// keeps that position.
			GameObject _prefab = Instantiate(missionSpritelab, missionLab[position].transform.position, Quaternion.identity) as GameObject;
			_prefab.transform.parent = missionParent;
			_prefab.transform.localScale = Vector3.one;
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().txtLableTxt = dataLevelVO.starInfo;
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().spriteName = LevelStarTypeVO.instance.spriteTypeName[curSpriteTypeIndex];
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().numLableTxt = count;
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().ShowAll();
        }
        else
        {
            GameObject _prefab = Instantiate(missionTxtLab, missionLab[position].transform.position, Quaternion.identity) as GameObject;
            _prefab.transform.parent = missionParent;
            _prefab.transform.localScale = Vector3.one;
            // A type without a sprite gets a plain label: the {0} in starInfo is replaced by the
            // count wrapped in colour markup, e.g. 3 with "Collect {0}" gives "Collect
            // [07E4FE]3[-]".
            string _txt = "[07E4FE]" + count.ToString() + "[-]";
            _prefab.GetComponent<UILabel>().text = string.Format(dataLevelVO.starInfo, _txt);
        }
    }
	
	public void CalcMissionLab(int _num, int starNum, int position)
	{
		DataLevelVO dataLevelVO = this.dataLevelVO;
		
		bool _isFindSpriteExit = false;
		for (int i = 0; i < LevelStarTypeVO.instance.spriteStarType.Length; i++)
		{
			if (dataLevelVO.starType == LevelStarTypeVO.instance.spriteStarType[i])
			{
				curSpriteTypeIndex = i;
				_isFindSpriteExit = true;
				break;
			}
		}
		
		if (_isFindSpriteExit)
		{
			GameObject _prefab = Instantiate(missionSpritelab, missionLab[position].transform.position, Quaternion.identity) as GameObject;
			_prefab.transform.parent = missionParent;
			_prefab.transform.localScale = Vector3.one;
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().txtLableTxt = dataLevelVO.starInfo;
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().spriteName = LevelStarTypeVO.instance.spriteTypeName[curSpriteTypeIndex];
			// The number shown is the level's star value at starNum, not the run's result.
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().numLableTxt = dataLevelVO.StarValue()[starNum];
			_prefab.GetComponent<LevelInfoViewMissionLabItem>().ShowAll();
		}
		else
		{
			GameObject _prefab = Instantiate(missionTxtLab, missionLab[position].transform.position, Quaternion.identity) as GameObject;
			_prefab.transform.parent = missionParent;
			_prefab.transform.localScale = Vector3.one;
			string _txt = "[07E4FE]" + dataLevelVO.StarValue()[starNum].ToString() + "[-]";
			_prefab.GetComponent<UILabel>().text = string.Format(dataLevelVO.starInfo, _txt);
		}
	}

	[HideInInspector]
    public int roleid = -1;
	[HideInInspector]
	public int skateid = -1;
	[HideInInspector]
	public int weaponId = -1;
	
	bool isTest = false;
    private int pushId;

    /// <summary>
    /// Only the role and board ids are read here; GetPushButtonMessage reads the weapon id.
    /// </summary>
    void SetItemId()
    {
		roleid = GameDataManager.getVali(G_DataType.AVATAR);
		skateid = GameDataManager.getVali(G_DataType.SNOWBOARD);
    }

    /// <summary>
    /// Picks one item to promote, checking role, then board, then weapon: the first one below level
    /// 5 wins. If none is below 5, a weapon at level 5 or more with classLevel under 2 is picked
    /// for evolution. pushId is written on every path, with 0 meaning nothing to promote; e.g. role
    /// level 5 and board level 3 give pushId = skateid.
    /// </summary>
    void GetPushButtonMessage()
    {
        bool _findPushItem = false;
        isEvoLution = false;

        Item _roleItem = DataItemCenter.GetItem(roleid);
        if (_roleItem.Level < 5)
        {
            if (!_findPushItem)
            {
                pushId = roleid;
                _findPushItem = true;
            }
        }

        Item _skateItem = DataItemCenter.GetItem(skateid);
        if (_skateItem.Level < 5)
        {
            if (!_findPushItem)
            {
                pushId = skateid;
                _findPushItem = true;
            }
        }

		weaponId = GameDataManager.getVali(G_DataType.WEAPON);
		// An empty weapon slot or a weapon with no copies is skipped.
		if (weaponId == 0|| DataItemCenter.GetItemCount(weaponId) <= 0)
		{
			if (!_findPushItem)
			{
				pushId = 0;
			}
		}
		else
		{
	        Item _weaponItem = DataItemCenter.GetItem(weaponId);
	        if (_weaponItem.Level < 5)
	        {
	            if (!_findPushItem)
	            {
	                pushId = weaponId;
	                _findPushItem = true;
	            }
	        }
	        else
	        {
	            if (DataCenter.GetDataWeapon(weaponId).classLevel < 2)
	            {
	                if (!_findPushItem)
	                {
	                    pushId = weaponId;
	                    isEvoLution = true;
	                    _findPushItem = true;
	                }
	            }
	        }
	        if (!_findPushItem) pushId = 0;
		}
    }

    public GameObject upgradeButton;

    public GameObject wantStrongButton;
	
    public GameObject levelNumObj;

    public UISprite btnSprite;//Evolution
    public UINum levelNum;
    private int levelNumCount = 0;

    private bool isEvoLution = false;

    public GameObject yellowEvoParticle;
	
    /// <summary>
    /// pushId 0 hides both buttons. Otherwise the upgrade sprite shows the levels left to 5, e.g.
    /// Level 3 gives 2, while the evolution sprite hides the number and lights the particle.
    /// </summary>
    void RefreshPushButton()
    {
        if (pushId == 0)
        {
            upgradeButton.SetActive(false);
			wantStrongButton.SetActive(false);
        }
        else
        {

            upgradeButton.SetActive(true);
            wantStrongButton.SetActive(true);
            if (isTest)
            {
                btnSprite.spriteName = "tuisong_huoqu";
                levelNumObj.gameObject.SetActive(false);
            }
            else
            {

                if (!isEvoLution)
                {
                    btnSprite.spriteName = "upgrade_word";
                    btnSprite.MakePixelPerfect();
                    levelNumObj.gameObject.SetActive(true);

                    int count = 5 - ItemManager.instance.GetItem(pushId).Level;
                    Debug.LogError("_itemid = "+pushId + " Level = "+count);
                    levelNumCount = count;
                    yellowEvoParticle.SetActive(false);
                }
                else
                {
                    yellowEvoParticle.SetActive(true);
                    btnSprite.spriteName = "EvolutionGreen";
                    btnSprite.MakePixelPerfect();
                    levelNumObj.gameObject.SetActive(false);
                }
            }
        }
    }
    
    void Update()
    {
        // The level number is copied into the UINum every frame while it is shown;
        // RefreshPushButton sets levelNumCount.
        if (levelNum.gameObject.activeSelf)
            levelNum.SetValue(levelNumCount);
    }

    public void OnPushClick()
    {
        if (isTest)
        {
            UIManager.OpenView(PhysicPackageView.PhysicalView,"None");
            PhysicPackageView.instance.PushAtEnd(1,pushId);
        }
        else
        {
            UIManager.OpenView("OneKeyOverView", "None");
            OneKeyOverView.instance.initView(pushId, 0);
            // The view is hidden rather than closed. When it is enabled again, OnEnable recomputes
            // the push item and its button, since the upgrade may have changed levels.
            this.gameObject.SetActive(false);
        }
    }

    public void PushStart()
    {
        PushManager.StartPush(UILocalData.preGuanQia, DataPushGameSite.endView_lost, DataPushPlayTimesType.none);
    }
}

/*
 * Runs the victory screen shown after a level is cleared. Start saves the last score and star
 * count, reads the equipped role, board and weapon ids, picks one item to recommend for upgrade or
 * evolution, and sets up the VIP purchase button. When the show tween ends, ShowTweenEnd reads the
 * level's end scores and builds the normal and VIP reward icons. After showCoinDely, WaitShowCoin
 * starts the chest sequence and reveals both reward panels. Leaving through OnGoOnClick credits
 * the rewards once, and HideTweenEnd closes the views and returns to the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EndVictoryView : BaseTweenView
{
	public GameObject[] stars;
	
	public ReWardSpriteAndLable[] rewardSL;
	public List<ReWardKind> rewards;//奖励列表
	
	/// <summary>
	/// Filled in and appended by RewardPlayer; it is only created in Reset.
	/// </summary>
	private ReWardKind curRewards;
	
	
	public GameObject rewardSprite;
	public GameObject rewardLable;
	public GameObject rewardObject;
	
	public GameObject vipRewardSprite;
	public GameObject vipRewardLable;
	
	public Transform normolTrans;
	public Transform normolLableTrans;
	public Transform normolParent;
	
	public Transform vipTrans;
	public Transform vipLableTrans;
	public Transform vipParent;
	
	/// <summary>
	/// Horizontal gap between reward slots, multiplied by each reward's index in its list.
	/// </summary>
	public float rewardNormolDistance;
	public float rewardVipDistance;
	
	
	public GameObject shiJianSai;
	public GameObject jingSuSai;
	public GameObject shouJiSai;
	public GameObject nengLiangSai;
	
	/// <summary>
	/// Six digit displays in the order HH MM SS, written by calcTime.
	/// </summary>
	public UINum[] gameTime;
	public GameObject datas;
	public UINum rank;
	public UINum distance;
	public UINum shijian;
	public UINum shouJiCount;
	
	public UINum finalScoreNum;
	public int finalScore;
    
    /// <summary>
    /// Both values are captured in ShowTweenEnd and shown later by ShowNormolRewardTrue through
    /// GuanKaSprite.
    /// </summary>
    int dataCount;
    LevelStarType dataType;

	
	public static EndVictoryView instance;
	
	float coinAdd = 0;
	
	
	/// <summary>
	/// Records the first exit action, so that IsNoneClick lets only one action through.
	/// </summary>
	private EndViewClickType clickType = EndViewClickType.NONE;
	
	
	
	public int showStarDelayTime = 0;
	
	
	public int curRank = 123;

	
	public GameObject missionSpritelab;
	public GameObject missionTxtLab;
	public Transform missionParent;
	
	public GameObject[] missionLab;

	int curSpriteTypeIndex;
	
	/// <summary>
	/// Full reward list for the level; AddReward credits the non-VIP entries from it.
	/// </summary>
	List<PropsDateVO> rewardDatas;
    /// <summary>
    /// Every label and icon spawned by ShowReward, so that RefreshReward can destroy them before
    /// rebuilding.
    /// </summary>
    List<GameObject> rewardObj;
	
	List<PropsDateVO> normalRewards;
	List<PropsDateVO> vipRewards;
	
	public bool ifOpen = true;

	public UIAtlas giftAtlas;
	public UIAtlas menuCommonAtlas;
	public UIAtlas headIconAtlas;
	
	/// <summary>
	/// Multiplies gold and normal reward counts. GetCoinMul returns 1.0, so the amounts currently
	/// stay the same.
	/// </summary>
	private float goldMulAdd = 1.0f;
	
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation. This flag makes OnEnable wait
	/// until Start has loaded roleid and skateid.
	/// </summary>
	private bool isFirstShowPanel = true;

	/// <summary>
	/// Passed to LevelPropsDate_GetLevelProps. It becomes true after a VIP purchase succeeds, so
	/// the rebuilt reward list is requested with that flag.
	/// </summary>
	private bool isSceondClick = false;
	
	
	//奖励翻盘箱子
	public TweenRotation normolEndBox;
	public float boxRemoveTime;
	private GameObject normolBox;
	
	public string normolBoxOpen;
	
	public GameObject BoomParticle;

	
	//星星爆炸粒子
	public GameObject[] starParticle;

	public TweenPosition[] lastTween;

	//星星半径旋转
	public GameObject starsBackGround;
	public GameObject backGroundKuang;
	public GameObject backGroundParticle;

	public float showCoinDely;

	/// <summary>
	/// curStartCount is the index of the next star to reveal; startCount is how many stars the
	/// level earned.
	/// </summary>
	private int curStartCount = 0;
	private int startCount = 0;
	
	
	[HideInInspector]
	public int num1 = 0;
	[HideInInspector]
	public int num2 = 1;
	[HideInInspector]
	public int num3 = 2;
	
	
	bool isTest = false;
	bool isEvoLution = false;
	
	public int roleid = -1;    //roleId
	public int skateid = -1;   //skateId
	public int weaponId = -1;   //weaponId
	
	//打包测试
	public GameObject upgradeButton;
    public GameObject wantStrongButton;
	public GameObject levelNumObj;
	public UISprite btnSprite;
	public UINum levelNum;
	/// <summary>
	/// A value of 0 means nothing is recommended, and the push buttons are hidden.
	/// </summary>
	int pushId = 0;      //推荐的物品Id
	/// <summary>
	/// Levels left to reach 5. Update copies it to levelNum every frame.
	/// </summary>
	int levelNumCount = 0;
	
	public GameObject yellowEvoParticle;
	
	public UISprite vipSprite;
	public GameObject vipBtn;
	
	/// <summary>
	/// Blocks repeated VIP purchase taps until BuyVipResult reports the outcome.
	/// </summary>
	private bool isClick = false;
	public UILabel buyVipLable;
	public UISprite vipButtonLableSprite;
	
	/// <summary>
	/// Number of blank lines placed before the item list in the VIP reward alert.
	/// </summary>
	public int ShowVipGainStr = 8;
	public bool isFreshReward = false;
	
	//宝箱
	public GameObject chestZHE_ZHAO;
	public GameObject chest;
	public TweenPosition chestTWP;
	public EndVChestItem chestItem;
	public GameObject cardSystem;
    public GameObject weaponModelObj;
    public GameObject showModel;
	
	/// <summary>
	/// SetItemId must run before GetPushButtonMessage, because the recommendation reads roleid and
	/// skateid.
	/// </summary>
	private void Start()
	{
		ShowTweenInvoke();
		SetItemId();
		
		GetPushButtonMessage();
		RefreshPushButton();
		
		RefreVipMessage();
		
		vipParent.gameObject.SetActive(false);
		normolParent.gameObject.SetActive(false);
		
		GameDataManager.setVal(G_DataType.LAST_SCORE,PortMgr.portGame.LevelGetScore());
		GameDataManager.setVal(G_DataType.LAST_STARS,PortMgr.portGame.GetLevelFlags().starCount);
		
		AldeniaManager.instance.logSender.sendPlayLog( true );
		
		goldMulAdd = GetCoinMul();
		
		isFirstShowPanel = false;
	}
	
	/// <summary>
	/// Runs again when the view is shown after OnPushClick hid it, so the recommendation reflects
	/// any upgrades made in the meantime.
	/// </summary>
	void OnEnable()
	{
		if(isFirstShowPanel) return;
		GetPushButtonMessage();
		RefreshPushButton();
	}
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Shows one of four stat panels, chosen by the level's star condition, and puts count into
	/// that panel's number. Any other star type shows no panel, but the final score is still set.
	/// </summary>
	void GuanKaSprite(LevelStarType _type,int count)
	{
		switch(_type)
		{
		case LevelStarType.ENDGAME_START_TIME:
		case LevelStarType.ENDGAME_END_TIME:	
			shiJianSai.SetActive(true);
			shijian.SetValue(count);
			break;
		case LevelStarType.ENDGAME_GET_GOLD:
		case LevelStarType.ENDGAME_GET_PRO_FRAGMENT:
		case LevelStarType.ENDGAME_GET_RUSH_FRAGMENT:
		case LevelStarType.ENDGAME_GET_SKATE_FRAGMENT:
			shouJiSai.SetActive(true);
			shouJiCount.SetValue(count);
			break;
		case LevelStarType.ENDGAME_GET_RAND_RANK:
			jingSuSai.SetActive(true);
			rank.SetValue(count);
			break;
		case LevelStarType.ENDGAME_GET_USE_STAR:
			nengLiangSai.SetActive(true);
			distance.SetValue(count);
			break;
		}
		
		finalScoreNum.SetValue(PortMgr.portGame.LevelGetScore());
	}
	
	/// <summary>
	/// Splits seconds into two-digit hours, minutes and seconds. For example, 3725 gives h=1
	/// (digits 0,1), leaves 125, gives m=2 (digits 0,2), then s=5 (digits 0,5).
	/// </summary>
	public void calcTime( int count )
	{
		int h = count / 3600;
		gameTime[0].SetValue(h/10);
		gameTime[1].SetValue(h%10);
		count -= h * 3600;
		
		int m = count / 60;
		gameTime[2].SetValue(m/10);
		gameTime[3].SetValue(m%10);
		count -= m * 60;
		
		int s = count;
		gameTime[4].SetValue(s/10);
		gameTime[5].SetValue(s%10);
	}
	
	public void ShowMissionLab( int _num,int count )
	{
		
		// The level data is looked up with the unclamped _num. The clamp below does not feed into
		// CalcMissionLab.
		DataLevelVO lvo = DataCenter.GetDataLevel( _num );
		
		_num = Mathf.Max( _num,0 );
		
		CalcMissionLab( lvo,0,0,count );
	}
	
	/// <summary>
	/// Spawns the level's mission line at missionLab[position]. If the star type is in
	/// spriteStarType, it uses the icon item and takes the sprite name at the same index from
	/// spriteTypeName. Otherwise it uses a text label.
	/// </summary>
	public void CalcMissionLab( DataLevelVO lvo , int starNum , int position, int count )
	{
		
		bool isSprite = false;
		for( int i = 0 ; i < LevelStarTypeVO.instance.spriteStarType.Length; i ++)
		{
			if( lvo.starType == LevelStarTypeVO.instance.spriteStarType[i])
			{
				curSpriteTypeIndex = i;
				isSprite = true;
				break;
			}
		}
		
		if( isSprite )
		{
			GameObject lva = (GameObject)Instantiate(missionSpritelab, missionLab[position].transform.position, Quaternion.identity);
			lva.transform.parent = missionParent;
			lva.transform.localScale = Vector3.one;
			lva.GetComponent<LevelInfoViewMissionLabItem>().txtLableTxt = lvo.starInfo;
			lva.GetComponent<LevelInfoViewMissionLabItem>().spriteName = LevelStarTypeVO.instance.spriteTypeName[curSpriteTypeIndex];
			lva.GetComponent<LevelInfoViewMissionLabItem>().numLableTxt = count;

			lva.GetComponent<LevelInfoViewMissionLabItem>().ShowAll();
		}
		else
		{
			
			GameObject lva = (GameObject)Instantiate(missionTxtLab, missionLab[position].transform.position, Quaternion.identity);
			lva.transform.parent = missionParent;
			lva.transform.localScale = Vector3.one;
			
			// The count is wrapped in NGUI colour markup and fills the {0} slot of lvo.starInfo.
			string num = "[07E4FE]" + count.ToString() +"[-]";
			
			lva.GetComponent<UILabel>().text = string.Format(lvo.starInfo,num);
		}
		
	}
	
	/// <summary>
	/// Starts the delayed coin and chest coroutine, then scans the end scores. finalScore comes
	/// from the ENDGAME_GET_USE_STAR entry. dataCount comes from the entry that matches this
	/// level's star type and stays 0 if no entry matches; if several match, the last one wins.
	/// </summary>
	protected override void ShowTweenEnd()
	{
		base.ShowTweenEnd();
		StartCoroutine("WaitShowCoin");
		Invoke("ShowStarTween",(float)showStarDelayTime);
		
        //显示星数
		DataLevelVO parmDl = DataCenter.GetDataLevel(GameDataManager.getVali(G_DataType.KEY_GAME_LEVEL_ID));
		int parmDl2 = 0;
		for(int i = 0; i < PortMgr.portGame.LevelEndScore().Length; i++)
		{
			if(PortMgr.portGame.LevelEndScore()[i].type == LevelStarType.ENDGAME_GET_USE_STAR)
				finalScore = PortMgr.portGame.LevelEndScore()[i].curr;
			
			if(PortMgr.portGame.LevelEndScore()[i].type == parmDl.starType)
			{
				parmDl2 = PortMgr.portGame.LevelEndScore()[i].curr;
			}
		}
        dataType = parmDl.starType;
        dataCount = parmDl2;
		//显示奖励
		ShowReward( parmDl.levelId, PortMgr.portGame.GetLevelFlags().starCount );
	}
	
	void ShowStarTween()
	{
	}
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset. Nothing in this class
	/// calls it.
	/// </summary>
	void Reset()
	{
		isFreshReward = false;
		
		rewards = new List<ReWardKind>();
		curRewards = new ReWardKind();
		
	}
	
	//玩家获得的奖励种类
	public void RewardPlayer( RewardKindType reType, int count)
	{
		
		// The same curRewards object is changed on every call and then added to the list.
		curRewards.kind = reType;
		curRewards.count = count;
		rewards.Add(curRewards);
		
	}
	
	//显示奖励
	public void ShowReward(int level,int starLv)
	{
		
		Debug.Log("level is " + level);
		
		//不同星级获取的奖励id不同
		rewardDatas = PortMgr.portGame.LevelPropsDate_GetLevelProps( level, false, isSceondClick);
		
		normalRewards = new List<PropsDateVO>();
		vipRewards = new List<PropsDateVO>();	
        rewardObj = new List<GameObject>();
		
		for(int i = 0 ; i < rewardDatas.Count ; i ++)
		{
			if( !rewardDatas[i].vip )
			{
				normalRewards.Add( rewardDatas[i] );
			}
			else
			{
				vipRewards.Add( rewardDatas[i] );
			}
		}
		
        for( int i = 0 ; i < normalRewards.Count; i ++)
        {
            PropsDateVO vo = normalRewards[i];
			Item item = ItemManager.instance.GetItem( vo.id );
            if (vo.curCount == 0)
            {
            }
            else
            {
                GameObject Reward1 = (GameObject)Instantiate(rewardLable, normolLableTrans.position + new Vector3(rewardNormolDistance * i, 0, 0), Quaternion.identity);
                Reward1.transform.parent = normolLableTrans;
                Reward1.transform.localScale = Vector3.one;
				Reward1.transform.localPosition = new Vector3(rewardVipDistance * i, 0 ,0);
                // Normal counts are scaled and truncated. For example, curCount 15 with a
                // multiplier of 1.0 shows "x15".
                Reward1.GetComponent<UILabel>().text = "x" + (int)(vo.curCount * goldMulAdd);
                rewardObj.Add(Reward1);
				
                GameObject rewardSprit = (GameObject)Instantiate(rewardSprite, normolTrans.position + new Vector3(rewardNormolDistance * i, 0, 0), Quaternion.identity);
                rewardSprit.transform.parent = normolTrans;
                rewardSprit.transform.localScale = Vector3.one;
				rewardSprit.transform.localPosition = new Vector3(rewardVipDistance * i, 0 ,0);
                rewardSprit.GetComponent<UISprite>().spriteName = vo.spriteName;
                rewardSprit.GetComponent<UISprite>().atlas = GetAtlas(vo.atlasName);
                rewardObj.Add(rewardSprit);
            }

        }
		for (int i = 0; i < vipRewards.Count; i++)
		{
			PropsDateVO vo = vipRewards[i];
			Item item = ItemManager.instance.GetItem( vo.id );
            if (vo.curCount == 0)
            {
            }
            else
            {
                GameObject Reward1 = (GameObject)Instantiate(vipRewardLable, vipLableTrans.position + new Vector3(rewardVipDistance * i, 0, 0), Quaternion.identity);
                Reward1.transform.parent = vipLableTrans;
                Reward1.transform.localScale = Vector3.one;
                Reward1.transform.localPosition = vipLableTrans.position + new Vector3(rewardVipDistance * i, 0, 0);
                Reward1.GetComponent<UILabel>().text = "x" + vo.curCount;
                rewardObj.Add(Reward1);

				GameObject rewardSprit = (GameObject)Instantiate(vipRewardSprite, vipTrans.position + new Vector3(rewardVipDistance * i, 0, 0), Quaternion.identity);
                rewardSprit.transform.parent = vipTrans;
                rewardSprit.transform.localScale = Vector3.one;
                rewardSprit.transform.localPosition = vipTrans.position + new Vector3(rewardVipDistance * i, 0, 0);
                rewardSprit.GetComponent<UISprite>().spriteName = vo.spriteName;
                rewardSprit.GetComponent<UISprite>().atlas = GetAtlas(vo.atlasName);
                // VIP items are reparented under vipParent, so they appear only when
                // ShowVipRewardTrue activates it.
                Reward1.transform.parent = vipParent;
                rewardSprit.transform.parent = vipParent;
                rewardObj.Add(rewardSprit);
            } 
		}
        
		
	}
	
	
	/// <summary>
	/// Maps the three atlas names used in reward data; any other name gives null.
	/// </summary>
	UIAtlas GetAtlas( string _atlasName )
	{
		switch(_atlasName)
		{
		case "MenuCommon":
			return menuCommonAtlas;
		case "headIcon":
			return headIconAtlas;
		case "menuGiftAltas":
			return giftAtlas;
		}
		return null;
	}
	
	public void ShowNormolRewardTrue()
	{
		normolParent.gameObject.SetActive(true);
		datas.SetActive(true);
		GuanKaSprite(dataType, dataCount);
	}
	
	public void ShowVipRewardTrue()
	{
		vipParent.gameObject.SetActive(true);
	}
	
	
	//打开普通宝箱
	public void OpenNormolBox( TweenRotation _twRo , string openBoxName)
	{
		_twRo.enabled = false;

		( (UITweener)_twRo ).SetStartToCurrentValue();
		
		_twRo.gameObject.GetComponent<UISprite>().spriteName = openBoxName;
		normolBox = _twRo.gameObject;
		
		BoomParticle.SetActive(true);
		
		BoomParticle.particleSystem.Play();
		
		Invoke("BoxRemove",boxRemoveTime);
		
	}
	
	public void BoxRemove()
	{
		ShowNormolRewardTrue();
		ShowVipRewardTrue();
		
	}
	
	/// <summary>
	/// Sets how many stars to reveal and reveals the first one.
	/// </summary>
	void ShowStars(int _starCount)
	{
		startCount = _starCount;
        ShowAllStars();
	}
	
	/// <summary>
	/// Each call reveals at most one star and advances curStartCount. Further stars need further
	/// calls, and calls stop having any effect once startCount is reached.
	/// </summary>
	public void ShowAllStars()
	{
		if (curStartCount < startCount)
		{
			stars[curStartCount].SetActive(true);
			( (UITweener)stars[curStartCount].GetComponent<TweenScale>() ).ResetToBeginning();
			( (UITweener)stars[curStartCount].GetComponent<TweenScale>() ).Play(true);
			curStartCount++;
			
		}		
	}
	
	//显示星星爆炸粒子
	public void ShowStarParticle( int _num )
	{
		
		PortMgr.portSound.PlayFx(SndIdInGame.WIN);
		
		if( _num < startCount)
		{
			if( _num == startCount - 1)
			{
				ShowLastTween();
			}
			starParticle[_num].particleSystem.Play();
		}
		
		
	}
	
	public void ShowLastTween()
	{
		for(int i = 0; i < lastTween.Length ; i ++)
		{
			lastTween[i].enabled = true;
		}
	}
	
	public void StartToShowStars()
	{
		ShowStars(PortMgr.portGame.GetLevelFlags().starCount);
	}
	
	/// <summary>
	/// Replays the scale tween of the star at curStartCount without activating it, so curStartCount
	/// must still be a valid index into stars.
	/// </summary>
	public void StartToShowBackGround()
	{
		backGroundKuang.transform.rotation = Quaternion.Euler(Vector3.zero);
		starsBackGround.SetActive(true);
		
		//显示星星对应的UI
		( (UITweener)stars[curStartCount].GetComponent<TweenScale>() ).ResetToBeginning();
		( (UITweener)stars[curStartCount].GetComponent<TweenScale>() ).Play(true);
		
		backGroundParticle.particleSystem.Play();
		
	}
	
	public void OnEndOffGmaeClick()
	{
	}
	
	/// <summary>
	/// IsNoneClick lets only the first exit action through, so AddReward runs once even if the
	/// button is pressed again.
	/// </summary>
	public void OnGoOnClick()
	{
		if( IsNoneClick(EndViewClickType.GO_ON) )
			return;
		
		AddReward();
		
		HideTween();
		
	}
	
    protected override void OnBack()
    {
        OnGoOnClick();
    }
	
	/// <summary>
	/// Credits level gold and the non-VIP rewards, both scaled by goldMulAdd. VIP-flagged rewards
	/// are granted in BuyVipResult. If ShowReward has not run yet, only the gold is added.
	/// </summary>
	public void AddReward()
	{
		int gold = PortMgr.portGame.LevelGetGold();
		DataItemCenter.AddItemCount((int)ItemID.gold, (int)(  gold * goldMulAdd));
		
		bool isVip = DataItemCenter.GetItemCount((int)ItemID.VIP) >= 3;
		
		if( rewardDatas == null)
			return;
		
		for(int i = 0 ; i < rewardDatas.Count ; i ++)
		{
			PropsDateVO vo = rewardDatas[i];
				if (!vo.vip)
					{
						// Items tagged fragment are first recorded as new fragments, then counted.
						if( DataItemCenter.CheckItemTag( vo.id , "fragment" ) )
						{
                            
							UILocalData.SetNewFragment( vo.id , vo.curCount);
						}
						DataItemCenter.AddItemCount(vo.id, (int)(vo.curCount * goldMulAdd));
					}
			
			
		}
	}
	
	/// <summary>
	/// Closes this view and the game view. It clears the weapon selection when no weapon is held,
	/// and when a trial continues it equips the trial item in the matching slot. Finally it loads
	/// the menu.
	/// </summary>
	protected override void HideTweenEnd()
	{
		base.HideTweenEnd();
		
		UIManager.CloseView("EndVictoryView");
		
		UIManager.CloseView(GameView.GameViewName);
		
		int curStarCount  = PortMgr.portGame.GetLevelFlags().starCount ;
		int levelId = BackBomUIInterface.instance.LevelId;
		
		//时间试炼清空武器id
		int i = GameDataManager.getVali(G_DataType.WEAPON_ID);
		if( i ==0 ||DataItemCenter.GetItemCount(i) <= 0)
		{
			GameDataManager.setVal(G_DataType.WEAPON_ID,0);
		}
		//续玩延续试用
		if( TrySystem.instance.ContinueTry()  )
		{
			int itemId = TrySystem.instance.GetTryItem();
			
			if( itemId != 0)
			{
				CheckItem( itemId );
			}
		}
		Loader.GotoMenu();
	}
	
	/// <summary>
	/// The tag checks are independent, so an item with several tags sets each matching slot.
	/// </summary>
	void CheckItem(int _itemId)
	{
		if( DataItemCenter.CheckItemTag(_itemId,"avatar") )
			GameDataManager.setVal(G_DataType.KEY_ROLE_ID,_itemId);
		if( DataItemCenter.CheckItemTag(_itemId,"snowboard") )
			GameDataManager.setVal(G_DataType.KEY_SKATE_ID,_itemId);
		if( DataItemCenter.CheckItemTag(_itemId,"weapon") )
			GameDataManager.setVal(G_DataType.WEAPON_ID,_itemId);
	}
	
	/// <summary>
	/// Returns false only for the first call and records that call's type. Every later call returns
	/// true.
	/// </summary>
	private bool IsNoneClick(EndViewClickType type)
	{
		if(clickType == EndViewClickType.NONE)
		{
			clickType = type;
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Both branches start the chest, because ShowWeapon also calls ChestStart. The first play
	/// additionally sets the selected weapon's count to 1. The reward panels are revealed either
	/// way.
	/// </summary>
	IEnumerator WaitShowCoin()
    {
        yield return new WaitForSeconds(showCoinDely);
		if(DataItemCenter.GetFirstPlayGetWeapon() == 0)
		{
			DataItemCenter.SetFirstPlayGetWeapon();
			ShowWeapon();
		}
		else
			ChestStart();
        BoxRemove();
    }
	
	
	
	
	#region yun pan  excission
	
	/// <summary>
	/// Loaded before GetPushButtonMessage, which reads these ids.
	/// </summary>
	void SetItemId()
	{
		roleid = GameDataManager.getVali(G_DataType.KEY_ROLE_ID);
		skateid = GameDataManager.getVali(G_DataType.KEY_SKATE_ID);
	}
	
	/// <summary>
	/// Picks the first match in this order: role below level 5, board below level 5, weapon below
	/// level 5 (upgrade), weapon at level 5 or above with classLevel below 2 (evolve). Otherwise
	/// pushId is 0. For example, a role at level 5 with a board at level 3 gives pushId = skateid.
	/// </summary>
	void GetPushButtonMessage()
	{
		bool isOver = false;
		isEvoLution = false;
		
		//角色获取推荐进化物品
		Item role = DataItemCenter.GetItem(roleid);
		
		if(role.Level < 5)
		{
			if(!isOver)
			{
				pushId = roleid;
				isOver = true;
			}
		}
		
		//滑板获取推荐进化物品
		Item skate = DataItemCenter.GetItem(skateid);
		
		if(skate.Level < 5)
		{
			if(!isOver)
			{
				pushId = skateid;
				isOver = true;
			}
		}
		
		//判断是否有武器
		
		weaponId = GameDataManager.getVali(G_DataType.WEAPON_ID);
		
		// With no weapon held, pushId is reset to 0 only when neither the role nor the board was
		// already chosen.
		if(weaponId == 0 || DataItemCenter.GetItemCount(weaponId) <= 0)
		{
			if(!isOver)
			{
				pushId = 0;
			}
		}  
		else
		{
			Item weapon = DataItemCenter.GetItem(weaponId);
			
			if(weapon.Level < 5)
			{
				if(!isOver)
				{
					pushId = weaponId;
					isOver = true;
				}
			}
			else	
			{	//判断是否可以转职
				if(DataCenter.GetDataWeapon(weaponId).classLevel < 2)
				{//如果可以进化
					if(!isOver)
					{
						pushId = weaponId;
						isEvoLution = true;
						isOver = true;
					}
				}
			}
			
			if(!isOver)
				pushId = 0;
		}
		
	}
	/// <summary>
	/// For an upgrade, the shown count is 5 minus the item's level. For example, level 2 shows 3;
	/// evolution hides the count and shows the particle instead.
	/// </summary>
	void RefreshPushButton()
	{
		
		if(pushId == 0)
		{
			upgradeButton.SetActive(false);
			wantStrongButton.SetActive(false);
		}
		else
		{
			upgradeButton.SetActive(true);
			wantStrongButton.SetActive(true);
			
			if(isTest)
			{
				btnSprite.spriteName = "tuisong_huoqu";
				
				levelNumObj.SetActive(false);
			}
			else
			{
				if(!isEvoLution)
				{//升级
					btnSprite.spriteName = "upgrade_word";
					btnSprite.MakePixelPerfect();
					
					levelNumObj.SetActive(true);
					
					int tempLevel = 5 - ItemManager.instance.GetItem(pushId).Level;
					
					Debug.LogError("_itemid = " + pushId + " Level = " + tempLevel);
					
					levelNumCount = tempLevel;
					
					yellowEvoParticle.SetActive(false);
				}
				else
				{//进化
					yellowEvoParticle.SetActive(true);
					btnSprite.spriteName = "EvolutionGreen";
					btnSprite.MakePixelPerfect();
					
					levelNumObj.SetActive(false);
				}
			}
		}		
			
	}
	
	void Update()
	{
		levelNum.SetValue(levelNumCount);
		
	}
	
	/// <summary>
	/// The non-test path opens the one-key upgrade view and hides this one. OnEnable refreshes the
	/// recommendation when this view is shown again.
	/// </summary>
	public void OnPushClick()
	{
		
		
		if(isTest)
		{
			//显示窗口
			UIManager.CloseView("EndVictoryView");
			
			UIManager.OpenView(PhysicPackageView.PhysicalView,"None");
			
			PhysicPackageView.instance.PushAtEnd(1, pushId);
		}
		else
		{
			UIManager.OpenView(OneKeyOverView.keyView,"None");
			
			OneKeyOverView.instance.initView(pushId, 0);
			
			this.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The button text takes its price from charge item 11, and the badge is chosen by the VIP
	/// count. At a count of 3 the buy button is hidden.
	/// </summary>
	void RefreVipMessage()
	{
		
		UILocalData.SetButtonAdvanceTxt(buyVipLable, PaymentManager.instance.getChargeItem(11).money, "下一级VIP需要{0}元", true );
		UILocalData.SetPayButton(ButtonType.享受特权, null, vipButtonLableSprite);
		int itemCount = DataItemCenter.GetItem((int)ItemID.VIP).Count;
		int levelVip = DataItemCenter.GetItem((int)ItemID.VIP).Level;
		
		vipSprite.spriteName = GetVipSpriteName(itemCount);
		
		if(itemCount >= 3)
		{
			vipBtn.SetActive(false);	
		}
	
	}
	
	/// <summary>
	/// The price is the buy entry whose count equals the current count plus one; for example, a
	/// count of 1 uses the entry with count 2. If no entry matches, the price is 0. When the count
	/// is already 3 or more, isClick stays set, so later taps return at once.
	/// </summary>
	public void OnGetVipClick()
	{
		if(isClick) return;
		
		isClick = true;
		
		Item item = ItemManager.instance.GetItem(ItemID.VIP);
		
		Debug.Log("vip count is " + item.Count);
		Debug.Log("vip count is " + item.Level);
		
		if(item.Count < 3)
		{
			DataPropBuyVO[] propVo = DataCenter.GetPropBuyLevelList((int)ItemID.VIP);
			
			int price = 0;
			
			for(int i = 0; i < propVo.Length; i ++)
			{
				if(propVo[i].count == item.Count + 1)
				{
					price = propVo[i].price;
					break;
				}
			}
			
		    SDKBuy.instance.ItemBuy((int)ItemID.VIP,1,price,new SDKBuyHandle(BuyVipResult),PayPos.END_GIFT);
		}
		else
		{
			UIManager.instance.ShowAlertTip("奖励已领取");
		}
	}
	
	/// <summary>
	/// On success, grants the daily gift tier that matches the new VIP count: 1 and 2 map to their
	/// own tiers, and any other count uses tier 3 and sets the count to 3. The gift table is keyed
	/// by the day of the month. It then grants the VIP rewards unscaled and rebuilds the rewards
	/// and the VIP UI.
	/// </summary>
	void BuyVipResult(bool isSuccess)
	{
		isClick = false;
		if(isSuccess)
		{			
			int vipCount = DataItemCenter.GetItemCount((int)ItemID.VIP);
			
			if(isSuccess)
			{
				DataDailyGiftVO vo = DataCenter.GetDailyGiftList(System.DateTime.Now.Day);
				
				string message = "";
				
				
				for(int i = 0; i < ShowVipGainStr; i ++)
				{
					message += "\n";
				}
				
				switch(vipCount)
				{
				case 1:
					
					message = ReceiveRewardFunc(message, vo.everyDayGetItemV1);
					DataItemCenter.SetItemCount((int)ItemID.VIP, 1);
					break;
				case 2:
					message = ReceiveRewardFunc(message, vo.everyDayGetItemV2);
					
					DataItemCenter.SetItemCount((int)ItemID.VIP, 2);
					break;
				default:
					message = ReceiveRewardFunc(message, vo.everyDayGetItemV3);
					
					DataItemCenter.SetItemCount((int)ItemID.VIP, 3);
					break;
				}
				
				UIManager.instance.ShowAlertTip(message);
				
				if(vipRewards != null)
				{
					foreach(PropsDateVO p in vipRewards)
					{
						DataItemCenter.AddItemCount(p.id, p.curCount);
					}
				}
				
				isSceondClick = true;
				
				RefreshReward();
				
				RefreVipMessage();
			}
		}			
	}
	
	/// <summary>
	/// Grants each item and appends a line "name×count" to the message for each one.
	/// </summary>
	string ReceiveRewardFunc(string _str, DataDailyGiftItem[] _everyDayGetItemV)
	{
		string message = _str;
		
		for(int i = 0; i < _everyDayGetItemV.Length; i ++)
		{
			if(DataItemCenter.CheckItemTag(_everyDayGetItemV[i].itemId, "fragment"))
			{
				UILocalData.SetNewFragment(_everyDayGetItemV[i].itemId, _everyDayGetItemV[i].count);
			}
			DataItemCenter.AddItemCount(_everyDayGetItemV[i].itemId, _everyDayGetItemV[i].count);
			
			message = message  + DataItemCenter.GetItem(_everyDayGetItemV[i].itemId).name + "×" + _everyDayGetItemV[i].count + "\n";
		}
		
		return message;
	}
	
	/// <summary>
	/// Destroys the spawned reward objects and rebuilds them for BackBomUIInterface's level id, so
	/// that the list now reflects isSceondClick.
	/// </summary>
	public void RefreshReward()
	{
        if (rewardObj != null)
        {
            foreach (GameObject o in rewardObj)
            {
                Destroy(o);
            }
        }
		isFreshReward = true;
		rewardObj = null;
		ShowReward( BackBomUIInterface.instance.LevelId , PortMgr.portGame.GetLevelFlags().starCount );
	}
	
	/// <summary>
	/// 0 and 1 have their own badges; every other value, including negative ones, gets the diamond
	/// badge.
	/// </summary>
	public string GetVipSpriteName(int level)
	{
		switch (level)
		{
		case 0:
			return "GoldVipReward";
		case 1:
			return "WhiteGoldVipReward";
		default:
			return "DiamondVipReward";
		}
	}
	
	
	float GetCoinMul()
	{
		return 1.0f;
	}
	
	//显示宝箱
	public void ChestStart()
	{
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
	
	public void ShowCardSystem()
	{
		cardSystem.SetActive(true);
	}
	
	
	/// <summary>
	/// Hides the mask and starts a push offer chosen by the earned stars: 1 or 2 stars use
	/// THREESTAR, 3 stars use FIVESTAR, and any other count starts none.
	/// </summary>
	public void ShowPush()
	{
		chestZHE_ZHAO.SetActive(false);
			switch (PortMgr.portGame.GetLevelFlags().starCount)
			{
			case 1:
			case 2:
				PushManager.StartPush(UILocalData.preGuanQia, DataPushGameSite.THREESTAR, DataPushPlayTimesType.ALL);
				break;
			case 3:
				PushManager.StartPush(UILocalData.preGuanQia, DataPushGameSite.FIVESTAR, DataPushPlayTimesType.ALL);
				break;
			}
	}
	
	void ShowWeapon()
	{
		
		ChestStart();
		
		DataItemCenter.SetItemCount(GameDataManager.getVali(G_DataType.WEAPON_ID), 1);
	}
	#endregion
}

public class rewardItem
{
}

/*
 * Drives the in-race HUD of an NGUI game screen: one GameView, stored in the static instance field
 * during Awake, receives calls from the game side to redraw the speed digits, lap counter, timer,
 * rank, collect counters, energy bar, skill widgets and ghost life bars. It also handles the
 * pause, attack, speedup and purchase buttons. Awake loads the level data and sprite-name prefixes
 * before Start picks the active panels for the level type and decides whether the trial weapon
 * panel opens. OnUpdate ticks the speedup cooldown, the skill widgets and the trial timer each
 * frame. Purchase flows pause the game and disable buttons first, and the SDKBuy callbacks
 * re-enable the buttons and unpause whether or not the purchase succeeded. Tutorial push calls
 * store push IDs and toggle buttons, and later clicks read those IDs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏界面
/// </summary>
public class GameView : BaseTweenView
{

	/// <summary>
	/// GameView实例
	/// </summary>
	public static GameView instance;
	/// <summary>
	/// Name passed to UIManager when another view opens with this view as its parent, as in
	/// OnClickPause and OnSpeedupClick.
	/// </summary>
	public const string GameViewName = "GameView";

	/// <summary>
	/// 暂停
	/// </summary>
	public BoxCollider pauseButton;

    /// <summary>
    /// Sprite name is set once in Start from the role id.
    /// </summary>
    public UISprite m_role;
    public UnityEngine.GameObject m_rankName;
    public UnityEngine.GameObject m_time;

    public UnityEngine.GameObject m_timeglass;
    public UINum m_timeglassUI;
    /// <summary>
    /// Loaded in Awake from the current level id and game type. SetTime, SetTime1, SetCollect and
    /// ShowScoreThing read it, so it must exist before Start runs.
    /// </summary>
    public DataLevelVO dataLevelVO;

    /// <summary>
    /// 游戏跑道
    /// </summary>
    public UnityEngine.GameObject m_road;

    /// <summary>
    /// 暂停按钮对象
    /// </summary>
    public UnityEngine.GameObject pauseButtonObj;

    /// <summary>
    /// Set by OnClickPause and cleared only by SetResePause, so a second pause is refused until
    /// then.
    /// </summary>
    private bool isPause = false;

    /// <summary>
    /// 游戏结束
    /// </summary>
    public bool gameEnd = false;

    /// <summary>
    /// When false, OnBack does nothing. Toggled through the tutorial push CallPushSetActive.
    /// </summary>
    private bool isPauseOnBackEnable = true;

	/// <summary>
	/// 速度速度
	/// </summary>
	string speedSprTag;

	/// <summary>
	/// 速度数值
	/// </summary>
	public UISprite[] speedSprArr;

	/// <summary>
	/// 速度实心图片
	/// </summary>
	public UISprite speedSpr;

	/// <summary>
	/// 跑道距离标签，前缀
	/// </summary>
	string roundCurrTag;

	/// <summary>
	/// 跑道距离标签，后缀
	/// </summary>
	string roundTotalTag;

	/// <summary>
	/// 当前跑道距离,
	/// </summary>
	public UISprite roundCurr;

	/// <summary>
	/// 跑道距离总值
	/// </summary>
	public UISprite roundTotal;

	/// <summary>
	/// 时间标签
	/// </summary>
	string timeSprTag;

	/// <summary>
	/// 时间数值
	/// </summary>
	public UISprite[] timeSprArr;

	/// <summary>
	/// 冒号
	/// </summary>
	public UISprite[] ColonLable;

	/// <summary>
	/// rank数值
	/// </summary>
	public UnityEngine.GameObject rankObj;

	/// <summary>
	/// 当前排名
	/// </summary>
    public UINum rankLab;

	/// <summary>
	/// Shows the player's own rank, while rankLab shows the number of racers; both are set in
	/// SetRank.
	/// </summary>
	public UINum rankLabPlayer;

	public List<UISprite> m_rankHeroList;
    public List<UISprite> m_rankBackground;
	/// <summary>
	/// Lets SetRank hide rankObj only on the first call with isShow false.
	/// </summary>
	private bool rankIsShow = true;
	/// <summary>
	/// Seconds between rank redraws. SetRank adds deltaTime to curRankShowTime until this value
	/// would be passed.
	/// </summary>
	public float rankShowTime = 1f;
	private float curRankShowTime = 0f;
	/// <summary>
	/// Scale used on the player rank label while the player is first; other ranks use scale one.
	/// </summary>
	public float scaleBig = 1.2f;
	
	/// <summary>
	/// 收集物品
	/// </summary>
    public UnityEngine.GameObject collectItemPrefab;
    /// <summary>
    /// Built on the first useful SetCollect call. Entry 0 is the prefab's own component; the rest
    /// are clones of it.
    /// </summary>
    private GameViewCollectItem[] collectItemList;
	/// <summary>
	/// Vertical step between collect rows: row i sits at the prefab position plus (0,
	/// collectItemGap * i), so with 40 the third row sits 80 above the first.
	/// </summary>
	public float collectItemGap = 40f;
	/// <summary>
	/// Indexes into the LevelCollectVO array passed to SetCollect, with METER entries moved to the
	/// front. Row i of collectItemList shows collectList[collectIndList[i]], so the array order
	/// must stay the same between calls.
	/// </summary>
	public List<int> collectIndList = new List<int>();
    /// <summary>
    /// Holds METER indexes only while the rows are being built, before they are inserted at the
    /// front of collectIndList.
    /// </summary>
    private List<int> collectDistance = new List<int>();
	/// <summary>
	/// Cleared when the level has no collectable besides TIME and SCORE, which stops SetCollect
	/// from trying to build rows again.
	/// </summary>
	private bool isShowItem = true;
	/// <summary>
	/// 能量条
	/// </summary>
	public UISprite m_progressBar;
	public UnityEngine.GameObject m_starsProgress;
    public List<UnityEngine.GameObject> m_stars;
    public List<UINum> m_starsNum;
    public UISprite m_collectItem;

    /// <summary>
    /// Last credit count that raised an alert, so the alert reports only the increase.
    /// </summary>
    private int last_HuaFei_Count = 0;

    public UILabel HuaFeiLable;
    public UnityEngine.GameObject HuaFeiObj;
    public string huaFeiTxt;
    /// <summary>
    /// Current credit count kept as text; GetHuaFeiCount parses it back and treats empty as zero.
    /// </summary>
    private string huaFeiCountTxt = "";

    /// <summary>
    /// Starts at 2. SetHuaFeiFuHuoTimes subtracts one per call, and GetHuaFeiFuHuoTimes reads it.
    /// </summary>
    private int huaFeiFuHuoTimes = 2;
    /// <summary>
    /// Set only by ShowScoreThing for the METER, SCORE, TIME and PRICE level types; while false,
    /// SetCollect returns at once.
    /// </summary>
    private bool canSetCollect = false;

    /// <summary>
    /// One explosion object per star. Each is activated and played once, when the collect count
    /// first reaches that star's value.
    /// </summary>
    public List<UnityEngine.GameObject> m_starsExplorsion;
	/// <summary>
	/// 米收集个数
	/// </summary>
	public UINum m_meterNum;

    public UnityEngine.GameObject m_meterGroup;

	public UnityEngine.GameObject m_light;
	/// <summary>
	/// Lerp factor multiplier for the progress bar and light. At deltaTime 1/60 it gives 30/60 =
	/// 0.5, so each frame closes half the remaining gap.
	/// </summary>
	public float m_damping=30f;

    /// <summary>
    /// 能量条
    /// </summary>
	public UISprite energySprite;
	public float energyValue=0f;
	public float addEnergyValue=0f;
	public float maxEnergy=0;
	public float minEnergy=0;
	/// <summary>
	/// 速度锚点
	/// </summary>
	public UnityEngine.Transform[] roadMapAvatarList;
 
    /// <summary>
    /// 演出队列
    /// </summary>
    public HowinFloatingManager comboTween;

    /// <summary>
    /// 演出前缀或动画
    /// </summary>
    public string[] comboTag;
    
    public float m_tweenTime;

    /// <summary>
    /// 得分播放序列
    /// </summary>
    public HowinFloatingManager scoreTween;

    /// <summary>
    /// AddScore picks scoreTag[scoreStartInd[(int)type] + id]. For example, a start index of 4 and
    /// id 2 uses scoreTag[6].
    /// </summary>
    public string[] scoreTag;
    public int[] scoreStartInd;

    /// <summary>
    /// True until the first SetAvatarData call with data, which activates the road avatars and sets
    /// their sprites once.
    /// </summary>
    private bool m_avatarDataName=true;

    /// <summary>
    /// True until the first SetAvatarData pass over the rank panel, which activates the backgrounds
    /// and sets their name sprites once.
    /// </summary>
    private bool m_avatarDataRankName=true;
	/// <summary>
	/// 进度条滑动图片
	/// </summary>
    public UnityEngine.GameObject m_slideSprite;



    /// <summary>
    /// 技能面板
    /// </summary>
    public UnityEngine.GameObject m_skillPoint;
    /// <summary>
    /// Target local position that skillPointRun moves m_skillPoint toward. It is set in
    /// SkillStopTime.
    /// </summary>
    Vector3 m_skillVec3;
    /// <summary>
    /// 技能英雄
    /// </summary>
    public UITexture skill_hero;
    /// <summary>
    /// Indexed by skill_heroIndex, so it needs an entry for each role id above 100 that can be
    /// chosen.
    /// </summary>
    public List<Texture2D> skill_heroTexture;
    /// <summary>
    /// 技能CD
    /// </summary>
    public UISprite skill_skillCD;
    /// <summary>
    /// 技能道具icon
    /// </summary>
    public UISprite skill_skillIcon;
    /// <summary>
    /// 停止加油
    /// </summary>
    public UnityEngine.GameObject skill_EffectStopFuel;
    /// <summary>
    /// 技能激活瞬间特效
    /// </summary>
    public UnityEngine.GameObject skill_light;
    /// <summary>
    /// 冰冻
    /// </summary>
    public UnityEngine.GameObject skill_ice;
    /// <summary>
    /// 消失
    /// </summary>
    public UnityEngine.GameObject skill_disappear;
    /// <summary>
    /// Set by SkillStopTime, and no line in this class clears it, so skillPointRun keeps steering
    /// m_skillPoint from then on.
    /// </summary>
    bool skill_run=false;
    /// <summary>
    /// Cleared by the first SetAvatarData call with data.
    /// </summary>
    private bool m_skill=true;
    public bool skill_show=false;
    /// <summary>
    /// Role id minus 101, computed in Start. Role 100 gives -1, which leaves the skill hero hidden.
    /// </summary>
    public int skill_heroIndex=0;
    /// <summary>
    /// 技能时间
    /// </summary>
    public float skill_time=3f;
    /// <summary>
    /// Countdown in seconds. SkillAddFruit resets it to skill_time when the skill is ready, and the
    /// skill methods lower it by deltaTime without going below zero.
    /// </summary>
    public float skill_tempTime=0f;
    /// <summary>
    /// 技能激活闪光
    /// </summary>
    public bool skill_showLight=false;

    /// <summary>
    /// 出现左侧生命条,生命条背景间距
    /// </summary>
    public UnityEngine.GameObject[] lifeGroupList;
    /// <summary>
    /// Vertical offset added above each ghost's screen position in SetAvatarLife.
    /// </summary>
    public float lifeSprGap=0f;
    public UISprite[] lifeSprList;
    AvatarLifeViewVO[] lifeVOList;
    /// <summary>
    /// Distance at which a life bar shrinks to lifeMinScale. Closer ghosts scale linearly up to 1.
    /// </summary>
    public float lifeMaxDistance = 30f;

    public float lifeMinScale=0.3f;
    /// <summary>
    /// 减少生命值
    /// </summary>
    public HowinFloatingManager hurtTweenSrc;

    /// <summary>
    /// 幽灵复活
    /// </summary>
    public string ghostResetTag = "已复活";

    public TweenAlpha killAlphaTween;

    public TweenScale killScaleTween;

    /// <summary>
    /// 击杀
    /// </summary>
    public UISprite killImg;
    public UISprite killIocn;
    public string killTipTag;

    public string[] killIconNameList;

    /// <summary>
    /// Kill count that fills killIocn completely. KillGhost caps the count at this value.
    /// </summary>
    public float killCountMax=7;
    /// <summary>
    /// First argument to comboTween.PlayMove for kill and revive tips.
    /// </summary>
    public int killTweenInd=1;

    /// <summary>
    /// 技能图标来回移动
    /// </summary>
    public UnityEngine.AnimationCurve repeatCurve;
    /// <summary>
    /// The repeat arrays are indexed by an ItemRepeatType value minus one, clamped to the last
    /// entry, in RepeatTip and UpdateWeaponIcon.
    /// </summary>
    public string[] repeatSprintList;
    public Vector3[] repeatEndPointList;
    public Vector2[] repeatSizeList;
    public float repeatTime;
    /// <summary>
    /// Each name must end in digits. SetPhoneSprite matches those trailing digits against a card
    /// count.
    /// </summary>
    public string[] phoneCardSpriteName;
    public UIAtlas phoneCardSpriteAtlas;

    public UnityEngine.GameObject repeatTipSrc;
    /// <summary>
    /// Stack of inactive repeat tip objects. GetRepeatTip takes from the end and ReturnRepeatTip
    /// pushes back.
    /// </summary>
    List<GameObject> repeatTipPool = new List<GameObject>();
    /// <summary>
    /// True until the first GetRepeatTip call, which seeds the pool with repeatTipSrc itself.
    /// </summary>
    private bool repeatInit = true;

    #region 攻击按钮
    /// <summary>
    /// 攻击可按击目标
    /// </summary>
    public UnityEngine.Transform attackTarget;
    /// <summary>
    /// 攻击道具图标
    /// </summary>
    public UISprite attackWeaponIcon;
    /// <summary>
    /// 攻击道具空图片
    /// </summary>
    public string attackWeaponEmpty;
    /// <summary>
    /// 可攻击提示动画
    /// </summary>
    public TweenScale attackAllowTween;
    #endregion

    #region 效果1模式
    /// <summary>
    /// 道具碰撞
    /// </summary>
    public UnityEngine.GameObject rank;
    public UnityEngine.GameObject energy;
    public UnityEngine.GameObject gainThing;
    #endregion

    #region cocos推送动态显示的按钮
    /// <summary>
    /// 左
    /// </summary>
    public UnityEngine.GameObject pushActiveLeftBtn;
    /// <summary>
    /// 右
    /// </summary>
    public UnityEngine.GameObject pushActiveRightBtn;
    /// <summary>
    /// 攻击
    /// </summary>
    public UnityEngine.GameObject pushActiveAttackBtn;

    /// <summary>
    /// 暂停
    /// </summary>
    public UnityEngine.GameObject pushActivePauseBtn;
    #endregion

    /// <summary>
    /// 最后一圈显示提示
    /// </summary>
    public UnityEngine.GameObject lastRoundObj;

	#region 加速道具处理
	/// <summary>
	/// 加速道具面板
	/// </summary>
	public UnityEngine.GameObject speedupItemObj;

	/// <summary>
	/// 加速道具按钮碰撞
	/// </summary>
	public BoxCollider speedUpItemCollider;

	/// <summary>
	/// 加速道具文本
	/// </summary>
	public UILabel speedupItemLab;

	/// <summary>
	/// 加速道具动画
	/// </summary>
	[DortanorInspector(label = "加速道具呼吸动画")]
	public TweenScale speedupItemTween;

	/// <summary>
	/// cd d图片
	/// </summary>
	public UISprite cdBgSprite;

	/// <summary>
	/// 解锁加速道具等级
	/// </summary>
	public int speedupOpenLevel = 3;

    /// <summary>
    /// 加速按钮推送点击事件ID
    /// </summary>
    private int speedupClickPushId = -1;

    /// <summary>
    /// 加速道具图片名字
    /// </summary>
    public string speedItemSpriteName = "";

	/// <summary>
	/// 加速按钮是否可按击
	/// </summary>
	private bool isSpeedButtonCanPress = true;

	/// <summary>
	/// cd时间
	/// </summary>
	public float cdTime = 3f;

	/// <summary>
	/// 当前cd时间
	/// </summary>
	float curCdTime = 0f;

	/// <summary>
	/// cd状态
	/// </summary>
	bool isOnCd = false;
	#endregion



    /// <summary>
    /// 体验面板
    /// </summary>
    public UILabel tryTimeLable;
    public UnityEngine.GameObject tryPanelObj;
    public UnityEngine.GameObject tryAdvanceObj; 
    public UILabel buyTryWeaponLable;
    public UILabel buyTryLableWord;

    /// <summary>
    /// 跳转购买碰撞
    /// </summary>
    public UnityEngine.BoxCollider buyTryCollider;

    /// <summary>
    /// 购买武器ID
    /// </summary>
    [DortanorInspector(label = "购买武器ID")]
    public int[] weaponBuyIdList = new int[] { 1100, 1103, 1106, 1109 };
    /// <summary>
    /// 体验物品是否已购买
    /// </summary>
    bool isTryBuyEnable = false;
    /// <summary>
    /// 能否点购买按钮
    /// </summary>
    bool isCanBuy = false;
    /// <summary>
    /// 第一次点击打开付费界面
    /// </summary>
    bool isFirstPress = true;

    /// <summary>
    /// 体验状态开关
    /// </summary>
    bool isStartToShowTrySystem = false;

    /// <summary>
    /// 加速摇杆开关
    /// </summary>
    public GameViewSpeedupActiveVO[] speedupActiveList;
    /// <summary>
    /// 是否已注册体验事件
    /// </summary>
    bool isTryEventResign = false;
    /// <summary>
    /// Only ever set to true, which makes SignCloseFuncToTrySystemEvent act once.
    /// </summary>
    bool isSignToTrySytem = false;
    /// <summary>
    /// Starts at ALL so that the SetSpeedupType(NONE) call in Start is not skipped by the
    /// same-value check.
    /// </summary>
    SpeedUpType speedupOldType = SpeedUpType.ALL;

    #region V
    /// <summary>
    /// V文本，嘲讽
    /// </summary>
    public UnityEngine.GameObject vLableObj;
    /// <summary>
    /// Replayed from the start each time the V label appears.
    /// </summary>
    public TweenPosition nameLableTWP;
    public UILabel vNameLable;
    public string VTxt;
    /// <summary>
    /// 能否显示嘲讽文本
    /// </summary>
    bool canShowVLable = false;
    /// <summary>
    /// 显示嘲讽文本的时间区间
    /// </summary>
    public float minRVtime = 1;
    /// <summary>
    /// StartToShowVLable is scheduled after a random float delay between minRVtime and maxRVtime
    /// seconds.
    /// </summary>
    public float maxRVtime = 5;

    #endregion

    /// <summary>
    /// 进阶武器
    /// </summary>
    public UnityEngine.GameObject weaponUpgradeButton;
    /// <summary>
    /// When assigned, pay button text goes to this sprite; otherwise ShowWeaponUpgradeButton uses
    /// weaponUpgradeLable.
    /// </summary>
    public UISprite weaponUpgradeSpriteLable;
    public UILabel weaponUpgradeLable;
    /// <summary>
    ///  一键满级
    /// </summary>
    public UILabel oneKeyUpgradeLable;
    /// <summary>
    ///  一键满级 碰撞器
    /// </summary>
    public UnityEngine.BoxCollider buyOneKeyCollider;

    /// <summary>
    /// 进阶武器文字
    /// </summary>
    public string evolutionName;
    public string upgradeName;

    /// <summary>
    /// The back key routes to the pause button unless a tutorial push has disabled it. OnClickPause
    /// applies its own guards after this.
    /// </summary>
    protected override void OnBack()
    {
        if (isPauseOnBackEnable)
            OnClickPause();
    }

    /// <summary>
    /// Clears the pause guard and the base isBack flag. Until this runs, OnClickPause returns early
    /// and no new pause view can open.
    /// </summary>
    public void SetResePause()
    {
        isPause = false;
        isBack = false;
    }

	/// <summary>
	/// Runs before Start. InitTag reads entry 0 of speedSprArr and timeSprArr, so both arrays need
	/// at least one element and non-empty sprite names.
	/// </summary>
	void Awake ()
    {
		
		instance = this;
        dataLevelVO = DataCenter.GetDataLevel(GameDataManager.getVali (G_DataType.Game_Level), PortMgr.portGame.LevelGetLevelGameType());
        InitTag();

	}
	
	/// <summary>
	/// Must run after Awake because ShowScoreThing reads dataLevelVO. Panel visibility depends on
	/// the level type, and the trial panel depends on the equipped weapon.
	/// </summary>
	void Start () {
		
		// The speed fill stays empty until the first SetSpeed call.
		this.speedSpr.fillAmount = 0;

        ShowScoreThing();

		// Role ids are offset by 100. For example, role 103 gives sprite "hero3" and
		// skill_heroIndex 2.
		this.m_role.spriteName = "hero" + (GameDataManager.getVali(G_DataType.R_Role) - 100);
		
		skill_heroIndex=GameDataManager.getVali(G_DataType.R_Role)-100-1;
		
		if (skill_heroIndex !=-1)
		{
			skill_hero.gameObject.SetActive(true);
			skill_hero.mainTexture=skill_heroTexture[skill_heroIndex];
		}

		//攻击道具
		UpdateWeaponIcon ();

		ShowSpeedupItem(true);

        // The trial panel opens either for a running trial whose item is the equipped weapon, or
        // for an equipped weapon the player owns none of. Both routes clear isFirstPress so
        // OnClickAttack skips its first-press block, register ActiveCheckTry, and set isCanBuy.
        if (TrySystem.instance.ContinueTry())
        {
            // When the trial item differs from the equipped weapon, this return also skips the
            // SetSpeedupType(NONE) call at the end of Start.
            if (TrySystem.instance.GetTryItem() != GameDataManager.getVali(G_DataType.R_Weapon))
                return;

            int weaponId = TrySystem.instance.GetTryItem();

            if (weaponId != 0)
            {
                isFirstPress = false;

                ResignEvent();
                isCanBuy = true;
                ShowTryPanel();
                SignCloseFuncToTrySystemEvent();
            }
        }
        else
        {
            if (
                (GameDataManager.getVali(G_DataType.R_Weapon) != 0)
                &&
            (DataItemCenter.GetItemCount(GameDataManager.getVali(G_DataType.R_Weapon)) <= 0)
            )
            {
                int weaponId = GameDataManager.getVali(G_DataType.R_Weapon);

                if (weaponId != 0)
                {
                    isFirstPress = false;

                    ResignEvent();
                    isCanBuy = true;
                    ShowTryPanel();
                    SignCloseFuncToTrySystemEvent();
                }
            }
        }
		
		// Deactivates every speedupActiveList object whose typeList lacks NONE and activates the
		// others.
		SetSpeedupType(SpeedUpType.NONE);


	}

    /// <summary>
    /// Plays the base show tween and starts the repeating V-label schedule, which SetCanShowVLable
    /// starts only once.
    /// </summary>
    public void ShowViewNow()
    {
        ShowTweenInvoke();

        SetCanShowVLable();
    }

    /// <summary>
    /// Counterpart of PauseButtonDisable. The purchase callbacks call it after SDKBuy reports back,
    /// whatever the result.
    /// </summary>
    public void PauseButtonEnable()
	{
        buyOneKeyCollider.enabled = true;
        pauseButton.enabled = true;
		speedUpItemCollider.enabled = true;
		attackUpItemCollider.enabled = true;
		buyTryCollider.enabled = true;
	}

	/// <summary>
	/// Called before purchase or gift views open over a paused game, so taps on the pause, speedup,
	/// attack and trial-buy buttons are ignored meanwhile.
	/// </summary>
	public void PauseButtonDisable()
	{
        buyOneKeyCollider.enabled = true;
        pauseButton.enabled = false;
		speedUpItemCollider.enabled = false;
		attackUpItemCollider.enabled = false;
		buyTryCollider.enabled = false;

	}

	/// <summary>
	/// Tutorial push id stored by CallPush or CallPushSetButtonEvent. Zero or less means the click
	/// starts nothing.
	/// </summary>
	int teachLeftClickPushId = 0;
	public void OnClickLeftBtn()
	{
		// The stored id is not cleared, so every later left click starts the same push until a new
		// id replaces it.
		print ("左按钮 "+teachLeftClickPushId);
		if (teachLeftClickPushId > 0)
		{
			PushManager.StartPush (teachLeftClickPushId);
		}
	}

	int teachRightClickPushId = 0;
	public void OnClickRightBtn()
	{
		print ("右按钮 "+teachRightClickPushId);
		if (teachRightClickPushId > 0)
		{
			PushManager.StartPush (teachRightClickPushId);
		}
	}

    /// <summary>
    /// 挑战中游戏暂停
    /// </summary>
    public bool pausePushBln = false;
    /// <summary>
    /// Consumed by the next successful pause. OnClickPause passes it to PauseView and then resets
    /// it to 0.
    /// </summary>
    int pausePushId = 0;
    /// <summary>
    /// 暂停点击
    /// </summary>
	public void OnClickPause()
    {
        // Ignored while already paused, after gameEnd is set, or while pausePushBln is set by a
        // tutorial push.
        if (isPause || gameEnd)
        { return; }
        if (pausePushBln)
        {
            return;
        }
        // Set before the view opens, so a repeated click or back press returns at the first check.
        isPause = true;

        PortMgr.portGame.PauseManager_SetPause(true);

        UIManager.OpenView("PauseView", "GameView");

        // The tutorial id reaches PauseView only once, after the view has been opened and its
        // instance exists.
        if (pausePushId != 0)
        {
            PauseView.instance.SetIsPush(pausePushId, true);
            pausePushId = 0;
        }

	}

	/// <summary>
	/// 设置速度
	/// </summary>
	/// <param name="currVal">当前值</param>
	/// <param name="toatlVal">总值</param>
	/// <param name="scaleVal">缩放值</param>
	public void SetSpeed (float currVal, float toatlVal, float scaleVal) {
		// Pads the scaled value with zeros to the number of digit sprites. For example, with 3
		// sprites, currVal 12.5 and scale 2 give 25 and then "025", so the sprites become
		// speedSprTag plus '0', '2' and '5'. A value with more digits than sprites shows only its
		// leading digits.
		char[] newStr = Mathf.FloorToInt(currVal * scaleVal).ToString("D" + speedSprArr.Length).ToCharArray ();

		for (int i = 0; i < speedSprArr.Length; i++) {

			speedSprArr [i].spriteName = speedSprTag + newStr [i];


		}

		// The bar shows the unscaled ratio. For example, currVal 12.5 of 50 fills a quarter.
		speedSpr.fillAmount = currVal / toatlVal;


	}
	
	/// <summary>
	/// 设置当前跑道距离,
	/// </summary>
	public void SetRound (int currVal, int totalVal) {
		// The prefixes come from InitTag, so a current lap of 2 selects roundCurrTag followed by
		// "2".
		roundCurr.spriteName = roundCurrTag + currVal;

		roundTotal.spriteName = roundTotalTag + totalVal;

	}
	
	/// <summary>
	/// 设置时间
	/// </summary>
	public void SetTime (float currVal) {


        // Levels that show the hourglass use the countdown display in SetTime1 instead of the
        // digit clock.
        if (m_timeglass.activeSelf)
        {
            SetTime1(currVal);

            return;
        }

        int currValInt=Mathf.FloorToInt(currVal);
        bool CurrColor = false;

        DataLevelVO tempLevel = dataLevelVO;
        // In SCORE levels the clock turns red once the elapsed whole seconds reach 10 below the
        // first star value while at most one star is earned. For example, with a first star at 60
        // it turns red from 50 seconds.
        if (tempLevel.levelType == LevelType.SCORE)
        {
            if (currValInt >= tempLevel.StarValue()[0] - 10 && PortMgr.portGame.GetLevelFlags().starCount <= 1)
            {
                CurrColor = true;
            }
            else
            {
                CurrColor = false;
            }
        }

        // Builds minutes, seconds and a 0–59 value from the fraction of a second. For example,
        // 75.5 gives "01", "15" and "30", so newStr is "011530". Past 99 minutes the minutes take
        // three characters and shift the rest.
        char[] newStr = string.Format("{0:D2}{1:D2}{2:D2}", Mathf.FloorToInt(currValInt / 60), currValInt % 60,Mathf.FloorToInt((currVal - currValInt) * 60)).ToCharArray();



		// Sprites beyond the formatted length are left as they were.
		for (int i = 0; i < timeSprArr.Length; i++) {
            
			if (newStr.Length > i)
            {
                if (CurrColor)
                {
                    timeSprArr[i].spriteName = "time-red-num-" + newStr[i];
                }
                else
                {
                    timeSprArr[i].spriteName = "time-white-num-" + newStr[i];
                }

            }
		}
        // Colon sprites follow the same colour as the digits.
        for (int i = 0; i < ColonLable.Length; i++)
        {
            if (CurrColor)
            {
                ColonLable[i].spriteName = "time-red-num-M";
            }
            else
            {
                ColonLable[i].spriteName = "time-white-num-M";
            }
        }


	}

    //玻璃-读秒
    void SetTime1(float currVal)
    {
        // Shows how many whole seconds remain of the first star value. For example, with 60 at
        // currVal 12.7 it shows 48.
        DataLevelVO tempLevel = dataLevelVO;

        // True when the remaining count equals the elapsed whole seconds. For positive times that
        // happens when half the star value has passed, e.g. from 30 to just under 31 with 60, and
        // it turns on the fade and scale tweens.
        if (tempLevel.StarValue()[0] - Mathf.FloorToInt(currVal) == (int)currVal)
        {
            TweenAlpha _tween = m_timeglassUI.gameObject.GetComponent<TweenAlpha>();
            _tween.enabled = true;
            TweenScale _scale = m_timeglassUI.gameObject.GetComponent<TweenScale>();
            _scale.enabled = true;
        }

        m_timeglassUI.SetValue(tempLevel.StarValue()[0] - Mathf.FloorToInt(currVal));
    }
	
	/// <summary>
	/// rank值同步。
	/// </summary>
	void sync_rank()
	{
	}


	/// <summary>
	/// 设置当前排名
	/// </summary>
	public void SetRank (bool isShow, int currVal, int totalVal) {

        // Redraws at most once per rankShowTime. Each call adds deltaTime until the next addition
        // would exceed the limit, then the counter resets and the labels update. With a limit of 1
        // and 60 frames per second, that is about once a second.
        if (isShow)
        {
        
            //倒计时结束 显示排名
            if (curRankShowTime + Time.deltaTime <= rankShowTime)
            {
                curRankShowTime += Time.deltaTime;
                return;
            }
            curRankShowTime = 0;
            //排名文本放大
            if (currVal == 1)
            {
                this.rankLabPlayer.transform.localScale = Vector3.one*scaleBig;
            }
            else
            {
                this.rankLabPlayer.transform.localScale = Vector3.one;
            }

            this.rankLabPlayer.SetValue(currVal);
            this.rankLab.SetValue(totalVal);
		}
		else
		{
            // Hiding happens once; later calls with isShow false do nothing, and a call with true
            // does not reactivate rankObj.
            if (rankIsShow)
            {
                rankIsShow = false;
                rankObj.SetActive(false);
            }
		}

	}
    public int GetHuaFeiFuHuoTimes()
    {
        return huaFeiFuHuoTimes;
    }
    public void SetHuaFeiFuHuoTimes()
    {
        huaFeiFuHuoTimes--;
    }
    /// <summary>
    /// Parses the text stored by SetCollect. Before any credit update it is empty and becomes "0",
    /// so the method returns 0.
    /// </summary>
    public int GetHuaFeiCount()
    {
        if (huaFeiCountTxt == "")
        {
            huaFeiCountTxt = "0";
        }
        int huafei = int.Parse(huaFeiCountTxt);
        return huafei;
    }
	/// <summary>
	/// The first call after canSetCollect allows it builds the row widgets from the list and
	/// returns without showing counts; later calls update counters, the progress bar, the light and
	/// the star explosions. The list must keep the same order and length between calls, since
	/// stored indexes point into it.
	/// </summary>
	public void SetCollect(LevelCollectVO[] collectList)
    {
        if (!canSetCollect)
            return;
		//无任何收集物
		if (collectList.Length == 0)
		{
			// An empty list hides the prefab row and returns on every call, before any rows are
			// built.
			if (collectItemPrefab != null)
			{
				collectItemPrefab.SetActive(false);
			}
			
			return;
		}
        DataLevelVO tempLevel = dataLevelVO;

		int i = 0;
		
		//第一次生成控件及数据
        if (collectItemList == null && isShowItem)
        {
            // The shared collect icon is chosen from the first entry's type only.
            switch (collectList[0].type)
			{
				case LevelStarType.PINEAPPLE:
                    m_collectItem.spriteName = "banana"; 
					break;
				case LevelStarType.XINGSHIDA:
                    m_collectItem.spriteName = "pineapple";
					break;
				case LevelStarType.STRAWBERRY:
                    m_collectItem.spriteName = "strawberry";
					break;
				case LevelStarType.STRAWBERRY_GOLD:
                    m_collectItem.spriteName = "strawberry";
					break;
			}

            if (PortMgr.portGame.LevelGetLevelGameType() == LevelGameType.SCORE)
            {
                // Places three star markers on a 300-unit bar, scaled to the third star value. For
                // example, star values 100, 200 and 400 put them at y 75, 150 and 300.
                for (int a = 0; a < 3; a++)
                {
                    Vector3 starPos = m_stars[a].transform.localPosition;
                    starPos.y = tempLevel.StarValue()[a] * 300f / tempLevel.StarValue()[2];
                    m_stars[a].transform.localPosition = starPos;
                    m_starsNum[a].SetValue(tempLevel.StarValue()[a]);
                }
                // Skips TIME and SCORE entries and puts METER entries apart. For example, types
                // [TIME, METER, FRUIT, METER] give collectDistance [1, 3] and collectIndList [2].
                for (i = 0; i < collectList.Length; i++)
                {
                    if (collectList[i].type != LevelStarType.TIME && collectList[i].type != LevelStarType.SCORE)
                    {
                        if (collectList[i].type == LevelStarType.METER)
                        {
                            collectDistance.Add(i);
                        }

                        else
                        {
                            collectIndList.Add(i);

                        }

                    }
                }
                // With nothing to show, isShowItem is cleared so later calls go to the update
                // branch. There they find an empty collectIndList and do nothing.
                if (collectIndList.Count <= 0 && collectDistance.Count <= 0)
                {
                    isShowItem = false;
                    return;
                }

                // Each insert goes to the front, so METER indexes end up reversed ahead of the
                // others. Continuing the example, [2] becomes [1, 2] and then [3, 1, 2].
                for (i = 0; i < collectDistance.Count; i++)
                {
                    collectIndList.Insert(0, collectDistance[i]);
                }

                // One row per kept entry. Row 0 reuses the prefab, so at least one entry must
                // remain at this point.
                collectItemList = new GameViewCollectItem[collectIndList.Count];

                collectItemList[0] = collectItemPrefab.GetComponent<GameViewCollectItem>();
                //创建其他控件
                for (i = 1; i < collectIndList.Count; i++)
                {
                    collectItemList[i] = (Instantiate(collectItemPrefab) as GameObject).GetComponent<GameViewCollectItem>();
                    collectItemList[i].transform.parent = collectItemPrefab.transform.parent;
                    // Clones share the prefab's parent and stack upward by collectItemGap per row.
                    collectItemList[i].transform.localPosition = collectItemPrefab.transform.localPosition + new Vector3(0, collectItemGap * i);
                    collectItemList[i].transform.localRotation = Quaternion.identity;
                    collectItemList[i].transform.localScale = Vector3.one;
                }

                //生成数据
                for (i = 1; i < collectIndList.Count; i++)
                {
                    // Rows from index 1 get a count with a "P" plus total suffix and an icon found
                    // by matching the entry type in LevelStarTypeVO. Row 0 gets its numbers only
                    // on later update calls.
                    collectItemList[i].countLab.SetValue("", collectList[collectIndList[i]].curr, "P" + collectList[collectIndList[i]].total.ToString());

                    for (int j = 0; j < LevelStarTypeVO.instance.spriteStarType.Length; j++)
                    {
                        if (LevelStarTypeVO.instance.spriteStarType[j] == collectList[collectIndList[i]].type)
                        {
                            collectItemList[i].iconSpr.spriteName = LevelStarTypeVO.instance.spriteTypeName[j];
                            break;
                        }
                    }
                }

            }
            else if (PortMgr.portGame.LevelGetLevelGameType() == LevelGameType.TIME)
            {
                //玻璃计米
                for (i = 0; i < collectList.Length; i++)
                {
                    // Same partition, reordering and row building as the SCORE branch, but without
                    // placing the star markers.
                    if (collectList[i].type != LevelStarType.TIME && collectList[i].type != LevelStarType.SCORE)
                    {
                        if (collectList[i].type == LevelStarType.METER)
                        {
                            collectDistance.Add(i);
                        }
                        else
                        {
                            collectIndList.Add(i);
                        }
                    }
                }
                if (collectIndList.Count <= 0 && collectDistance.Count <= 0)
                {
                    isShowItem = false;
                    return;
                }

                for (i = 0; i < collectDistance.Count; i++)
                {
                    collectIndList.Insert(0, collectDistance[i]);
                }



                collectItemList = new GameViewCollectItem[collectIndList.Count];

                collectItemList[0] = collectItemPrefab.GetComponent<GameViewCollectItem>();
                //创建其他控件
                for (i = 1; i < collectIndList.Count; i++)
                {
                    collectItemList[i] = (Instantiate(collectItemPrefab) as GameObject).GetComponent<GameViewCollectItem>();
                    collectItemList[i].transform.parent = collectItemPrefab.transform.parent;
                    collectItemList[i].transform.localPosition = collectItemPrefab.transform.localPosition + new Vector3(0, collectItemGap * i);
                    collectItemList[i].transform.localRotation = Quaternion.identity;
                    collectItemList[i].transform.localScale = Vector3.one;
                }
                //生成数据
                for (i = 1; i < collectIndList.Count; i++)
                {
                    collectItemList[i].countLab.SetValue("", collectList[collectIndList[i]].curr, "P" + collectList[collectIndList[i]].total.ToString());

                    for (int j = 0; j < LevelStarTypeVO.instance.spriteStarType.Length; j++)
                    {
                        if (LevelStarTypeVO.instance.spriteStarType[j] == collectList[collectIndList[i]].type)
                        {
                            collectItemList[i].iconSpr.spriteName = LevelStarTypeVO.instance.spriteTypeName[j];
                            break;
                        }
                    }
                }
            }


		}
        else
        {
            // Update pass. METER rows show the distance and also update m_meterNum. In TIME game
            // type the other rows drive the credit label, and in other game types they show the
            // bare count.
            for (i = 0; i < collectIndList.Count; i++)
            {
                if (collectList[collectIndList[i]].type == LevelStarType.METER)
                {
                    collectItemList[i].countLab.SetValue(collectList[collectIndList[i]].curr);
                    this.m_meterNum.SetValue(collectList[collectIndList[i]].curr);
                }
                else if (PortMgr.portGame.LevelGetLevelGameType() == LevelGameType.TIME)
                {
                    // When a tracked count reaches 100, the editor logs an error and pauses play;
                    // other platforms quit the application.
                    if (collectList[collectIndList[i]].curr >= 100)
                    {
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            UnityEngine.Debug.LogError("已收集话费100元");
                            UnityEngine.Debug.Break();
                        }
                        else
                            Application.Quit();
                    }
                    // Alerts only on increases. For example, going from 5 to 8 shows an increase
                    // of 3 and stores 8.
                    if (collectList[collectIndList[i]].curr > last_HuaFei_Count)
                    {
                        int fei=collectList[collectIndList[i]].curr - last_HuaFei_Count;
                        string txt = "获得话费：" + fei + "元";
                        UIManager.instance.ShowAlertTip(txt);
                        last_HuaFei_Count = collectList[collectIndList[i]].curr;
                    }
                    huaFeiCountTxt = (collectList[collectIndList[i]].curr).ToString();

                    HuaFeiLable.text = string.Format(huaFeiTxt, collectList[collectIndList[i]].curr);
                }
                else
                {
                    collectItemList[i].countLab.SetValue("", collectList[collectIndList[i]].curr, "");
                    this.m_meterNum.SetValue(collectList[collectIndList[i]].curr);
                }
                float tempPos;
                // The bar position is capped at the entry's total and scaled by the third star
                // value. For example, curr 150 of total 120 with star values up to 400 gives 0.3.
                if (collectList[collectIndList[i]].curr < collectList[collectIndList[i]].total)
                    tempPos = collectList[collectIndList[i]].curr * 1.0f / tempLevel.StarValue()[2];
                else
                    tempPos = collectList[collectIndList[i]].total * 1.0f / tempLevel.StarValue()[2];

                float progressValue = m_progressBar.fillAmount;
                m_progressBar.fillAmount = Mathf.Lerp(progressValue, tempPos, Time.deltaTime * m_damping);

                // Converts the same ratio to the 300-unit bar height used for the star markers, so
                // 0.3 gives a light y of 90.
                tempPos = tempPos * 300;

                progressValue = m_light.transform.localPosition.y;
                Vector3 lightPos = m_light.transform.localPosition;
                lightPos.y = Mathf.Lerp(progressValue, tempPos, Time.deltaTime * m_damping);
                m_light.transform.localPosition = lightPos;


                // A star explosion starts once when its star value is first reached; the
                // activeSelf check prevents replaying it each frame.
                for (int a = 0; a < 3; a++)
                {
                    if (collectList[collectIndList[i]].curr >= tempLevel.StarValue()[a])
                    {
                        if (!m_starsExplorsion[a].activeSelf)
                        {
                            m_starsExplorsion[a].SetActive(true);
                            m_starsExplorsion[a].GetComponent<ParticleSystem>().Play();
                        }

                    }
                }
            }
        }


	}
	
	/// <summary>
	/// 设置进度条
	/// </summary>
	public void SetEnergy(float val,float totalVal)
	{
        // Eases the fill toward val / totalVal with factor deltaTime*10, so at 60 frames per
        // second each call closes about a sixth of the gap.
        float tempValue = energySprite.fillAmount;
        float tempPos = val / totalVal;
        energySprite.fillAmount = Mathf.Lerp(tempValue, tempPos, Time.deltaTime * 10);

        Vector3 vec = m_slideSprite.transform.localPosition;
        // The slider follows the current, eased fill across 570 units. For example, a fill of 0.5
        // puts it at x 285.
        vec.x = 570 * energySprite.fillAmount;
        m_slideSprite.transform.localPosition = vec;

	}

	public float rankPanelMoveDistance = 40f;

	/// <summary>
	/// 设置avataer数据
	/// </summary>
	public void SetAvatarData(AvatarLevelViewVO[] avatarData)
	{
		if(m_skill == true && avatarData.Length>0)
		{
			m_skill = false;
		}
		int i=0;

		// Road avatars need at least as many roadMapAvatarList entries as avatarData entries.
		if(m_road.activeSelf == true )
		{
			for (i=0;i<avatarData.Length;i++)
			{
				// Sprites and activation are set only on the first call with data; later calls
				// only move the avatars.
				if(m_avatarDataName == true)
				{
					this.roadMapAvatarList[i].gameObject.SetActive(true);
					this.roadMapAvatarList[i].gameObject.GetComponent<UISprite>().spriteName = "hero" + (avatarData[i].id - 100);
				}
				
				
				Vector3 avatarPos = this.roadMapAvatarList[i].localPosition;
				
				// Maps road progress to x. For example, roadScale 0.5 with a length of 250 gives
				// 125 - 485.1 = -360.1.
				avatarPos.x = avatarData[i].roadScale * roadMapLengthMax - 485.1f;
				
				this.roadMapAvatarList[i].localPosition = avatarPos;
				
			}
			
			if(avatarData.Length > 0)
				m_avatarDataName = false;
		}
		
		// Uses entry 0's rank as the player's rank and the array length as the racer count, so at
		// least one entry is needed while rankObj is active.
		if(rankObj.activeSelf == true)
			SetRank(true,avatarData[0].rank, avatarData.Length);

		// The name sprites are set only on the first pass. Every pass updates the background
		// sprite, its size, its depth and its slide target.
		if(m_rankName.activeSelf == true)
		{
			for(i=0;i<avatarData.Length;i++)
			{
				if(m_avatarDataRankName == true)
				{
					this.m_rankBackground[i].gameObject.SetActive(true);
					//序号控件
					this.m_rankBackground[i].transform.FindChild("Name").gameObject.GetComponent<UISprite>().spriteName = "xiong"+(avatarData[i].id - 100);
				} 
				//背景
				this.m_rankBackground[i].spriteName = "rank"+avatarData[i].rank;
				//背景大小
				this.m_rankBackground[i].MakePixelPerfect();
				//排名值大的遮挡排名值小的
				this.m_rankBackground[i].depth=15-avatarData[i].rank;
				//背景位置移动
				float rankPos = this.m_rankBackground[i].transform.localPosition.y;
				float rankTargetPos = 0;
				// Higher ranks draw deeper and lower on the list. For example, rank 3 gets depth
				// 12 and eases toward y -80 with a 40-unit step.
				rankTargetPos = -(avatarData[i].rank-1)*rankPanelMoveDistance;
				this.m_rankBackground[i].transform.localPosition = new Vector3(-94,Mathf.Lerp(rankPos,rankTargetPos,Time.deltaTime*10),0);

			}
			// Cleared even when avatarData is empty, in which case the name sprites are never set.
			m_avatarDataRankName = false;
		}
	}

	public float roadMapLengthMax = 250f;

	bool isInit = false;
	
	/// <summary>
	/// 设置跑道长度
	/// </summary>
	public void SetRoadLength(float[] avatarRoadLength)
	{
		int i;

		// Activates the avatars once on the first call; later calls only move them.
		if (!isInit)
		{
			isInit = true;
			for (i=0;i<avatarRoadLength.Length;i++)
			{
				this.roadMapAvatarList[i].gameObject.SetActive(true);
			}
		}
		
		for(i=0;i<avatarRoadLength.Length;i++)
		{
			
			
			
			Vector3 avatarPos = this.roadMapAvatarList[i].localPosition;

			// Uses the same mapping as SetAvatarData: a length of 0 puts an avatar at -485.1 and a
			// length of 1 at -235.1.
			avatarPos.x = avatarRoadLength [i]*roadMapLengthMax - 485.1f;
			
			this.roadMapAvatarList[i].localPosition = avatarPos;
			
		}
	}
	
	public int x = 0;

	/// <summary>
	/// 设置轨道方向
	/// </summary>
	/// <param name="roadDirection">Road direction.</param>
	public void SetRoadDirection(RoadDirectionType roadDirection)
	{
	}

	/// <summary>
	/// 设置连击
	/// </summary>
	void SetCombo(int killType, string str,string str1, string str2)
	{
        comboTween.PlayMove(killType, str, str1, str2);
	}

    void SetCombo(string str ,int count)
    {
        // Count-based combos show their tag with an "x" count; killType 0 selects the first tween
        // style.
        comboTween.PlayMove(0, str,"x "+ count);
    }

    public void SetCombo(ComboType type ,int count)
    {
        // The ComboType value indexes comboTag directly, so comboTag needs an entry for each value
        // used.
        SetCombo(comboTag[((int)type)], count);
    }

    /// <summary>
    /// 技能场景上跑
    /// </summary>
    protected override void OnUpdate()
    {
        // Runs once per frame in this order: speedup cooldown, skill hero slide, skill point
        // movement, trial time label.
        base.OnUpdate();
        
        CheckCd();
        showSkill();
        skillPointRun();
        GetTryTime();
    }
    void skillPointRun()
    {
        if (skill_run)
        {
           
			Vector3 pointVec3 = m_skillPoint.transform.localPosition;
			pointVec3.z = 0;
			float distanceVal = Vector3.Distance (m_skillPoint.transform.localPosition,m_skillVec3);
			// Within one unit of the target, the point snaps back to (8, 9) and hides until
			// SkillStopTime activates it again.
			if( distanceVal<= 1)
			{
				m_skillPoint.transform.localPosition = new Vector3 (8,9);
				m_skillPoint.SetActive(false);
			}
			else
			{
				// Moves x and y a fraction deltaTime*5 of the remaining gap each frame, so the
				// approach slows down near the target.
				pointVec3.x = Mathf.Lerp(pointVec3.x,m_skillVec3.x,Time.deltaTime*5);
				
				pointVec3.y = Mathf.Lerp(pointVec3.y,m_skillVec3.y,Time.deltaTime*5);
				
				m_skillPoint.transform.localPosition = pointVec3;
			}
        }
    }
    public void showSkill()
    {
        if (skill_hero.gameObject.activeSelf)
        {
            // Slides the skill hero in toward x 264 while skill_show is true, and out toward -266
            // otherwise.
            float skill_target = skill_show ? 264:-266;

            Vector3 pos = skill_hero.gameObject.transform.localPosition;

            pos.x = Mathf.Lerp(pos.x, skill_target, Time.deltaTime*10);

            skill_hero.transform.localPosition = pos;
        }
    }
    /// <summary>
    /// 收集提示
    /// </summary>
    public void AddScore(ScoreTipType type, int id, int score)
    {
		// Tag lookup depends on scoreStartInd, as described for scoreTag; the score shows with a
		// plus sign.
		scoreTween.PlayMove(0, scoreTag[scoreStartInd[((int)type)] + id], "+" + score);
	}
	
	/// <summary>
	/// 初始化标签
	/// </summary>
	void InitTag()
	{
		this.speedSprTag = GetSpriteTag(this.speedSprArr[0].spriteName);
		this.roundCurrTag = GetSpriteTag(this.roundCurr.spriteName);
		this.roundTotalTag = GetSpriteTag(this.roundTotal.spriteName);
		this.timeSprTag = GetSpriteTag(this.timeSprArr[0].spriteName);
	}
	
	/// <summary>
	/// 获取图片标签
	/// </summary>
	string GetSpriteTag(string nameStr)
	{
		// Drops the last character, so a sprite named "num5" gives the prefix "num". It needs a
		// non-empty name, because Substring throws on a length of -1.
		return nameStr.Substring (0, nameStr.Length - 1);
	}
	
	int GetHeroID()
	{
		return GameDataManager.getVali(G_DataType.R_Role);
	}



	/// <summary>
	/// 进阶武器技能
	/// </summary>
	public void SkillAddFruit(bool isCD, float timeVal, float timeTotal,LevelStarType starType)
	{
		// Unlike the other skill methods, the CD sprite is eased on every call. A ready call (isCD
		// false) restarts the skill_time countdown and plays the light, and skill_show stays true
		// until that countdown reaches zero.
		skill_skillIcon.gameObject.SetActive (true);
		
		float cdTemp = skill_skillCD.fillAmount;
		float cdVal = timeVal / timeTotal;
		skill_skillCD.fillAmount = Mathf.Lerp (cdTemp,cdVal,Time.deltaTime*20);
		
		if(isCD == false)
		{
			skill_tempTime = skill_time;
			skill_light.particleSystem.Play();
		}
		// skill_show is read before the countdown is lowered, so the frame that restarts the timer
		// already shows the hero.
		skill_show = skill_tempTime > 0 ;
		skill_tempTime = Mathf.Max(0,skill_tempTime-Time.deltaTime); 

	}
	/// <summary>
	/// 进阶武器刷新速度条
	/// </summary>
	public void SkillAutoSpeedUp(bool isCD, float timeVal, float timeTotal)
	{
		skill_skillIcon.gameObject.SetActive (true);
		
		// While cooling down, the CD ring eases toward timeVal / timeTotal and the hero slides
		// out. When ready, the ring hides at full fill and the hero slides in.
		if(isCD)
		{
			skill_skillCD.gameObject.SetActive(true);
			float cdTemp = skill_skillCD.fillAmount;
			float cdVal = timeVal / timeTotal;
			skill_skillCD.fillAmount = Mathf.Lerp (cdTemp,cdVal,Time.deltaTime*20);
			skill_show = false;
			
			// skill_showLight turns each change into a single event, so the light particles play
			// only on the first ready call after a cooldown.
			if(skill_showLight)
			{
				//关闭光
				skill_showLight=false;
			}
		}
		else
		{
			skill_skillCD.gameObject.SetActive(false);
			skill_skillCD.fillAmount = 1;
			skill_show = true;
			
			if(!skill_showLight)
			{
				//开启光
				skill_showLight=true;
				skill_light.particleSystem.Play();
			}
		}
		skill_tempTime = Mathf.Max(0,skill_tempTime-Time.deltaTime);
	}


	/// <summary>
	/// 进阶技能停止计米
	/// </summary>
	public void SkillStopFuel(bool isCD, float timeVal, float timeTotal)
	{
		// Same cooldown and ready pattern as SkillAutoSpeedUp. In addition, the stop effect
		// replaces the energy slider while the skill is ready.
		skill_skillIcon.gameObject.SetActive (true);
		
		if(isCD)
		{
			skill_skillCD.gameObject.SetActive(true);
			float cdTemp = skill_skillCD.fillAmount;
			float cdVal = timeVal / timeTotal;
			skill_skillCD.fillAmount = Mathf.Lerp (cdTemp,cdVal,Time.deltaTime*20);
			skill_EffectStopFuel.SetActive(false);
            m_slideSprite.SetActive(true);
			skill_show = false;
			
			if(skill_showLight)
			{
				//关闭光
				skill_showLight=false;
			}
		}
		else
		{
			skill_skillCD.gameObject.SetActive(false);
			skill_skillCD.fillAmount = 1;
			skill_EffectStopFuel.SetActive(true);
            m_slideSprite.SetActive(false);
			skill_show = true;
			
			if(!skill_showLight)
			{
				//开启光
				skill_showLight=true;
				skill_light.particleSystem.Play();
			}
		}
		skill_tempTime = Mathf.Max(0,skill_tempTime-Time.deltaTime);
	}


	/// <summary>
	/// 进阶技能停止计时
	/// </summary>
	public void SkillStopTime(bool isCD, float timeVal, float timeTotal)
	{
		skill_skillIcon.gameObject.SetActive (true);
		
		// Enables skillPointRun from the first call onward.
		skill_run=true;
		if(isCD)
		{
			skill_skillCD.gameObject.SetActive(true);
			float cdTemp = skill_skillCD.fillAmount;
			float cdVal = timeVal / timeTotal;
			skill_skillCD.fillAmount = Mathf.Lerp (cdTemp,cdVal,Time.deltaTime*20);
			
			skill_show = false;
			
			if(skill_showLight)
			{
				//关闭光
				skill_showLight=false;
				// On the change from ready to cooldown, the ice effect is replaced by the
				// disappear effect and its particles play.
				skill_ice.SetActive(false);
				skill_disappear.SetActive(true);
				skill_disappear.particleSystem.Play();
			}
		}
		else
		{
			skill_skillCD.gameObject.SetActive(false);
			skill_skillCD.fillAmount = 1;
			m_skillPoint.SetActive(true);
			// While the skill is ready, each call reactivates the point and aims it at (-1354,
			// 435).
			m_skillVec3=new Vector3(-1354,435);
			skill_show = true;
			
			if(!skill_showLight)
			{
				//开启光
				skill_showLight=true;
				skill_light.particleSystem.Play();
				skill_ice.SetActive(true);
				skill_ice.particleSystem.Play();
				skill_disappear.SetActive(false);
			}
		}
		skill_tempTime = Mathf.Max(0,skill_tempTime-Time.deltaTime);
	}
	
	/// <summary>
	/// 幽怜生命值显示
	/// </summary>
	public void SetAvatarLife(AvatarLifeViewVO[] lifeViewList)
	{
		// Entry 0 is skipped. Entry i drives lifeGroupList[i-1] and lifeSprList[i-1], so those
		// arrays need one element fewer than the list.
		if (lifeViewList.Length < 1)
		{
			return;
		}
			
		this.lifeVOList = lifeViewList;
		
		AvatarLifeViewVO view;
		
		for (int i=1;i<lifeViewList.Length;i++)
		{
			view = lifeViewList [i];
			
			this.lifeGroupList [i-1].SetActive (view.lifeShow);
			
			// Scale shrinks with distance. For example, a distance of 15 with a maximum of 30
			// gives t 0.5 and a scale of 1 + (0.3 - 1) * 0.5 = 0.65; beyond 30 it stays 0.3.
			if (view.lifeShow)
			{
                //位置需要抖一抖
				this.lifeGroupList [i-1].transform.localPosition = view.pos + Vector3.up * lifeSprGap;
			  
                // 大小需要抖一抖
                this.lifeGroupList [i-1].transform.localScale =
                    Vector3.one * Mathf.Lerp(1, this.lifeMinScale, Mathf.InverseLerp(0, this.lifeMaxDistance, view.distance));

				float lifeCurr = view.lifeCurr;
				float lifeMax = view.lifeMax;

				// Fill is current over maximum life; for example, 3 of 4 gives 0.75.
				this.lifeSprList [i-1].fillAmount = lifeCurr / lifeMax;
			}
		}
	}

	/// <summary>
	/// 减少生命值
	/// </summary>
	public void RemoveLife(int avatarLifeListInd, int lifeVal, bool isBig) {
		// Only the damage amount is shown; the other parameters do not affect the display.
		hurtTweenSrc.PlayMove(0, "-" + lifeVal);
	}
	
	/// <summary>
	/// 幽灵复活
	/// </summary>
	public void GhostReset(int ghostIconInd, string ghostName)
	{
		// Revive tips put the ghost name first and ghostResetTag last, the reverse of KillGhost's
		// order.
		KillTip(ghostName, ghostIconInd, ghostResetTag);
	}
	
	/// <summary>
	/// 击杀幽灵提示
	/// </summary>
	public void KillGhost(int ghostIconInd, int killCount,string ghostName)
	{
		KillTip (this.killTipTag, ghostIconInd,ghostName);
		
		// The kill gauge is capped. With a cap of 7, three kills fill 3/7 (about 0.43) and ten
		// kills fill it completely.
		float killFillVal = Mathf.Min ((float)killCount, killCountMax);
        killFillVal /= killCountMax;
		killIocn.fillAmount = killFillVal;
		
        // Both tweens restart from the beginning, so a kill during a running tween replays the
        // pop.
        killAlphaTween.ResetToBeginning ();
				killAlphaTween.PlayForward ();
				killScaleTween.ResetToBeginning ();
				killScaleTween.PlayForward ();
	}
	
	private void KillTip(string str1, int ghostInd, string str2)
	{
        // ghostInd must be a valid index into killIconNameList.
        SetCombo(killTweenInd, str1, this.killIconNameList[ghostInd], str2);
	}

    //2016  技能 item
    public void RepeatTip(Vector3 startPosval, Vector3 endPosVal, Vector2 sizeVal, string sprName, UIAtlas _atlas = null)
    {
        RepeatTipItem item = GetRepeatTip();

        // The item gets the curve, the duration and this view, then moves from the start point to
        // the end point.
        item.InitItem(this.repeatCurve, this.repeatTime, this);

        item.StartMove(startPosval, endPosVal, sizeVal, sprName, _atlas);
    }

    /// <summary>
    /// 显示效果1模式bg
    /// </summary>
    public void RepeatTip(ItemRepeatType repeatType,int count, Vector3 vec)
    {
        // Enum value 1 maps to index 0. Indexes past the end of each array are clamped to its last
        // element.
        int repeatInd = (int)repeatType - 1;


        RepeatTipItem item = GetRepeatTip();
        
        item.InitItem(this.repeatCurve, this.repeatTime, this);

        if (repeatType == ItemRepeatType.phoneCard)
        {
            // Phone cards pick their sprite from phoneCardSpriteName by count and use their own
            // atlas.
            item.StartMove(vec, repeatEndPointList[Mathf.Min(repeatInd, repeatEndPointList.Length-1 )], repeatSizeList[Mathf.Min(repeatInd, repeatSizeList.Length-1)], SetPhoneSprite(count),phoneCardSpriteAtlas);
        }
        else
        {
            item.StartMove(vec, repeatEndPointList[Mathf.Min(repeatInd, repeatEndPointList.Length-1)], repeatSizeList[Mathf.Min(repeatInd, repeatSizeList.Length-1)], repeatSprintList[Mathf.Min(repeatInd, repeatSprintList.Length-1)]);
        }
    }

    string SetPhoneSprite(int _count)
    {
        // Returns the first name whose trailing number equals the count; an empty string means no
        // name matches.
        for (int i = 0; i < phoneCardSpriteName.Length; i++)
        {
            if (GetPhoneSpriteNum(phoneCardSpriteName[i]) == _count)
            {
                return phoneCardSpriteName[i] ;
            }
        }
        return "";
    }

    int GetPhoneSpriteNum(string _name)
    {
        string temp = "";

        // Reads digits backward until the first non-digit. For example, "card20" gives "20" and
        // then 20. A name without trailing digits leaves the string empty, and int.Parse throws on
        // it.
        for (int j = _name.Length-1; j >=0; j--)
        {
            if (_name[j] >= '0' && _name[j] <= '9')
            {
                temp = _name[j] +temp;
            }
            else 
            {
                break;
            }
        }

        return int.Parse(temp);
    }

    public void ReturnRepeatTip(RepeatTipItem item)
    {
        // Hides the item and makes it available to the next GetRepeatTip.
        repeatTipPool.Add(item.gameObject);
        item.gameObject.SetActive(false);
    }
    
    RepeatTipItem GetRepeatTip()
    {
        // The source object becomes the first pooled item, so the first tip reuses it instead of
        // making a clone.
        if (repeatInit)
        {
            repeatInit = false;
            repeatTipPool.Add(repeatTipSrc);
            repeatTipSrc.transform.localPosition = Vector3.zero;
            repeatTipSrc.transform.localScale = Vector3.one;
            repeatTipSrc.transform.localRotation = Quaternion.identity;
        }

        GameObject obj = null;

        RepeatTipItem item = null;

        // Takes the most recently returned item. Clones are made only when the pool is empty, and
        // they share the source's parent.
        if (repeatTipPool.Count > 0)
        {
            obj = repeatTipPool[repeatTipPool.Count - 1];
            repeatTipPool.RemoveAt(repeatTipPool.Count - 1);
        }
        else
        {
            obj = Instantiate(repeatTipSrc.gameObject) as GameObject;
            obj.transform.parent = repeatTipSrc.transform.parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
        }
        obj.SetActive(true);
        item = obj.GetComponent<RepeatTipItem>();
        return item;
    }


	/// <summary>
	/// 显示攻击道具
	/// </summary>
	public void UpdateWeaponIcon(int _weaponId=0)
	{
		int weaponId = -1;

        // The default argument 0 means "use the equipped weapon"; any other value overrides it.
        if (_weaponId == 0)
            weaponId = GameDataManager.getVali(G_DataType.R_Weapon);
        else
            weaponId = _weaponId;

		if (weaponId == 0)
		{
			attackWeaponIcon.spriteName = this.attackWeaponEmpty;
		}
		else
		{
			ItemRepeatType type = ItemRepeatType.shit;

			// Each weapon id pair maps to one repeat type. Unlisted ids keep the type shit.
			if (weaponId == 1109 || weaponId == 1110)
			{
				type = ItemRepeatType.coffin;
			}
			else if (weaponId == 1106 || weaponId == 1107)
			{
				type = ItemRepeatType.purify;
			}
			else if (weaponId == 1112 || weaponId == 1113)
			{
				type = ItemRepeatType.bomb;
			}
			else if (weaponId == 1103 || weaponId == 1104)
			{
				type = ItemRepeatType.hungry;
			}
			// Converts the type to a sprite index by subtracting one and clamping to the last
			// entry.
			attackWeaponIcon.spriteName = this.repeatSprintList[Mathf.Min((int)type-1, this.repeatSprintList.Length-1)];
		}
        // The upgrade button is refreshed after the icon changes, so it matches the current
        // weapon.
        ShowWeaponUpgradeButton();
	}
	
	/// <summary>
	/// 设置攻击目标
	/// </summary>
	public void SetAttackTarget(bool isShow,Vector3 val)
	{
		attackTarget.gameObject.SetActive (isShow);
		attackTarget.localPosition = val;
        SetAttackAllowTween(isShow);
	}

    public void SetAttackAllowTween(bool isShow)
    {
        if (!isShow)
        {
            attackAllowTween.transform.localScale = Vector3.one;
        }

        // The attack tween and the speedup tween are kept opposite: turning one on turns the other
        // off and resets its scale to one.
        attackAllowTween.enabled = isShow;

        SetSpeedupTween(!isShow);
    }
	

	public BoxCollider attackUpItemCollider;
	
	/// <summary>
	/// 攻击按键
	/// </summary>
	public void OnClickAttack()
	{
		// Does nothing while the game side reports the attack button closed.
		if (!PortMgr.portGame.CheckAttackButtonIsOpen ())
			return;

		// First-press handling runs once, until isFirstPress is set to true again.
		if (isFirstPress)
		{
			isFirstPress = false;

			ResignEvent();

			// With && binding tighter than ||, this is true when a trial is running and either no
			// weapon is equipped or the equipped weapon is the trial item.
			if(GameDataManager.getVali (G_DataType.R_Weapon) ==0 && TrySystem.instance.ContinueTry() ||
				TrySystem.instance.ContinueTry() && GameDataManager.getVali (G_DataType.R_Weapon) == TrySystem.instance.GetTryItem())
    		{
				int weaponId = TrySystem.instance.GetTryItem();

				// Equips the trial item only if it is not already equipped, then refreshes the
				// icon and marks the trial close step.
				if(weaponId != 0 &&
					GameDataManager.getVali (G_DataType.R_Weapon) != weaponId)
				{
					GameDataManager.setVal(G_DataType.R_Weapon, weaponId);

					PortMgr.portGame.WeaponBuy (true);

					GameView.instance.UpdateWeaponIcon ();

					SignCloseFuncToTrySystemEvent();
	 			}
			}
			else if(isCanBuy)
			{
				// Re-arms the first-press path so a cancelled purchase can be retried. The return
				// skips the attack, and OnBuyTryWeapon later re-enables the buttons and unpauses.
				isFirstPress = true;

				this.PauseButtonDisable();

				PortMgr.portGame.PauseManager_SetPause (true);

				BuyTryItem(GameDataManager.getVali(G_DataType.R_Weapon));

				return;
			}

		}


		// With no weapon equipped, the click opens a weapon purchase and pauses instead of
		// attacking.
		int curWeaponId = GameDataManager.getVali(G_DataType.R_Weapon);
	
		if (curWeaponId == 0)
		{
			int id = this.GetNeedBuyWeaponId();
			PortMgr.portUI.GameViewBuyWeapon(id);
			PortMgr.portGame.PauseManager_SetPause (true);
			return;
		}

		PortMgr.portGame.CharhelperSetAttack();
	}

	/// <summary>
	/// 购买体验物品
	/// </summary>
	void BuyTryItem(int _weaponId)
	{
		// The price comes from the weapon's first level entry; the casts require DataCenter to
		// return those VO types.
		int level=((DataEquipVO)DataCenter.GetDataWeapon(_weaponId)).level1Id;
		
		int price = ((DataEquipLevelVO)DataCenter.GetDataWeaponLevel(_weaponId, level)).price;

		SDKBuy.instance.ItemBuy(_weaponId, 1, price,new SDKBuyHandle(OnBuyTryWeapon), PayPos.GameViewTurntableConfirm);
	}

	public void OnBuyTryWeapon(bool _isSucceed)
	{
		// On success the weapon is marked owned with count 1, the trial stops and the panel
		// closes. The buttons and pause are restored on either result.
		if(_isSucceed)
		{
			isTryBuyEnable=true;
			isCanBuy = false;
			isFirstPress = false;
			DataItemCenter.SetItemCount(GameDataManager.getVali(G_DataType.R_Weapon),1);
			
			CloseTryPanel();
			
			TrySystem.instance.StopTry();
            
            UpdateWeaponIcon();
		}

        PauseButtonEnable();
        
        PortMgr.portGame.PauseManager_SetPause(false);
    } 

	int GetNeedBuyWeaponId()
	{
		// Offers the trial weapon when a trial of 1100 can start; otherwise a random entry of
		// weaponBuyIdList, since Random.Range with ints excludes its upper bound.
		if (TrySystem.instance.CheckCanStartTry (1100))
		{
			return DataItemCenter.GetTrialWeaponId ();
		}
		else
			return this.weaponBuyIdList [UnityEngine.Random.Range (0, this.weaponBuyIdList.Length)];
	}
	
	/// <summary>
	/// 如果购买了体验物品,将体验时间归零
	/// </summary>
	public void ActiveCheckTry()
	{
		// Handler for TrySystem's ActiveTryHandleEvent. It re-arms the buy path only when the
		// equipped weapon is not owned and no trial purchase has succeeded.
		if(DataItemCenter.GetItemCount(GameDataManager.getVali (G_DataType.R_Weapon))>0)
			return;

		if(!isTryBuyEnable)
		{
			isFirstPress=true;
			isCanBuy=true;
		}
	}

	/// <summary>
	/// 显示计分面板
	/// </summary>
	public void ShowScoreThing()
	{
        // Each level type toggles its own panel set. rank, energy and gainThing are set only in
        // some cases, so their scene defaults apply elsewhere.
        DataLevelVO tempLevel = dataLevelVO;

        Debug.Log("GameDataManager.getVali(G_DataType.Game_Level): " + GameDataManager.getVali(G_DataType.Game_Level));

        switch (tempLevel.levelType)
        {
			// PK levels leave canSetCollect false, so SetCollect ignores all calls there.
			case LevelType.PK:
			 
				m_road.SetActive(true);
				rank.SetActive(true);
				
				m_rankName.SetActive(true);
				m_time.SetActive(true);

				m_timeglass.SetActive(false);
				m_starsProgress.SetActive(false);
				
				
				skill_skillIcon.spriteName = "jingsu";
				
				break;
			
            case LevelType.METER:

				m_road.SetActive(false);
                energy.SetActive(true);
				gainThing.SetActive(false);

				m_rankName.SetActive(false);
				m_time.SetActive(true);
				m_timeglass.SetActive(false);
				m_starsProgress.SetActive(true);
				m_meterGroup.SetActive(true);


                skill_skillIcon.spriteName = "nengliang";
                canSetCollect = true;

                break;

            case LevelType.SCORE:

				m_rankName.SetActive(false);
				m_time.SetActive(false);

				m_road.SetActive(true);    
				// SCORE levels activate m_timeglass, which makes SetTime use the countdown in
				// SetTime1.
				m_timeglass.SetActive(true);
				m_starsProgress.SetActive(false);

                skill_skillIcon.spriteName = "shijian";
                canSetCollect = true;

                break;

            case LevelType.TIME:

				gainThing.SetActive(true);
				m_rankName.SetActive(false);
				m_time.SetActive(true);
                m_timeglass.SetActive(false);
				m_starsProgress.SetActive(true);
				m_road.SetActive(true);
                skill_skillIcon.spriteName = "shuiguo";
                canSetCollect = true;

                break;
            // Like METER, but with the distance group hidden, the credit object shown and every
            // star marker deactivated.
            case LevelType.PRICE: //欢乐合家欢
                m_road.SetActive(false);
                energy.SetActive(true);
                gainThing.SetActive(false);
                m_rankName.SetActive(false);
                m_time.SetActive(true);
                m_timeglass.SetActive(false);
                m_starsProgress.SetActive(true);
                m_meterGroup.SetActive(false);
                HuaFeiObj.SetActive(true);
                for (int i = 0; i < m_stars.Count; i++)
                {
                    m_stars[i].SetActive(false);
                }

                skill_skillIcon.spriteName = "nengliang";
                canSetCollect = true;
                break;


		}
	}

    /// <summary>
    /// 推送显示新手指引
    /// </summary>
    /// <param name="callType"></param>
    /// <param name="list"></param>
    public void CallPush(string callType,string[] list)
	{
		print ("CallPush "+callType+"___"+list.Length);
		
		switch (callType)
		{
		case "激活界面" :
			
			break;
		case "左按钮":
			
			// list must hold at least one element, parsable as an int, for the button cases.
			teachLeftClickPushId = int.Parse (list [0]);
			
			break;
		case "右按钮":
			
			teachRightClickPushId = int.Parse (list [0]);
			break;
		}
	}

	/// <summary>
	/// 推送设置按
	/// </summary>
	/// <param name="nameVal"></param>
	/// <param name="pushId"></param>
	public void CallPushSetButtonEvent(string nameVal,int pushId)
	{
		// Maps button names to push ids. The left, right and speedup ids are reused on each click,
		// while the pause id is used once.
		switch (nameVal) {
		case "左按钮":
			this.teachLeftClickPushId=pushId;
			break;
		case "右按钮":
			this.teachRightClickPushId=pushId;
			break;
        case "加速按钮":
            speedupClickPushId = pushId;
            break;
        case "暂停按钮":
            pausePushId = pushId;
            break;
        }
	}

	public void CallPushSetActive(string btnStr,bool bln)
	{
		switch (btnStr)
		{
		case "左按钮":
			
			this.pushActiveLeftBtn.SetActive(bln);
            
            break;
		case "右按钮":
			
			this.pushActiveRightBtn.SetActive(bln);
			break;
		case "攻击按钮":

            // Any change to the attack button stops its hint tween, which also enables the speedup
            // hint through SetAttackAllowTween.
            this.SetAttackAllowTween(false);

			this.pushActiveAttackBtn.SetActive(bln);
			break;
        case "暂停按钮":
            // One flag drives three things: back-key pausing in OnBack, the pause button object,
            // and the pausePushBln check in OnClickPause.
            this.isPauseOnBackEnable = bln;
            this.pushActivePauseBtn.SetActive(bln);
            this.pausePushBln = bln;
            break;
        case "加速按钮":

            // Refreshes the count whenever the panel is toggled.
            this.speedupItemObj.SetActive(bln);
            this.UpdateSpeedupItem();
            break;
        }
	}

    /// <summary>
    /// 显示最后一圈提示
    /// </summary>
    public void ShowLastRound()
    {
        lastRoundObj.SetActive(true);
    }

    /// <summary>
    /// 最后一圈动画结束
    /// </summary>
    public void LastRoundEnd()
    {
        lastRoundObj.SetActive(false);
    }

	#region 加速道具处理
	/// <summary>
	/// 设置加速动画
	/// </summary>
	/// <param name="isShow"></param>
	void SetSpeedupTween(bool isShow)
	{
		// Resetting the scale when stopping keeps the button from freezing mid-pulse.
		if (!isShow)
		{
			this.speedupItemTween.transform.localScale = Vector3.one;
		}
		
		this.speedupItemTween.enabled=isShow;

	}

	/// <summary>
	/// 显示加速道具
	/// 
	/// </summary>
	public void ShowSpeedupItem (bool isCheck=false)
	{
		// The label always shows the count of item 811; the check variant can hide the panel based
		// on the count of item 1150.
		this.UpdateSpeedupItem();

            if (isCheck)
            {
                if (DataItemCenter.GetItemCount(1150) < 3)
                {
                    this.speedupItemObj.SetActive(false);
                }
            }
        
	}

	/// <summary>
	/// 刷新显示加速道具数值
	/// </summary>
	public void UpdateSpeedupItem ()
	{
		speedupItemLab.text = "×"+ DataItemCenter.GetItemCount(811);
	}


	/// <summary>
	/// 设置按击状态
	/// </summary>
	public void SetSpeedButtonOpen ()
	{
		// Clears the cooldown ring along with re-allowing presses.
		isSpeedButtonCanPress = true;
		
		SetCdBg (0);
	}

    /// <summary>
    /// 设置按击状态
    /// </summary>
    public void SetSpeedButtonClose ()
    {
        isSpeedButtonCanPress = false;
    }
	
	/// <summary>
	/// 加速点击事件
	/// </summary>
	public void OnSpeedupClick()
	{
		// A press is ignored while the button is closed; otherwise it closes the button before
		// anything else, so double taps do nothing.
		if (!isSpeedButtonCanPress)
			return;
		
		SetSpeedButtonClose();
        if (speedupClickPushId > 0)
        {
            PushManager.StartPush(speedupClickPushId);
        }
		// With stock, one item is spent, the game side is flagged and the cooldown starts. Without
		// stock, the game pauses and the gift view opens with one of two offers.
		if (DataItemCenter.GetItemCount(811) > 0)
		{
			PortMgr.portGame.CharHelperFlagsSpeedupItem();
			
			DataItemCenter.AddItemCount(811, -1);
			
			this.UpdateSpeedupItem();
			
			StartSpeedCdCount();
		}
		else
		{
			this.PauseButtonDisable();
			
			PortMgr.portGame.PauseManager_SetPause(true);

			UIManager.OpenView("GiftView", "GameView");	
			
			// Offer 2006 is used while the freeGift first-buy record is 0 and free payment is not
			// skipped; otherwise 2005.
			if ((DataItemCenter.GetFirstBuy("freeGift", 0) == 0) && !UILocalData.SkipGiftFreePayment())
			{	
				GiftView.instance.InitDataSprite(2006, GiftType.SPEED);
			}else
			{
				GiftView.instance.InitDataSprite(2005, GiftType.SPEED);
			}
		}
	}

	/// <summary>
	/// 设置cd背景
	/// </summary>
	/// <param name="_fillAmont"></param>
	void SetCdBg(float _fillAmont)
	{
		cdBgSprite.fillAmount = _fillAmont;
	}
	
	/// <summary>
	/// cd开始
	/// </summary>
	void CheckCd ()
	{
		// Runs only between StartSpeedCdCount and StopSpeedCdCount.
		if (!isOnCd)
			return;
		curCdTime -= Time.deltaTime;

		if (curCdTime <= 0)
		{
			StopSpeedCdCount();
		}
		// The ring shows the remaining fraction. For example, with cdTime 3 it is at 0.5 after 1.5
		// seconds.
		SetCdBg(curCdTime / cdTime);
    }
	
	/// <summary>
	/// 设置加速按键cd时间
	/// </summary>
	void StartSpeedCdCount ()
	{
		// Starts a full cooldown; CheckCd counts it down in OnUpdate.
		curCdTime = cdTime;

		isOnCd = true;
	}
	
	/// <summary>
	/// 设置加速按键cd
	/// </summary>
	void StopSpeedCdCount ()
	{
		// Ending the cooldown reopens the button and clears the ring.
		isOnCd = false;
		SetSpeedButtonOpen();
	}
	
	#endregion

	/// <summary>
	/// 体验系统
	/// </summary>

    void OnDisable()
    {
        // Unsubscribes only if ResignEvent subscribed, so ActiveCheckTry is not left on the
        // TrySystem event after the view is disabled.
        if (isTryEventResign)
            TrySystem.instance.ActiveTryHandleEvent -= ActiveCheckTry;
    }
	
	void GetTryTime()
	{
		// The remaining trial time refreshes every frame once the trial event is registered.
		if (this.isTryEventResign) {
			this.tryTimeLable.text=TrySystem.instance.GetSurplusTimeText();
    	}
	}
	
	void ResignEvent()
	{
		// The flag keeps the handler from being added twice when both Start and OnClickAttack
		// register it.
		if (!this.isTryEventResign)
		{
			this.isTryEventResign=true;
			
			TrySystem.instance.ActiveTryHandleEvent += ActiveCheckTry;
		}
	}
	
	public void ShowTryPanel()
	{
		// The panel shows even when no trial item is set; only the pay button and price label are
		// skipped then.
		this.isStartToShowTrySystem = true;
		this.tryPanelObj.SetActive (true);

		int tryItemId = TrySystem.instance.GetTryItem();

		if (tryItemId == 0)
			return;

		UILocalData.SetPayButton (ButtonType.永久获得, this.buyTryLableWord, null);

		this.CheckShowAdvanceLable(tryItemId);
	}
	
	public void CloseTryPanel()
	{
		this.isStartToShowTrySystem=false;
		this.tryPanelObj.SetActive(false);
	}
    
	void CheckShowAdvanceLable(int _itemId)
	{
		// Looks up the price id through the item's category tag and its first level entry; items
		// without any of the three tags get no price label.
		if (DataItemCenter.CheckItemTag (_itemId, "avatar")) 
		{
			int priceId = ((DataEquipLevelVO)DataCenter.GetDataRoleLevel(((DataEquipVO)DataCenter.GetDataRole(_itemId)).level1Id)).price;
			
			CheckPayType (priceId);
		} 
		else if (DataItemCenter.CheckItemTag (_itemId, "snowboard")) 
		{
			int priceId = ((DataEquipLevelVO)DataCenter.GetDataSnowboardLevel(((DataEquipVO)DataCenter.GetDataSnowboard(_itemId)).level1Id)).price;
			
			CheckPayType (priceId);
		} 
		else if (DataItemCenter.CheckItemTag (_itemId, "weapon")) 
		{
			int priceId = ((DataEquipLevelVO)DataCenter.GetDataWeaponLevel(((DataEquipVO)DataCenter.GetDataWeapon(_itemId)).level1Id)).price;
			
			CheckPayType (priceId);
		}
	}

	/// <summary>
	/// 价格
	/// </summary>
	/// <param name="_priceId"></param>
	void CheckPayType(int _priceId)
	{
		PayConfigItem payItem = PayConfigManager.getPayConfig (_priceId);

        // The first positive price is shown, checked in the order coin, diamond, fragment, money.
        if (payItem.priceInCoin > 0) {
            UILocalData.SetButtonAdvanceTxt(buyTryWeaponLable, payItem.priceInCoin, "购买需要{0}金币", true);
        }
        else if (payItem.priceInDiamond > 0)
        {
            UILocalData.SetButtonAdvanceTxt(buyTryWeaponLable, payItem.priceInDiamond, "购买需要{0}钻石", true);
        }
        else if (payItem.priceInFragment > 0)
        {
            UILocalData.SetButtonAdvanceTxt(buyTryWeaponLable, payItem.priceInMoney, "购买需要{0}钻石", true);
        }
        else if (payItem.priceInMoney > 0)
        {

            UILocalData.SetButtonAdvanceTxt(buyTryWeaponLable, payItem.priceInMoney, "购买需要{0}元", true);
        }

	}

    void ShowTryAdvanceObj()
	{
		tryAdvanceObj.SetActive (true);
	}
	
	void InitTryAdvanceData()
	{
	}

	public void BuyTryWeapon()
	{
		this.PauseButtonDisable();
		
		PortMgr.portGame.PauseManager_SetPause (true);
		
		BuyTryItem(GameDataManager.getVali(G_DataType.R_Weapon));
	}

	void SignCloseFuncToTrySystemEvent()
	{
		if (isSignToTrySytem)
			return;

		isSignToTrySytem = true;
	}


	/// <summary>
	/// gameView界面显示控制
	/// </summary>
	public void SetSpeedupType(SpeedUpType speedupType)
	{
		// Repeated calls with the same type do nothing, so the loop runs only on changes.
		if(speedupOldType == speedupType)
			return;

		speedupOldType = speedupType;

		for (int i = 0; i < speedupActiveList.Length; i++)
		{
			// Null entries are skipped. An object is active only when its typeList contains the
			// requested type.
			if(speedupActiveList[i].obj != null)
				speedupActiveList[i].obj.SetActive (
					Array.IndexOf(speedupActiveList[i].typeList, speedupType) == -1 ? false : true
						);
		}
	}

	#region V字显示操作

	void SetCanShowVLable()
	{
		// Not for SCORE game types, and started at most once while canShowVLable stays true.
		if (PortMgr.portGame.LevelGetLevelGameType() == LevelGameType.SCORE)
			return;

		if (canShowVLable)
			return;

		this.canShowVLable = true;

		ReadyToShowLable ();
	}

	void StartToShowVLable()
	{
		// Stops when the flag is false, even after the Invoke has fired.
		if (!canShowVLable)
			return;
		vLableObj.SetActive(true);
		
		ShowVName();

		ShowVTw();
	}

	void ShowVTw()
	{
		this.nameLableTWP.ResetToBeginning ();

		this.nameLableTWP.PlayForward ();
	}

	void ShowVName()
	{
		// Random.Range with ints excludes 9999, so the number is between 1000 and 9998 and is
		// formatted into VTxt.
		int num = UnityEngine.Random.Range (1000, 9999);
		
		vNameLable.text = string.Format (VTxt, num);
	}

	public void CloseVLable()
	{
		vLableObj.SetActive(false);

		// Closing reschedules the next appearance, which forms a loop that continues while
		// canShowVLable holds.
		ReadyToShowLable ();
	}

	public void ReadyToShowLable()
	{

		if (PortMgr.portGame.LevelGetLevelGameType() == LevelGameType.SCORE)
		    return;

		if (GameView.instance == null)
            return;

		if (!canShowVLable)
			return;


		
		// Invoke looks the method up by its name string, so renaming StartToShowVLable breaks the
		// schedule.
		float val = UnityEngine.Random.Range (minRVtime, maxRVtime);

		base.Invoke ("StartToShowVLable", val);
	}
	#endregion

	#region 进阶武器

	/// <summary>
	/// 检查武器升级按钮是否显示
	/// </summary>
	void ShowWeaponUpgradeButton()
	{
		
		// Returns without changing the button when no weapon is equipped or the weapon is not
		// owned, so the button keeps its previous state.
		int weaponId = GameDataManager.getVali(G_DataType.R_Weapon);

		if (weaponId == 0)
			return;

		if (DataItemCenter.GetItemCount(weaponId) <= 0)
			return;

		// At level 5 or higher with class level below 2 the button offers an evolution; below
		// level 5 it offers an upgrade to full level; otherwise it is hidden.
		if (DataCenter.GetDataWeapon (weaponId).classLevel < 2 
				&& DataItemCenter.GetItemLevel (weaponId) >= 5)
		{
			//进阶
            UILocalData.SetButtonAdvanceTxt(oneKeyUpgradeLable, PaymentManager.instance.getChargeItem(21).money, "进阶需要{0}元", true);
			this.weaponUpgradeButton.SetActive(true);

			if (this.weaponUpgradeSpriteLable != null)
			{
				UILocalData.SetPayButton (ButtonType.进阶, null,this.weaponUpgradeSpriteLable);
			}
			else
			{
				UILocalData.SetPayButton (ButtonType.进阶, this.weaponUpgradeLable,null);
			}
		}
		else if (DataItemCenter.GetItemLevel (weaponId) < 5)
		{
			//一键满级
            UILocalData.SetButtonAdvanceTxt(oneKeyUpgradeLable, PaymentManager.instance.getChargeItem(10).money, "一键满级需要{0}元", true);
			this.weaponUpgradeButton.SetActive(true);
			
			if (this.weaponUpgradeSpriteLable != null)
			{
				UILocalData.SetPayButton (ButtonType.一键满级, null,this.weaponUpgradeSpriteLable);
			}
			else
			{
				UILocalData.SetPayButton (ButtonType.一键满级, this.weaponUpgradeLable,null);
			}

		}
		else
		{
            UILocalData.SetButtonAdvanceTxt(oneKeyUpgradeLable, 0, "", false);
			this.weaponUpgradeButton.SetActive(false);
		}

	}

    public void OnClickUpradeWeaponInGame()
    {
        // Uses the same conditions as ShowWeaponUpgradeButton, so only an offer that the button
        // would show is bought.
        int weaponId = GameDataManager.getVali(G_DataType.R_Weapon);

        if (weaponId == 0)
            return;

        if (DataCenter.GetDataWeapon(weaponId).classLevel >= 2
               && DataItemCenter.GetItemLevel(weaponId) >= 5)
            return;

        // Pausing and disabling the buttons comes before the SDK call; OnUpgradeBuyKey or
        // OnEvoBuyKey undo both.
        PortMgr.portGame.PauseManager_SetPause(true);

        this.PauseButtonDisable();

        // The upgrade buys 5 levels of the current weapon; the evolution buys one of the weapon
        // with id plus one, priced from that weapon's first level.
        if (DataItemCenter.GetItemLevel(weaponId) < 5)
            SDKBuy.instance.ItemBuy(weaponId, 5, DataCenter.GetPropBuyLevel(18).price,
                UpgradeType.ONE_KEY_UPGRADE, new SDKBuyHandle(OnUpgradeBuyKey), PayPos.GameViewTurntableConfirm);
        else if (DataCenter.GetDataWeapon(weaponId).classLevel < 2)
            SDKBuy.instance.ItemBuy(weaponId+1, 1, ((DataEquipLevelVO)DataCenter.GetDataWeaponLevel(((DataEquipVO)DataCenter.GetDataWeapon(weaponId+1)).level1Id)).price,
                new SDKBuyHandle(OnEvoBuyKey), PayPos.GameViewTurntableConfirm);
    }

    public void OnUpgradeBuyKey(bool _isSucceed)
    {
        int weaponId = GameDataManager.getVali(G_DataType.R_Weapon);
        if (_isSucceed)
        {
            // Sets the level to 5 and re-saves the same weapon id, so the game side and the icon
            // refresh with the new level.
            DataItemCenter.SetItemLevel(weaponId, 5);
            GameDataManager.setVal(G_DataType.R_Weapon, weaponId);
            PortMgr.portGame.PlayerAvatar_UpgradeWeapon();
            UpdateWeaponIcon();
        }
        PauseButtonEnable();
        PortMgr.portGame.PauseManager_SetPause(false);
    }

    public void OnEvoBuyKey(bool _isSucceed)
    {
        // The evolved id is recomputed from the equipped weapon at callback time, so R_Weapon must
        // not change while the purchase is open.
        int weaponId = GameDataManager.getVali(G_DataType.R_Weapon)+1;
        if (_isSucceed)
        {
            DataItemCenter.SetItemCount(weaponId, 1);
            GameDataManager.setVal(G_DataType.R_Weapon, weaponId);
            PortMgr.portGame.PlayerAvatar_UpgradeWeapon();
            UpdateWeaponIcon();
        }
        PauseButtonEnable();
        PortMgr.portGame.PauseManager_SetPause(false);
    }

	#endregion
}

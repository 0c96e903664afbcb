//购买入口
public enum PayPos
{
    /// <summary>
    /// 未定义出处
    /// </summary>
	UnDefine = -2,
	
    /// <summary>
    /// None and UnDefine are distinct negatives; value 0 has no member, so default(PayPos) matches
    /// no name.
    /// </summary>
    None = -1,
	AD = 1,//广告
    选人界面 = 2,
    武器界面 = 3,
    宠物界面 = 4,
    坐骑界面 = 5,
    换肤界面 = 6,
    选关界面 = 7,
    关前推送界面 = 8,
    结算推送界面 = 9,
    升级界面 = 10,
    游戏中升级界面 = 11,
    商店界面 = 12,
    十连抽界面 = 13,
    大转盘界面 = 14,
    VIP界面 = 15,
    运行界面 = 16,
    死亡复活界面 = 17,
    提升能力界面 = 18,
    账号升级界面 = 19,
    掉落礼包 = 20,
    大礼包界面 = 21,
    关卡结算界面 = 22,
    翻牌界面 = 23,
	结束重新开始游戏界面 = 24,

    #region 非基础常量，自定义
    /// <summary>
    /// Values 25 through 29 stay unassigned; 30 starts the custom range.
    /// </summary>
    游戏自定义开始 = 30,
    #endregion

    #region 界面中的其他叫法
    /// <summary>
    /// Each alias shares its target's value, so SELECT == 选人界面 holds.
    /// </summary>
    SELECT = 选人界面,
    CoinBuy = 商店界面,
    BigWheel = 大转盘界面,
    VIP = VIP界面,
    翻牌 = 翻牌界面,
    #endregion

    #region 其他购买入口
    /// <summary>
    /// Later members count up implicitly from 31, ending at 武器解锁 = 49; inserting one shifts every
    /// value after it.
    /// </summary>
    BUYTRYADVANCEVIEW = 31,
    END_GIFT,
    EnergyBuy,
    FIRST_GIFT,
    GET_TO_BUY,
    GameViewTurntableConfirm,
    GetPhoneMoney,
    GiftLittle_LevelView,
    GiftLittle_MainMenu,
    HUA_XUE_LANDSCAPE,
    HardPushView,
    Level0_Shop,
    NormalLottery,
    PayPos_Posts,
    PhyPackageView,
    PosInBuyActivationWeaponUI,
    PosInBuyRoleFragUI,
    PosInBuyTimeEnergyUI,
    武器解锁,
    #endregion



}

/*
 * Declares what the interface layer asks of the game side through PortMgr.portGame. This covers
 * the menu display of character, board and weapon, automatic equipment choice, level setup and
 * results, in-run controls, and push-guide settings. The interface holds no state or logic.
 * Everything, including what each bool or index argument selects, is decided by the implementing
 * class. That class must be assigned to PortMgr.portGame before any of these calls are made.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏一方的接口 (PortGame): 界面通过它操作菜单里的角色、关卡和本局游戏
/// </summary>
public interface IPortGame
{
    // ---------- 菜单: 角色、滑板、武器展示 ----------

    void ShowPlayerDuiZhang(bool bl);

    void SetPlayAnimPanelIndex(int index);

    void DestroyWeapon();

    void ResetWeapon(int index);

    void MoveFront();

    void MoveBack();

    void SetPlayerAction(int avatarId);

    void SetPlayerAnim(string animName);

    void MainViewSclectPlayer();

    void BackMenu();

    void MenuChangeSnowboard(int id);

    void MenuChangePlayer(int id);

    int MenuGetAutoTab();

    void CameraUpgradeEnter();

    void CameraUpgradeOut();

    void Change_SnowBoard_Model(int _snowboardId);

    // ---------- 自动选择装备 ----------

    void SelectPlayer(bool _chooseEquipOrNot);

    void SelectSnowboard(bool _chooseEquipOrNot);

    void SelectWeapon(bool _chooseEquipOrNot);

    // ---------- 关卡 ----------

    LevelFlags GetLevelFlags();

    void SetCurrLevel(LevelGameType levelGameTypeVal, int ind);

    int LevelGetScore();

    int LevelGetGold();

    LevelGameType LevelGetLevelGameType();

    LevelCollectVO[] LevelEndScore();

    /// <summary>
    /// 关卡结束时的道具购买 (加时间 / 加能量), 不买则不再弹出
    /// </summary>
    void LevelEndBuy(bool isBuy, float val = 0);

    /// <summary>
    /// isSecond defaults to false when omitted, and the result comes back as a List rather than an
    /// array.
    /// </summary>
    List<PropsDateVO> LevelPropsDate_GetLevelProps(int bacthNum, bool isFront, bool isSecond = false);

    // ---------- 本局游戏 ----------

    void VersusStartEnd();

    void CameraVersusStartSetSkip();

    void PauseManager_SetPause(bool pause);

    void WeaponBuy(bool isBuy);

    void PlayerAvatar_UpgradeWeapon();

    void CharhelperFlagsRoadRotation();

    void CharhelperSetAttack();

    void CharHelperFlagsSpeedupItem();

    /// <summary>
    /// The only member of the in-run group that returns a value; the others just issue commands.
    /// </summary>
    bool CheckAttackButtonIsOpen();

    // ---------- 推送引导 ----------

    void MenuSetRandomPlayerTab(string tabIndName);

    void PlayerCallPushSetTeach(bool isTeach);

    void PlayerCallPushSetPause(bool isPause);

    void PlayerCallPushSetLockGhost(int lockPushId);

    void PlayerCallPushSetTeachAllowGhostLock(bool bln);

    void PlayerCallPushSetHitPush(int hitPushId);

    void PlayerCallPushSetAttack(int attackCount, int attackPushId);

    void PlayerCallPushTryWeapon(int weaponId);
}

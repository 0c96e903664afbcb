/*
 * Implements IPortGame by forwarding each call to game singletons such as MainMenuPlayer,
 * LevelMgr, CharHelper's avatar, PauseManager and the selection helpers. It registers itself as
 * PortMgr.portGame in Awake. It keeps no state of its own, so every result comes from those
 * objects at the time of the call. Many methods use the avatar, its flags or its vehicles without
 * checks and need them to exist. The bool methods such as CharHelperFlags, CharHelperActiveVehicle
 * and PlayerAvatarSelf let callers test this first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PortGame
/// </summary>
public class PortGame : MonoBehaviour, IPortGame
{

    void Awake() {
        // Callers reach this object only through PortMgr.portGame, so it can be used only after
        // this Awake has run.
        PortMgr.portGame = this;
    }
    /// <summary>
    /// 展示 Player对章
    /// </summary>
    /// <param name="bl"></param>
    public void ShowPlayerDuiZhang(bool bl) {
        MainMenuPlayer.instance.ShowPlayerDuiZhang(bl);
    }
    
    public void SetPlayAnimPanelIndex(int index) {
        MainMenuPlayer.instance.SetPlayAnimPanelIndex(index);
    }

    public void DestroyWeapon() {
        // Always passes FromType.Nomal as the source.
        MainMenuPlayer.instance.DestroyWeapon(FromType.Nomal);
    }

    public void ResetWeapon(int index) {
        MainMenuPlayer.instance.ResetWeapon(index);
    }


    public void MoveFront() {
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed. The snowboard moves the opposite way to the player, as it also does in
        // MoveBack.
        StartCoroutine(MainMenuPlayer.instance.MoveFront(0f));
        MainMenuPlayer.instance.SnowboardMoveBackward();
    }

    public void MoveBack() {
        MainMenuPlayer.instance.MoveBack();
        MainMenuPlayer.instance.SnowboardMoveForward();
    }


    public void SetPlayerAction(int avatarId) {
        MainMenuPlayer.instance.SetPlayerAction(avatarId);
    }

    public void SetPlayerAnim(string animName) {
        MainMenuPlayer.instance.SetPlayerAnim(animName);
    }


    public void MainViewSclectPlayer() {
        MainPlayerSelect.instance.SelectPlayer();

    }

    public void BackMenu() {
        MainPlayerSelect.instance.BackMenu();
    }

    public void MenuChangeSnowboard(int id) {
        MainMenuPlayer.instance.ChangeSnowboard(id);
    }

    //change player by view
    public void MenuChangePlayer(int id) {
        MainMenuPlayer.instance.ChangePlayer(id);
    }

    public int MenuGetAutoTab() {
        return MainMenuPlayer.instance.GetAutoSelectTab();
    }
    public LevelFlags GetLevelFlags() {
        return LevelMgr.instance.levelFlags;
    }

    public void SetCurrLevel(LevelGameType levelGameTypeVal, int ind) {
        LevelMgr.instance.SetCurrLevel(levelGameTypeVal,ind);
    }

    public void VersusStartEnd() {
        // The state is set first. The ghost's speed is changed only when GhostManager reports a
        // ghost.
        VersusMgr.instance.SetState(VersusState.versus);
        CharHelper.GetAvatar().VersusStartEndSpeed();
        if (GhostManager.Instance.hasGhost)
        {
            GhostManager.Instance.VersusStartEndSpeed();
        }
    }

    public void LevelSetPause(bool val) {
        LevelMgr.instance.SetPause(val);
    }

    public int LevelGetScore() {
        return LevelMgr.instance.GetLevelScore();
    }

    /// <summary>
    /// 游戏过关 后 结算 金币
    /// </summary>
    /// <returns></returns>
    public int LevelGetGold() {
        // Returns the gold count stored in the level's star flags.
        return LevelMgr.instance.starFlags.goldCount;
    }

    public LevelGameType LevelGetLevelGameType() {
        return LevelMgr.instance.GetLevelGameType();
    }

    public LevelCollectVO[] LevelEndScore() {
        return LevelMgr.instance.gameLogic.GetItemProList();
    }

    /// <summary>
    /// val defaults to 0 and is passed to GameEndBuy together with isBuy.
    /// </summary>
    public void LevelEndBuy(bool isBuy, float val = 0) {//关卡结束后，道具购买
        LevelMgr.instance.gameLogic.GameEndBuy(isBuy, val);
    }

    public void WeaponBuy(bool isBuy) {
        CharHelper.GetAvatar().BuyWeaponComplete(isBuy);
    }

    /// <summary>
    /// True when the avatar flags exist. The flag getters below read fields directly from
    /// GetAvatarFlags() and need this to be true.
    /// </summary>
    public bool CharHelperFlags() {
        return CharHelper.GetAvatarFlags() != null;
    }

    public float CharHelper_AvatarFlags_travelledDistance() {
        return CharHelper.GetAvatarFlags().travelledDistance;
    }

    public float CharHelperFlagsTravelledDistancePartial() {
        return CharHelper.GetAvatarFlags().travelledDistancePartial;
    }

    public int CharHelper_GetAvatarFlags_collectedCoins() {
        return CharHelper.GetAvatarFlags().collectedCoins;
    }

    public ActionCode CharHelperStateMachineGetCurrentState() {
        return CharHelper.GetAvatar().avatarStateMachine.GetCurrentState();
    }

    public bool CharHelperAllowVehicle(VehicleType type) {
        return CharHelper.GetAvatar().AllowVehicle(type);
    }

    public void CharHelperUseVehicle(VehicleType type) {
        CharHelper.GetAvatar().UseVehicle(type);
    }

    /// <summary>
    /// This overload also passes an id and an NPC type through to the avatar's UseVehicle.
    /// </summary>
    public void CharHelperUseVehicle(VehicleType type, int id, NpcType npcType) {
        CharHelper.GetAvatar().UseVehicle(type, id, npcType);
    }

    /// <summary>
    /// True when the avatar has an active vehicle. The ActiveVehicle getters (type, damage
    /// resistance, fuel) need this.
    /// </summary>
    public bool CharHelperActiveVehicle() {
        return CharHelper.GetAvatar().ActiveVehicle != null;
    }

    public VehicleType CharHelperActiveVehicleType() {
        return CharHelper.GetAvatar().ActiveVehicle.vehicleType;
    }

    public float CharHelperActiveVehicleDamageResistance() {
        return CharHelper.GetAvatar().ActiveVehicle.damageResistance;
    }

    public float CharHelperActiveVehicleMaxDamageResistance() {
        return CharHelper.GetAvatar().ActiveVehicle.MaxDamageResistance;
    }

    /// <summary>
    /// The same check for the inactive vehicle, which CharHelperInactiveVehicleType needs.
    /// </summary>
    public bool CharHelperInactiveVehicle() {
        return CharHelper.GetAvatar().InactiveVehicle != null;
    }

    public VehicleType CharHelperInactiveVehicleType() {
        return CharHelper.GetAvatar().InactiveVehicle.vehicleType;
    }

    public float CharHelperFlagsVehicleDistance() {
        return CharHelper.GetAvatarFlags().vehicleDistance;
    }

    public float CharHelperFlagsVehicleDistancePartial() {
        return CharHelper.GetAvatarFlags().vehicleDistancePartial;
    }

    public float CharHelperFlagsReaperCloseDistance() {
        return CharHelper.GetAvatarFlags().reaperCloseDistance;
    }

    public float CharHelperFlagsReaperCloseDistancePartial() {
        return CharHelper.GetAvatarFlags().reaperCloseDistancePartial;
    }

    public float CharHelperFlagsSprintingDistance() {
        return CharHelper.GetAvatarFlags().sprintingDistance;
    }

    public float CharHelperFlagsSprintingDistancePartial() {
        return CharHelper.GetAvatarFlags().sprintingDistancePartial;
    }

    public float CharHelperFlagsGrindDistance() {
        return CharHelper.GetAvatarFlags().grindDistance;
    }

    public float CharHelperFlagsGrindDistancePartial() {
        return CharHelper.GetAvatarFlags().grindDistancePartial;
    }

    public float CharHelperFlagsTravelledDistanceSinceLastAccident() {
        return CharHelper.GetAvatarFlags().travelledDistanceSinceLastAccident;
    }

    public float CharHelperFlagsTravelledDistanceSinceLastAccidentPartial() {
        return CharHelper.GetAvatarFlags().travelledDistanceSinceLastAccidentPartial;
    }

    public float CharHelperFlagsTravelledDistanceInCurrentLife() {
        return CharHelper.GetAvatarFlags().travelledDistanceInCurrentLife;
    }

    public float CharHelperFlagsAirTime() {
        return CharHelper.GetAvatarFlags().airTime;
    }

    /// <summary>
    /// Returns nothing; it resets the road rotation on the avatar flags.
    /// </summary>
    public void CharhelperFlagsRoadRotation() {
        CharHelper.GetAvatarFlags().ResetRoadRotation();
    }

    public void CharhelperSetAttack() {
        CharHelper.GetAvatar().AttackStart();
    }

    public void CharHelperFlagsSpeedupItem() {
        CharHelper.GetAvatarFlags().SetSpeedUpItem();
    }

    public bool CharHelperCanUseShields() {
        return CharHelper.GetAvatar().CanUseShields();
    }

    public bool CharHelperAllowWarp() {
        return CharHelper.GetAvatar().AllowWarp();
    }

    public void Loader_Goto_Menu() {
        Loader.GotoMenu();
    }

    public void Loader_Goto_InGame() {
        Loader.GotoGame();
    }

    public bool PauseManagerPause() {
        // Reads the static PauseManager.Pause, while the setter below goes through
        // PauseManager.Instance.
        return PauseManager.Pause;
    }

    public void PauseManager_SetPause(bool pause) {
        PauseManager.Instance.SetPause(pause);
    }

    /// <summary>
    /// True when an avatar exists, which most avatar methods here require.
    /// </summary>
    public bool PlayerAvatarSelf() {
        return CharHelper.GetAvatar() != null;
    }

    public float PlayerAvatar_Player_Attributes_FuelSecondProgressReduceRatePreFrame() {
        return CharHelper.GetAvatar().attributes.fuelSecondProgressReduceRatePreFrame;
    }

    public bool PlayerAvatar_Player_ActiveVehicle() {
        // Gives the same result as CharHelperActiveVehicle.
        if (CharHelper.GetAvatar().ActiveVehicle != null)
        {
            return true;
        }
        return false;
    }

    public float Vehicle_Fuel() {
        return CharHelper.GetAvatar().ActiveVehicle.fuel;
    }

    public float Vehicle_MaxFuel() {
        return CharHelper.GetAvatar().ActiveVehicle.MaxFuel;
    }

    public bool TrackManagerTutorialActive() {
        return TrackManager.Instance.TutorialActive;
    }

    public bool TrackManagerInsidePortal() {
        return TrackManager.Instance.InsidePortal;
    }

    public void GameLogicResurrect() {
        GameLogic.Instance.Resurrect();
    }

    public void GameLogicEndGameNoResurrect() {
        GameLogic.Instance.EndGameNoResurrect();
    }

    /// <summary>
    /// isSecond defaults to false, and all three arguments go unchanged to LevelPropsDate.
    /// </summary>
    public List<PropsDateVO> LevelPropsDate_GetLevelProps(int bacthNum, bool isFront, bool isSecond = false) {
        return LevelPropsDate.instance.GetLevelProps(bacthNum, isFront, isSecond);
    }


    public void CameraUpgradeEnter() {
        MainPlayerSelect.instance.CameraUpgradeEnter();
    }

    public void CameraUpgradeOut() {
        MainPlayerSelect.instance.CameraUpgradeOut(); 
    }

    /// <summary>
    /// The CallPush methods below forward their arguments unchanged to the avatar.
    /// </summary>
    public void PlayerCallPushSetTeach(bool isTeach) {
        CharHelper.GetAvatar().CallPushSetTeach(isTeach);
    }

    public void PlayerCallPushSetPause(bool isPause) {
        CharHelper.GetAvatar().CallPushSetPause(isPause);
    }

    public void PlayerCallPushSetLockGhost(int lockPushId) {
        CharHelper.GetAvatar().CallPushSetLockGhost(lockPushId);
    }

    public void PlayerCallPushSetTeachAllowGhostLock(bool bln) {
        CharHelper.GetAvatar().CallPushSetTeachAllowGhostLock(bln);
    }

    public void PlayerCallPushSetHitPush(int hitPushId) {
        CharHelper.GetAvatar().CallPushSetHitPush(hitPushId);
    }

    public void PlayerCallPushSetAttack(int attackCount, int attackPushId) {
        CharHelper.GetAvatar().CallPushSetAttack(attackCount, attackPushId);
    }

    public void PlayerCallPushTryWeapon(int weaponId) {
        CharHelper.GetAvatar().CallPushTryWeapon(weaponId);
    }  

    public void MenuSetRandomPlayerTab(string tabIndName) {
        MainMenuPlayer.instance.SetRandomPlayerTab(tabIndName);
    }

    public void SelectPlayer(bool _chooseEquipOrNot) {
        // The three Select methods pass the same flag to AutoSelectEquipUtil for the player, the
        // snowboard and the weapon.
        AutoSelectEquipUtil.instance.SelectPlayer(_chooseEquipOrNot);
    }

    public void SelectSnowboard(bool _chooseEquipOrNot) {
        AutoSelectEquipUtil.instance.SelectSnowboard(_chooseEquipOrNot);
    }

    public void SelectWeapon(bool _chooseEquipOrNot) {
        AutoSelectEquipUtil.instance.SelectWeapon(_chooseEquipOrNot);
    }

    public Vector3 CameraFollowPlayer_Instance_GetUIPoint(float _gap) {
        // Projects the avatar's transform through CameraFollowPlayer with the given gap. It needs
        // an avatar.
        Vector3 gz = CameraFollowPlayer.Instance.GetUIPoint(CharHelper.GetAvatar().trans, _gap);
        return gz;
    }

    public void CameraVersusStartSetSkip() {
        // Unity's object bool test is false when the movie instance is missing or destroyed, and
        // then nothing is skipped.
        if (CameraVersusStartMovie.instance)
        {
            CameraVersusStartMovie.instance.SetSkip();
        }
    }

    public bool CheckAttackButtonIsOpen() {
        // Example: with attackGameStartTime 5, level time 3 returns false, and level time 5 or
        // more returns true; equality counts as open.
        if (LevelMgr.instance.GetLevelTime() < CharHelper.GetAvatar().attributes.attackGameStartTime)
        {
            return false;
        }
        return true;
    }

   public void PlayerAvatar_UpgradeWeapon() {
        CharHelper.GetAvatar().UpgradeWeapon();
   }

    public void Change_SnowBoard_Model(int _snowboardId){
        // Calls ChangeSlideBoard, which is a different MainMenuPlayer method from the
        // ChangeSnowboard used by MenuChangeSnowboard.
        MainMenuPlayer.instance.ChangeSlideBoard(_snowboardId);
    }
}

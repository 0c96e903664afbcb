/*
 * Boots the app from the startup scene: Awake initialises the AppUtil singleton, then the data
 * tables, then the default player, snowboard and weapon choices, then the payment and logging
 * hooks, in that order, and schedules the menu load invokeTime seconds later.
 */
using UnityEngine;

public class Startup : MonoBehaviour {

    public float invokeTime = 5;

    void Awake() {
        DortanorInstanceEasy<AppUtil>.instance.Init();
        InitData();
        InitEquip();
        InitSDK();
        // Invoke finds the method by its name string, so renaming LoaderMenu silently stops the
        // menu from loading.
        Invoke("LoaderMenu", invokeTime);
    }

    private void InitData() {
        DataCenter.Init();
        GameDataManager.Initialize();
        DataItemCenter.Init();
    }
    private void InitEquip() {
        AutoSelectEquipUtil.instance.SelectPlayer(true);
        AutoSelectEquipUtil.instance.SelectSnowboard(true);
        AutoSelectEquipUtil.instance.SelectWeapon(true);
    }

    private void InitSDK() {
        PaymentManager.instance.RegisterCallBack(SDKBuy.instance);
        DevieceLogManager.instance.SendEnterGameStep();
        new GameObject("NetLoader").AddComponent<NetLoader>().startSendLog(1);
    }

    private void LoaderMenu() {
        Loader.LoaderStartup();
    }
}

// The host's part: creates the Startup scene's objects, as the scene holds them, and runs the engine's frames
// until the game has left the Startup scene for the menu.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        EngineHost.SceneLoaded += scene => Console.WriteLine("[host] scene " + scene + " is up (t=" + Time.time.ToString("F2") + "s)");

        Console.WriteLine("[host] Startup scene: AutoSelectEquipUtil, UI (PortUI), DevieceLogManager, Startup");
        new GameObject("AutoSelectEquipUtil").AddComponent<AutoSelectEquipUtil>();
        new GameObject("UI").AddComponent<PortUI>();
        new GameObject("DevieceLogManager").AddComponent<DevieceLogManager>();
        new GameObject("Startup").AddComponent<Startup>();

        bool reached = EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 2000);
        Console.WriteLine("[host] selected role " + GameDataManager.getVali(G_DataType.SELECT_PLAYER)
            + ", board " + GameDataManager.getVali(G_DataType.SELECT_SNOWBOARD)
            + ", weapon " + GameDataManager.getVali(G_DataType.SELECT_WEAPON));
        Console.WriteLine(reached ? "[host] menu scene loaded at t=" + Time.time.ToString("F2") + "s" : "[host] the menu scene was never loaded");
        PlayerPrefs.Save();
        return reached ? 0 : 1;
    }
}

// The host's part shared by the tests: one process holds one game, as a player's phone does. The Startup scene
// is built as the scene holds it and run to the menu once, with its saved data in a fresh folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class StartedGame
{
    static bool started;
    public static string DataPath { get; private set; }
    public static bool ReachedMenu { get; private set; }
    public static float MenuTime { get; private set; }
    /// <summary>What the start left, read before any test changes it.</summary>
    public static int Stamina, Role, Board, Weapon, CurRole, EquipRole;
    public static string Level;

    public static void Ensure()
    {
        if (started) return;
        // Set before the start runs, so a start that throws is not run again and later tests read
        // whatever it left.
        started = true;
        // A new folder each process keeps saved data from earlier runs out of the folder, so the
        // values read below are those of a first game.
        DataPath = Path.Combine(Path.GetTempPath(), "huaxue-tests-" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset(DataPath);
        new GameObject("AutoSelectEquipUtil").AddComponent<AutoSelectEquipUtil>();
        new GameObject("UI").AddComponent<PortUI>();
        new GameObject("DevieceLogManager").AddComponent<DevieceLogManager>();
        new GameObject("Startup").AddComponent<Startup>();
        // ReachedMenu stays false when the menu is not reached within the limit; Ensure does not
        // throw, and the tests assert it.
        ReachedMenu = EngineHost.RunUntil(() => Application.loadedLevelName == Loader.menuScene, 2000);
        MenuTime = Time.time;
        // Read at once after the menu is reached, before any test changes the saved values.
        Stamina = DataItemCenter.GetItemCount(DataItemID.physical);
        Role = GameDataManager.getVali(G_DataType.SELECT_PLAYER);
        Board = GameDataManager.getVali(G_DataType.SELECT_SNOWBOARD);
        Weapon = GameDataManager.getVali(G_DataType.SELECT_WEAPON);
        CurRole = GameDataManager.getVali(G_DataType.CUR_ROLE);
        EquipRole = GameDataManager.getVali(G_DataType.EQUIP_ROLE, false);
        Level = Loader.GetLevel();
    }
}

/*
 * Checks the saved item store: counts and levels that are set, added and used through
 * DataItemCenter, values that survive a PlayerPrefs save and reload, and GameDataManager's run
 * values cleared by ResetInGame.
 */
using UnityEngine;
using Xunit;

public class InventoryTests
{
    public InventoryTests() { StartedGame.Ensure(); }

    [Fact]
    public void ItemsAreAddedUsedAndLevelledAndAUseBeyondTheCountChangesNothing()
    {
        int coins = DataItemCenter.GetItemCount(DataItemID.coin);
        DataItemCenter.AddItemCount(DataItemID.coin, 500);
        // 500 added and 200 used leaves coins + 300; a use of coins + 301 is more than is held, so
        // it returns false and leaves the count alone.
        Assert.True(DataItemCenter.UseItem(DataItemID.coin, 200));
        Assert.Equal(coins + 300, DataItemCenter.GetItemCount(DataItemID.coin));
        Assert.False(DataItemCenter.UseItem(DataItemID.coin, coins + 301));
        // ItemManager's gold item reads the same count as DataItemCenter's coin.
        Assert.Equal(coins + 300, ItemManager.instance.GetItem(ItemID.gold).Count);

        DataItemCenter.SetItemCount(DataItemID.diamond, 7);
        Assert.Equal(7, DataItemCenter.GetItemCount(DataItemID.diamond));
        DataItemCenter.SetItemLevel(101, 2);
        // Level 2 plus 1 gives 3.
        DataItemCenter.AddItemLevel(101, 1);
        Assert.Equal(3, DataItemCenter.GetItemLevel(101));
        Assert.True(DataItemCenter.CheckItemTag(101, DataItemTag.avatar));
        Assert.False(DataItemCenter.CheckItemTag(960, DataItemTag.avatar));
        // An unknown id counts as 0.
        Assert.Equal(0, DataItemCenter.GetItemCount(123456));
    }

    [Fact]
    public void SavedProgressIsStillThereAfterPlayerPrefsAreSavedAndReadBack()
    {
        DataItemCenter.SetItemCount(DataItemID.oilRed, 4);
        DataItemCenter.SetItemLevel(960, 4);
        DataItemCenter.SetLevelStar(3, 2);
        DataItemCenter.SetRivalName("雪狐");
        DataItemCenter.SetCupOpen(1);
        DataItemCenter.soundVolume = 0.25f;
        GameDataManager.setVal(G_DataType.currLvId, 3);
        PlayerPrefs.Save();

        // Reloading prefs and building a new ItemManager make the asserts read stored values
        // rather than ones kept in memory.
        EngineHost.ReloadPlayerPrefs();
        ItemManager readBack = new ItemManager();
        Assert.Equal(4, readBack.GetItem(DataItemID.oilRed).Count);
        Assert.Equal(4, readBack.GetItem(960).Level);
        Assert.Equal(2, DataItemCenter.GetLevelStar(3));
        Assert.Equal(0, DataItemCenter.GetLevelStar(4));
        Assert.Equal("雪狐", DataItemCenter.GetRivalName("无名"));
        Assert.True(DataItemCenter.GetCupOpen(1));
        Assert.False(DataItemCenter.GetCupOpen(2));
        Assert.Equal(0.25f, DataItemCenter.soundVolume);
        // The level set through currLvId is expected back under LEVEL_ID_GAMING.
        Assert.Equal(3, GameDataManager.getVali(G_DataType.LEVEL_ID_GAMING));
        // saved ints are kept encrypted
        Assert.NotEqual(2, PlayerPrefs.GetInt("LevelStar3"));
    }

    [Fact]
    public void ResetInGameClearsOnlyTheRunsValues()
    {
        GameDataManager.setVal(G_DataType.RUNSCORE, 1200);
        GameDataManager.addVal(G_DataType.RUNSCORE, 30);
        GameDataManager.setVal(G_DataType.LAST_SCORE, 900);
        // 1200 + 30; only RUNSCORE is cleared by the reset below, and LAST_SCORE keeps its 900.
        Assert.Equal(1230, GameDataManager.getVali(G_DataType.RUNSCORE));
        GameDataManager.ResetInGame();
        Assert.Equal(0, GameDataManager.getVali(G_DataType.RUNSCORE));
        Assert.Equal(900, GameDataManager.getVali(G_DataType.LAST_SCORE));
    }
}

using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void StartupLoadsTablesSelectsOwnedEquipmentAndGoesToTheMenuAfterFiveSeconds()
    {
        StartedGame.Ensure();

        Assert.True(StartedGame.ReachedMenu);
        Assert.InRange(StartedGame.MenuTime, 5f, 6f);
        Assert.Equal(5, DataCenter.dataRoleList.Count);
        Assert.Equal(5, DataCenter.dataLevelList.Count);
        // a first game: 100 stamina, the first role and board owned and selected, no weapon owned
        Assert.Equal(100, DataItemCenter.GetItemCount(DataItemID.physical));
        Assert.Equal(100, GameDataManager.getVali(G_DataType.SELECT_PLAYER));
        Assert.Equal(960, GameDataManager.getVali(G_DataType.SELECT_SNOWBOARD));
        Assert.Equal(0, GameDataManager.getVali(G_DataType.SELECT_WEAPON));
        // the selected role read under the names the other screens use
        Assert.Equal(100, GameDataManager.getVali(G_DataType.CUR_ROLE));
        Assert.Equal(100, GameDataManager.getVali(G_DataType.EQUIP_ROLE, false));
        // startup went to the menu without recording a level scene
        Assert.Equal("", Loader.GetLevel());
    }
}

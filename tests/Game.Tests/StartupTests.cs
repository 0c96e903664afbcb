using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void StartupLoadsTablesSelectsOwnedEquipmentAndGoesToTheMenuAfterFiveSeconds()
    {
        StartedGame.Ensure();

        Assert.True(StartedGame.ReachedMenu);
        // The start waits five seconds before the menu, so Time.time is at least 5; the extra
        // second allows for the frames around the switch.
        Assert.InRange(StartedGame.MenuTime, 5f, 6f);
        Assert.Equal(5, DataCenter.dataRoleList.Count);
        Assert.Equal(5, DataCenter.dataLevelList.Count);
        // a first game: 100 stamina, the first role and board owned and selected, no weapon owned
        Assert.Equal(100, StartedGame.Stamina);
        // 100 and 960 are the ids of the first role and the first board; 0 means no weapon is
        // selected.
        Assert.Equal(100, StartedGame.Role);
        Assert.Equal(960, StartedGame.Board);
        Assert.Equal(0, StartedGame.Weapon);
        // the selected role read under the names the other screens use
        Assert.Equal(100, StartedGame.CurRole);
        Assert.Equal(100, StartedGame.EquipRole);
        // startup went to the menu without recording a level scene
        Assert.Equal("", StartedGame.Level);
    }
}

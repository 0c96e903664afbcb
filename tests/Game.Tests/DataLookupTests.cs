/*
 * Checks lookups in the static data tables once the game has started: equipment rows and their
 * per-level rows, both kinds of level, drops, cards, cups, gifts, prices and push rows. Rows are
 * found by id or by the other keys a table allows.
 */
using Xunit;

public class DataLookupTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the startup check runs before every test.
    /// </summary>
    public DataLookupTests() { StartedGame.Ensure(); }

    [Fact]
    public void EquipmentRowsAndTheirPerLevelRowsAreFound()
    {
        // The expected ids follow equipment id × 10 + level: role 101 at level 3 gives 1013,
        // snowboard 965 at 5 gives 9655, weapon 1107 at 2 gives 11072.
        Assert.Equal(1013, DataCenter.GetDataRoleLevel(101, 3).id);
        Assert.Equal(9655, DataCenter.GetDataSnowboardLevel(965, 5).id);
        Assert.Equal(11072, DataCenter.GetDataWeaponLevel(1107, 2).id);
        // A role row names its snowboard; role 101's is the 965 looked up above.
        Assert.Equal(965, DataCenter.GetDataRole(101).snowboard);
        // a level outside 1..5 falls back to the first level's row; an unknown id has none
        Assert.Equal(1001, DataCenter.GetDataRoleLevel(100, 9).id);
        Assert.Null(DataCenter.GetDataRoleLevel(999, 1));
    }

    [Fact]
    public void LevelsOfEitherGameTypeDropsCardsCupsGiftsAndPricesAreFound()
    {
        DataLevelVO level = DataCenter.GetDataLevel(2);
        Assert.Equal(LevelType.Distance, level.levelType);
        Assert.Equal(LevelStarType.Rank, level.starType);
        // StarValue returns the row's star values in table order, here 3, 2, 1.
        Assert.Equal(new[] { 3, 2, 1 }, level.StarValue());
        // Level 1001 is found only when the activity game type is given; with the default type it
        // is null.
        Assert.Equal(LevelType.PRICE, DataCenter.GetDataLevel(1001, LevelGameType.Activity).levelType);
        Assert.Null(DataCenter.GetDataLevel(1001));

        DataDropPropVO drop = DataCenter.GetDataDropProp(2);
        Assert.Equal(2, drop.normal[0].itemId);
        Assert.Equal(100, drop.normal[0].star1CountMin);
        Assert.Equal(3, DataCenter.GetCardPropList(4).choseGetItem.Length);
        Assert.Equal(1, DataCenter.GetDataCupOfLevel(5).id);
        Assert.Null(DataCenter.GetDataCupOfLevel(4));
        Assert.Equal(1500, DataCenter.GetDataCupLevel(3).GetCupItem()[0].count);
        Assert.Equal(240, DataCenter.GetDailyGiftList(9).everyDayGetItemV1[1].itemId);
        Assert.Equal(2, DataCenter.GetGiftList(1).getGiftItem.Length);
        Assert.Equal(5000, DataCenter.GetPropBuyLevelList(2)[0].count);
        // Item 820 has the integer value 30; item 1 has none and reads 0.
        Assert.Equal(30, DataCenter.GetDataItemInt(820));
        Assert.Equal(0, DataCenter.GetDataItemInt(1));
    }

    [Fact]
    public void PushRowsAreFoundByLevelSiteAndTimesOrById()
    {
        // A push row is keyed by level, site and play-times type: level 1 at this site has a
        // first-play row but no repeat-play row.
        DataPushVO push = DataCenter.GetPush(1, DataPushGameSite.关卡详情界面后, DataPushPlayTimesType.首次);
        Assert.Equal(1, push.id);
        Assert.Null(DataCenter.GetPush(1, DataPushGameSite.关卡详情界面后, DataPushPlayTimesType.再次));
        // The lookup by id returns the same object as the keyed lookup.
        Assert.Same(push, DataCenter.GetPush(1));
    }
}

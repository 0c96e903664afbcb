/*
 * Tests the purchase paths: price and charge configuration, in-game currency buys through
 * SDKBuy.ItemBuy that spend diamonds or coins, money charges sent to Java.PaymentJoy, and the log
 * lines sent to Java.AldeniaLog. The game and its inventory are shared by all tests, so each test
 * sets the counts it needs or reads a baseline first. It then checks only what changed or what was
 * appended after that baseline. Money charges answer unpaid unless AnswerNextChargePaid is called
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PayTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with the game running.
    /// </summary>
    public PayTests() { StartedGame.Ensure(); }

    /// <summary>
    /// Reads counts through ItemManager, while the setup writes through DataItemCenter, so the
    /// assertions also check that the two agree.
    /// </summary>
    static int Count(ItemID id) { return ItemManager.instance.GetItem(id).Count; }

    [Fact]
    public void PayConfigAndChargeItemsComeFromTheShippedConfig()
    {
        PaymentManager pay = PaymentManager.instance;
        Assert.Equal(1000, PayConfigManager.getPayConfig(2).priceInCoin);
        Assert.Null(PayConfigManager.getPayConfig(99));
        Assert.Equal(8f, pay.getChargeItem(6).money);
        Assert.Equal("50钻石 或者 8元", pay.getChargeItem(6).desc);
        Assert.Equal(2f, pay.getChargeItem(29).money);
    }

    [Fact]
    public void ABuyInGameCurrencyIsPaidFromTheInventoryOrRefusedWhenShort()
    {
        DataItemCenter.SetItemCount(DataItemID.diamond, 25);
        DataItemCenter.SetItemCount(DataItemID.coin, 999);
        int energy = DataItemCenter.GetItemCount(808);
        List<bool> answers = new List<bool>();

        SDKBuy.instance.ItemBuy(808, 5, 3, answers.Add, PayPos.CoinBuy);   // 20 diamonds
        Assert.Equal(new[] { true }, answers);
        // 25 owned minus the 20 spent leaves 5.
        Assert.Equal(5, Count(ItemID.DIAMOND));
        Assert.Equal(energy + 5, DataItemCenter.GetItemCount(808));

        SDKBuy.instance.ItemBuy(808, 5, 3, answers.Add);                   // 5 diamonds left
        SDKBuy.instance.ItemBuy(808, 5, 2, answers.Add);                   // 1000 coins, 999 owned
        SDKBuy.instance.ItemBuy(100, 5, 3, UpgradeType.UPGRADE, answers.Add);
        // Refused buys only append false: the diamond, coin and energy counts stay as they were.
        Assert.Equal(new[] { true, false, false, false }, answers);
        Assert.Equal(5, Count(ItemID.DIAMOND));
        Assert.Equal(999, Count(ItemID.COIN));
        Assert.Equal(energy + 5, DataItemCenter.GetItemCount(808));

        // Price index 1 costs nothing, so it succeeds with 5 diamonds.
        SDKBuy.instance.ItemBuy(808, 1, 1, answers.Add);                   // free
        // Like getPayConfig(99) returning null, a missing price index is refused.
        SDKBuy.instance.ItemBuy(808, 1, 99, answers.Add);                  // no such price
        Assert.Equal(new[] { true, false, false, false, true, false }, answers);
    }

    [Fact]
    public void AMoneyChargeAnswersUnpaidGrantsNothingAndTheFailureIsLogged()
    {
        Assert.NotNull(AldeniaManager.instance.logSender);
        DataItemCenter.SetItemCount(DataItemID.diamond, 0);
        // The log and charge lists keep growing across tests, so their current lengths mark where
        // this test's entries begin.
        int vip = Count(ItemID.VIP), logs = Java.AldeniaLog.sent.Count, charges = Java.PaymentJoy.charges.Count;
        float today = PaymentManager.instance.getChargePriceCountForToday();
        List<bool> answers = new List<bool>();

        SDKBuy.instance.ItemBuy(803, 1, 6, answers.Add, PayPos.VIP);       // 50 diamonds or 8 yuan: no diamonds
        SDKBuy.instance.ItemBuy(BigGift.OIL_GIFT, answers.Add, PayPos.PayPos_Posts);
        // Starts true so that the assertion proves the callback ran and passed false.
        bool boughtCoins = true;
        PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Coin, 10000, (ok, id, n) => boughtCoins = ok);

        Assert.Equal(new[] { false, false }, answers);
        Assert.False(boughtCoins);
        // Each of the three buys reached a money charge, in call order, with charge ids 6, 29 and
        // 14.
        Assert.Equal(new[] { 6, 29, 14 }, Java.PaymentJoy.charges.GetRange(charges, 3));
        Assert.Equal(vip, Count(ItemID.VIP));
        Assert.Equal(today, PaymentManager.instance.getChargePriceCountForToday());
        Assert.Contains("\"logid\":4", Java.AldeniaLog.sent[logs]);
        Assert.Contains("\"chargeId\":6", Java.AldeniaLog.sent[logs]);
        Assert.Contains("\"path\":" + (int)PayPos.VIP界面, Java.AldeniaLog.sent[logs]);
    }

    [Fact]
    public void APaidChargeGrantsTheItemCountsTodaysMoneyAndIsLogged()
    {
        Assert.NotNull(AldeniaManager.instance.logSender);
        int vip = Count(ItemID.VIP), logs = Java.AldeniaLog.sent.Count;
        float today = PaymentManager.instance.getChargePriceCountForToday();
        bool answer = false;

        // Without this, the charge answers unpaid, as in the previous test.
        Java.PaymentJoy.AnswerNextChargePaid();
        SDKBuy.instance.ItemBuy(803, 1, 11, ok => answer = ok, PayPos.VIP);

        Assert.True(answer);
        Assert.Equal(vip + 1, Count(ItemID.VIP));
        // Charge 11 adds 10 to today's total.
        Assert.Equal(today + 10, PaymentManager.instance.getChargePriceCountForToday());
        Assert.Contains("\"logid\":3", Java.AldeniaLog.sent[logs]);
        Assert.Contains("pay 10 1 VIP 1", SDKManager.instance.sdkInstance.calls);
    }

    [Fact]
    public void SpentDiamondsPlaysAndCollectionsAreLogged()
    {
        LogSender logSender = AldeniaManager.instance.logSender;
        DataItemCenter.SetItemCount(DataItemID.diamond, 10);
        int logs = Java.AldeniaLog.sent.Count;

        ItemManager.instance.UseItem(ItemID.DIAMOND, 3);
        ItemManager.instance.AddItem((int)ItemID.COIN, -1);
        logSender.sendPlayLog(true);
        logSender.SendCollectInfo(ItemManager.instance.GetItem(ItemID.COIN), 2);

        List<string> sent = Java.AldeniaLog.sent.GetRange(logs, Java.AldeniaLog.sent.Count - logs);
        // Four actions but three entries: the coin adjustment adds no log line.
        Assert.Equal(3, sent.Count);
        Assert.Contains("\"logid\":2", sent[0]);
        Assert.Contains("\"diamondNum\":3", sent[0]);
        Assert.Contains("\"logid\":1", sent[1]);
        Assert.Contains("\"result\":1", sent[1]);
        Assert.Contains("\"logid\":5", sent[2]);
    }
}
